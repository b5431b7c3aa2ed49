/*
 * Each frame, reads hand-gesture state from a GestureManager on the same object, turns two
 * steering-wheel UI images to a smoothed angle, and drives the car object through SendMessage
 * calls. The branch taken depends on two GestureManager flags. With gestures on, standard mode
 * steers by hand angle and uses raised hands for reverse, while custom mode shifts up when hands
 * are raised and brakes when they are lowered. With gestures off, arrow keys drive in either mode.
 * The wheel images turn in every mode, and the TextPanel on TextPanel is switched to its forward
 * or reverse indicator alongside the car commands.
 */
using UnityEngine;

public class GestureDataTransmitter : MonoBehaviour
{
    /// <summary>
    /// Set in Start from this GameObject and read in every Update without a check, so a
    /// GestureManager must be attached here.
    /// </summary>
    private GestureManager gestureManager;
    public GameObject car;
    public RectTransform steeringWheel;
    public RectTransform steeringWheelOverlay;
    /// <summary>
    /// Smoothed wheel angle in degrees, with its sign flipped against the gesture angle.
    /// </summary>
    private float angle;
    private int direction;
    /// <summary>
    /// Latch that makes one hands-raised gesture send SetGear only once; it clears when the hands
    /// are lowered or come back to neutral.
    /// </summary>
    private bool changingGears;
    public GameObject TextPanel;

    // Start is called before the first frame update
    void Start()
    {
        gestureManager = GetComponent<GestureManager>();        
    }

    // Update is called once per frame
    void Update()
    {
        // The angle moves halfway toward the negated gesture angle. For example, a stored 0 with a
        // gesture angle of 20 gives -10.
        angle = Mathf.Lerp(angle, -1f*gestureManager.currentAngle, 0.5f);
        // The wheel and its overlay get the same z rotation so the two images stay aligned.
        steeringWheel.localEulerAngles = new Vector3(0, 0, angle);
        steeringWheelOverlay.localEulerAngles = new Vector3(0, 0, angle);
        if (gestureManager.gestureControlsActive) {
            //Handle Gesture Control Driving i.e. angle control for driving
            if (gestureManager.gameStandardControlMode) {

                // Raised hands select reverse, and no steering value is sent on this path.
                if (gestureManager.handsRaised) {
                    this.car.SendMessage("GetDirection", -1);
                    TextPanel.GetComponent<TextPanel>().setReverse();
                } else {
                    // Negating again undoes the flip made when smoothing, so a gesture angle of 20
                    // (smoothed angle -10) sends a steering value of 10.
                    this.car.SendMessage("SetStValue", -1f * angle);
                    this.car.SendMessage("GetDirection", 1);//set the car to drive forward
                    TextPanel.GetComponent<TextPanel>().SetForward();
                }                               
            } else { //or the custom mode with gear changes
                // Trace: in the first frame with hands raised the latch is false, so the gear goes
                // up and the latch is set. While the hands stay raised, this test fails and the
                // final branch keeps the latch true. Once the hands are neither raised nor
                // lowered, the latch is false again.
                if(gestureManager.handsRaised && !changingGears) {
                    Debug.Log("GEAR UP!");
                    changingGears = true;
                    this.car.SendMessage("SetGear", 1);
                    TextPanel.GetComponent<TextPanel>().SetForward();
                } else if (gestureManager.handsLowered) {
                    changingGears = false;
                    this.car.SendMessage("GetDirection", -1);
                    TextPanel.GetComponent<TextPanel>().setReverse();
                    Debug.Log("BRAKE!!");
                } else{
                    // Copying handsRaised keeps the latch set while the hands stay up after a
                    // shift.
                    changingGears = gestureManager.handsRaised;
                    this.car.SendMessage("SetStValue", -1f * angle);
                    this.car.SendMessage("GetDirection", 1);//set the car to drive forward
                    TextPanel.GetComponent<TextPanel>().SetForward();
                }
            }
        }else if (gestureManager.gameStandardControlMode)
        {   //control mode for keyboard type driving 
            // Held keys send fixed steering of -10 or 10 every frame; with both held, Right's
            // message is sent last.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                this.car.SendMessage("SetStValue", -10);
                this.car.SendMessage("GetDirection", 1);
                TextPanel.GetComponent<TextPanel>().SetForward();
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                this.car.SendMessage("SetStValue", 10);
                this.car.SendMessage("GetDirection", 1);
                TextPanel.GetComponent<TextPanel>().SetForward();
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                this.car.SendMessage("GetDirection", 1);
                Debug.Log("UP");
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                this.car.SendMessage("GetDirection", -1);
                TextPanel.GetComponent<TextPanel>().setReverse();
            }

            //seg for keyboars input release for driving
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                // In the frame a key is released GetKey is false, so these zeros are the only
                // steering and direction sent for that key in that frame.
                this.car.SendMessage("SetStValue", SendMessageCantSendZero());
                this.car.SendMessage("GetDirection", SendMessageCantSendZero());
                Debug.Log("LEFT UP");
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                this.car.SendMessage("SetStValue", SendMessageCantSendZero());
                this.car.SendMessage("GetDirection", SendMessageCantSendZero());
                Debug.Log("RIGHT UP");
            }
            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                this.car.SendMessage("GetDirection", SendMessageCantSendZero());
                Debug.Log("DOWN");
            }
        } else //control mode for keyboard type driving shift driving changes
        {

            // Here steering sends no direction, so turning alone does not set the car moving.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                this.car.SendMessage("SetStValue", -10);
                Debug.Log("LEFT");
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                this.car.SendMessage("SetStValue", 10);
                Debug.Log("RIGHT");
            }
            // GetKeyUp, not GetKey, gives one gear shift per press, acting when the key is
            // released.
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                this.car.SendMessage("SetGear", 1);
                this.car.SendMessage("GetDirection", 1);
                TextPanel.GetComponent<TextPanel>().SetForward();
                Debug.Log("UP");
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                this.car.SendMessage("GetDirection", -1);
                Debug.Log("DOWN");
            }

            //seg for keyboars input release for driving shift driving changes
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                this.car.SendMessage("SetStValue", SendMessageCantSendZero());
                this.car.SendMessage("GetDirection", SendMessageCantSendZero());
                Debug.Log("LEFT UP");
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                this.car.SendMessage("SetStValue", SendMessageCantSendZero());
                this.car.SendMessage("GetDirection", SendMessageCantSendZero());
                Debug.Log("RIGHT UP");
            }
            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                this.car.SendMessage("GetDirection", SendMessageCantSendZero());
                Debug.Log("DOWN");
            }
        }
    }

    /// <summary>
    /// Returns the constant 0 that the release branches send as both steering value and direction.
    /// </summary>
    private int SendMessageCantSendZero() {

        return 0;
    }
}
