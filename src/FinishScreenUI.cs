/*
 * Shows race results on a panel that stays hidden from load until ShowFinishScreen is called. That
 * call hides the gears, steering wheel and running timer, and writes both lap-time strings. It
 * leaves Congrats visible only when the two strings are equal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class FinishScreenUI : MonoBehaviour
{
    public GameObject GearsUI;
    public GameObject SteeringWheel;
    public GameObject InGameTimeUI;
    public GameObject Congrats;
    public Text BestLapTime;
    public Text playerLapTime;

    void Awake()
    {
        // The panel stays hidden until ShowFinishScreen activates it. Awake runs once, so showing
        // the panel does not hide it again.
        gameObject.SetActive(false);
    }

    public void ShowFinishScreen(string bestTime, string playerTime)
    {
        gameObject.SetActive(true);

        // The comparison is on the formatted text, so times that match to the hundredth count as a
        // best.
        if (bestTime == playerTime)
        {
            Congrats.SetActive(true);
        }
        else
        {
            Congrats.SetActive(false);
        }
        
        GearsUI.SetActive(false);
        SteeringWheel.SetActive(false);
        InGameTimeUI.SetActive(false);

        BestLapTime.text = bestTime;
        playerLapTime.text = playerTime;

        if(bestTime == playerTime)
        {
            Congrats.SetActive(true);
        }

    }

}
