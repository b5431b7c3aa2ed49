/*
 * Keeps exactly one of the forward and reverse indicator objects active, starting with forward.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPanel : MonoBehaviour
{
    public GameObject reverse;
    public GameObject forward;

    public GestureManager gm;

    // Start is called before the first frame update
    void Start()
    {
        this.reverse.SetActive(false);
        this.forward.SetActive(true);
    }

    //set forward
    public void SetForward()
    {
        this.reverse.SetActive(false);
        this.forward.SetActive(true);        
    }

    /// <summary>
    /// Outside standard mode this shows forward, so a reverse or brake command in custom mode still
    /// displays the forward indicator.
    /// </summary>
    public void setReverse()
    {
        if (gm.gameStandardControlMode)
        {
            this.reverse.SetActive(true);
            this.forward.SetActive(false);
        }
        else
        {
            this.reverse.SetActive(false);
            this.forward.SetActive(true);
        }
    }
}
