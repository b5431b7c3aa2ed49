/*
 * Picks the no-hands or with-hands wheel sprite from a hand-detection score and fades it by how
 * far the score lies from 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class SteeringWheelOverlay : MonoBehaviour
{
    public Sprite steeringWheelNoHands;
    public Sprite steeringWheelWithHands;

    
    public void ChangeTexture(float score)
    {
        
        if (score < 0.5f)
        {
            
            this.GetComponent<Image>().sprite = steeringWheelNoHands;
            // Alpha is |score - 0.5| * 2, and RGB is unchanged: a score of 0 gives 1, 0.25 gives
            // 0.5, 0.5 gives 0, and 1 gives 1.
            this.GetComponent<Image>().color = new Color(this.GetComponent<Image>().color.r, this.GetComponent<Image>().color.g, this.GetComponent<Image>().color.b, Mathf.Abs(score - 0.5f)*2f);

        }
        else
        {
            this.GetComponent<Image>().sprite = steeringWheelWithHands;
            this.GetComponent<Image>().color = new Color(this.GetComponent<Image>().color.r, this.GetComponent<Image>().color.g, this.GetComponent<Image>().color.b, Mathf.Abs(score - 0.5f) * 2f);
        }
    }

    
}
