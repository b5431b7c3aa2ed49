/*
 * Runs one race. Start applies the saved control mode to the gesture manager and the car, then
 * starts a countdown that enables the car. Update polls the start and end lines to toggle
 * raceInPlay, which it copies into the lap timer. Finishing saves the score, swaps cameras, shows
 * the results and loads the start scene five seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GestureCarGameManager : MonoBehaviour
{
    public GameObject mainCam, finishLineCam;
    public GestureManager gm;
    public GameObject car;
    public LapTimer LapTimer;
    public GameObject StartLine, EndLine;
    public bool raceInPlay;
    public GameObject finishScreen;
    private float fTimeToWaitOnFinishScreen = 5f;
    public bool dStandardControlsSelected = true;
    public Animator animator;
    public float countdownTime = 3f;
    public float fCountdown = 3f;
    public MusicTrackInfo MusicTrackInfo;
    public UnityEngine.UI.Text countdownUI;

    // Start is called before the first frame update
    void Start()
    {
        mainCam.SetActive(true);
        finishLineCam.SetActive(false);
        finishScreen.SetActive(false);

        // A stored 0, or no stored value, means standard controls, and any other number turns them
        // off.
        dStandardControlsSelected = GetSelectedControl() == 0;

        gm.gameStandardControlMode = dStandardControlsSelected;
        car.SendMessage("SetControlMode", dStandardControlsSelected);
        StartCoroutine("StartCountdown");
    }


    private void FinishRace()
    {
        this.LapTimer.SaveRaceScore();
        mainCam.SetActive(false);
        finishLineCam.SetActive(true);
        StartCoroutine("ShowFinishScreen");
    }

    IEnumerator ShowFinishScreen()
    {

        car.SendMessage("EnableCar", false);
        car.SendMessage("GetDirection", -1);
        car.SendMessage("EnableCrashSounds", false);


        // Times are formatted as minutes, seconds and hundredths, so 75.5 seconds becomes
        // 01:15:50; equal strings make the finish screen show its congratulations.
        finishScreen.GetComponent<FinishScreenUI>().ShowFinishScreen(
            TimeSpan.FromSeconds(this.LapTimer.fTopScore).ToString(@"mm\:ss\:ff"),
            TimeSpan.FromSeconds(this.LapTimer.time).ToString(@"mm\:ss\:ff"));

        gm.gestureControlsActive = false;
        AnimationFinishCam();

        yield return new WaitForSeconds(fTimeToWaitOnFinishScreen);
        SceneManager.LoadScene("start");
    }

    private void AnimationFinishCam()
    {
        animator.SetTrigger("start");
    }

    // Update is called once per frame
    void Update()
    {
        if(!raceInPlay)
        {
            // The start line is watched only before the race, and the end line only during it.
            if(StartLine.GetComponent<LineColllider>().bTriggered)
            {
                raceInPlay = true;
                countdownUI.text = string.Empty;
            }
        }
        else if(EndLine.GetComponent<LineColllider>().bTriggered)
        {
            raceInPlay = false;
            // Clears the start line's flag, so the finished race does not start again.
            StartLine.GetComponent<LineColllider>().bTriggered = false;
            FinishRace();
        }

        // This is copied every frame after the line checks, so the timer stops in the same frame
        // the end line is reached.
        this.LapTimer.bInPlay = raceInPlay;

        //Exit scene by pressing Esc
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("start");
        }
    }

    public IEnumerator StartCountdown()
    {
        this.MusicTrackInfo.ShowNewTrack();
        // Each 0.1 second tick lowers fCountdown by 0.1, so from 3 the shown ceiling steps through
        // 3, 2 and 1 about once a second. When the ceiling reaches 0, the GO branch sets the value
        // to -1, which ends the loop without another wait.
        while (fCountdown > -1)
        {
            if (System.Math.Ceiling(fCountdown) == 0)
            {
                countdownUI.text = "GO!";
                car.SendMessage("EnableCar", true);
                fCountdown = -1;
            }
            else
            {
                countdownUI.text = System.Math.Ceiling(fCountdown).ToString();
                fCountdown -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public int GetSelectedControl()
    {
        if (PlayerPrefs.HasKey("ControlMode"))
            return PlayerPrefs.GetInt("ControlMode");

        else
            return 0;
    }
}
