using UnityEngine;
using UnityEngine.UI;
using System;

public class LapTimer : MonoBehaviour {

    public float fTopScore;
    public Text bestTime;
    public Text CurrentTime;   
    public float time;
    public bool bInPlay;
    
	// Use this for initialization
	void Start () {
        RefreshTimers();
    }
	
	// Update is called once per frame
	void Update () {            //Formula to get the time.
        // Time only accumulates while bInPlay is true.
        if (bInPlay) {
            time += Time.deltaTime;
            TimeSpan t = TimeSpan.FromSeconds(time);
            CurrentTime.text = t.ToString(@"mm\:ss\:ff");
        }
        
    }

    private void RefreshTimers(){
        fTopScore = GetTopScore();
        TimeSpan t = TimeSpan.FromSeconds(fTopScore);
        // A stored 0 means no best time has been set yet.
        if(fTopScore == 0){
            bestTime.text = "00:00:00";
        }else{
            bestTime.text = t.ToString(@"mm\:ss\:ff"); //format the string of time
        }
        // Each refresh restarts the current run from zero.
        time = 0;
        CurrentTime.text = "00:00:00";
    }

    public void SaveRaceScore(){
        // Because 0 means unset, the first finished race always saves. After that, only a strictly
        // faster time replaces the best.
        if(fTopScore == 0 || fTopScore > time){ //if time is quicker than the top score or no top score is set
            Debug.Log("TopScore!");
            PlayerPrefs.SetFloat("TopScore",time);  //set the key of TopScore to the current time achieved
            fTopScore = GetTopScore();
            
            
        }
    }

    public float GetTopScore(){
        //checks to see if the toppref has been set.
        if (PlayerPrefs.HasKey("TopScore"))
        {
            return PlayerPrefs.GetFloat("TopScore"); //Returns the float saved in PlayerPrefs
        }
        return 0;
    }
}
