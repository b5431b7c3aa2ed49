using UnityEngine;

/// <summary>
/// Each frame this turns the webcam pose (nose, elbows and wrists) into the gesture state that
/// GestureDataTransmitter, SteeringWheelUI and TextPanel read.
/// </summary>
public class GestureManager : MonoBehaviour
{
    public float currentAngle;
    public bool gestureControlsActive;
    public bool gameStandardControlMode = true;
    public bool handsRaised;
    public bool handsLowered;
    public float handsAvailableScore;

    private PoseNet posenet;
    private bool handsSeen;

    // Start is called before the first frame update
    void Start()
    {
        posenet = GetComponent<PoseNet>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 nose = posenet.nose.position;
        Vector2 leftElbow = posenet.leftElbow.position, rightElbow = posenet.rightElbow.position;
        Vector2 leftWrist = posenet.leftWrist.position, rightWrist = posenet.rightWrist.position;
        handsAvailableScore = Mathf.Min(posenet.leftWrist.score, posenet.rightWrist.score);

        // The hands count as seen from the score where SteeringWheelOverlay shows the hands sprite.
        // gestureControlsActive only changes when the hands come or go, so a false set elsewhere
        // stands while the hands stay up.
        bool seen = handsAvailableScore >= 0.5f;
        if (seen != handsSeen)
        {
            handsSeen = seen;
            gestureControlsActive = seen;
        }

        // Image y grows downwards, so the angle is positive when the right wrist is lower, as when
        // the wheel is turned to the right.
        currentAngle = seen ? Mathf.Atan2(rightWrist.y - leftWrist.y, rightWrist.x - leftWrist.x) * Mathf.Rad2Deg : 0;
        handsRaised = seen && leftWrist.y < nose.y && rightWrist.y < nose.y;
        handsLowered = seen && leftWrist.y > leftElbow.y && rightWrist.y > rightElbow.y;
    }
}
