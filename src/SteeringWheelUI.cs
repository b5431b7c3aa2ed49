using UnityEngine;

public class SteeringWheelUI : MonoBehaviour
{
    public SteeringWheelOverlay HandsDetectedOverlay;
    public GestureManager posenet;

    // Update is called once per frame
    void Update()
    {
        // Refreshes the hands overlay every frame from the current detection score.
        HandsDetectedOverlay.ChangeTexture(posenet.handsAvailableScore);
    }

}
