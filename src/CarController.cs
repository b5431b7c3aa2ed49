using UnityEngine;

/// <summary>
/// Drives the car from the messages that GestureCarGameManager and GestureDataTransmitter send it by
/// SendMessage, so these method names must stay as they are.
/// </summary>
public class CarController : MonoBehaviour
{
    public float maxSpeed = 20f;
    public float acceleration = 10f;
    public float turnRate = 3f;     // degrees a second for each unit of steering
    public int maxGear = 5;

    private bool standardControls = true;
    private bool carEnabled;
    private bool crashSounds = true;
    private int direction;
    private int gear;
    private float steering;
    private float speed;

    // Update is called once per frame
    void Update()
    {
        // Standard controls drive forward or reverse at maxSpeed. With gears, forward drives at the
        // current gear's top speed and -1 brakes, since there is no reverse. 0 rolls to a stop, and
        // so does a car that is not enabled: it stands still through the countdown, and after the
        // finish it rolls to a stop.
        float targetSpeed = 0;
        if (carEnabled && standardControls)
            targetSpeed = direction * maxSpeed;
        else if (carEnabled && direction == 1)
            targetSpeed = maxSpeed * gear / maxGear;
        speed = Mathf.MoveTowards(speed, targetSpeed, acceleration * Time.deltaTime);

        if (speed != 0)
            transform.localEulerAngles += new Vector3(0, steering * turnRate * Time.deltaTime, 0);
        transform.position += transform.forward * (speed * Time.deltaTime);
    }

    void SetControlMode(bool standard)
    {
        standardControls = standard;
    }

    void EnableCar(bool enable)
    {
        carEnabled = enable;
    }

    void GetDirection(int newDirection)
    {
        direction = newDirection;
    }

    // Negative steers left, positive right.
    void SetStValue(float value)
    {
        steering = value;
    }

    // Shifts by the given number of gears, from 0 (neutral) up to maxGear.
    void SetGear(int change)
    {
        gear = Mathf.Clamp(gear + change, 0, maxGear);
    }

    void EnableCrashSounds(bool enable)
    {
        crashSounds = enable;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (crashSounds)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
