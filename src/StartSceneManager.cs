using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;

public class StartSceneManager : MonoBehaviour { // the directive used to designate this is a script is MonoBehaviour. 
    // MonoBehaviour is the driver behind most things, getting stuff all hitched up and working together.

    public Text TopScore;       //Creates an editable text box for your race completion PB timer.
    public Text SelectedControl;//Creates an editable text box to show you the currently selected control mode
    public int iSelectedControl;
    public Text TapToStart;     //Creates an editable text box that is the button for the scene.
    public GameObject AdvancedControlsText;//Creates an editable variable of type GameObject, which is the advanced control text image.


    // Use this for initialization
    void Start () {
        // A missing score gives 0, shown as "00:00:00". As an example, 75.5 seconds shows
        // "01:15:50", because ff is hundredths of a second.
        TopScore.text = TimeSpan.FromSeconds(GetTopScore()).ToString(@"mm\:ss\:ff");//Gets the float out of GetTopScore
                                                                                    //and does magic to turn it into a string
                                                                                    //in the format mm:ss:ff

        iSelectedControl = GetSelectedControl(); //Gets the selected control mode from the PlayerPrefs
        UpdateSelectedControlText();//Calls the updating text function
    }

    //Updates text depending on the selected choice standard controls or advanced controls.
    private void UpdateSelectedControlText(){
        // Only 0 counts as standard; any other stored value is treated as advanced.
        if(iSelectedControl == 0){
            SelectedControl.text = "Control: Standard";
            AdvancedControlsText.SetActive(false);
        }else{
            SelectedControl.text = "Control: Advanced";
            AdvancedControlsText.SetActive(true);
        }
    }

    //Sets the PlayerPrefs depending on the currently selected control and uses the UpdateSelectedControlText to change the text on the start screen
    public void ToggleSelectedControlMode(){
        Debug.Log("TOGGLE!");
        // The toggle always leaves the value at 0 or 1, even if the stored value was something
        // else.
        if(iSelectedControl == 0){
            iSelectedControl = 1;
        }else{
            iSelectedControl = 0;
        }
        SetSelectedControl();
        UpdateSelectedControlText();
    }

    //Sets the player prefs for selected control mode.
    private void SetSelectedControl(){
        // This is the same key that GetSelectedControl reads on the next Start, so the choice
        // survives restarts.
        PlayerPrefs.SetInt("ControlMode", iSelectedControl);
    }

    //Get the selected control mode from playerprefs, or 0.
    public int GetSelectedControl(){
        //checks to see if the control pref has been set.
        if (PlayerPrefs.HasKey("ControlMode"))
        {
            return (PlayerPrefs.GetInt("ControlMode")); //Returns the integer saved in PlayerPrefs
        }
        return 0;
    }

    //Gets the top score. Similar to above, but with Floats, which are decimal numbers
    public float GetTopScore(){
        //checks to see if the toppref has been set.
        if (PlayerPrefs.HasKey("TopScore"))
        {
            // This is the same "TopScore" key that LapTimer writes when a race beats the best
            // time.
            return PlayerPrefs.GetFloat("TopScore"); //Returns the float saved in PlayerPrefs
        }
        return 0;
    }

    // Update is called once per frame
    void Update () {

    }

    public void StartGame(){
        // The text changes before the load starts, so the player gets feedback while the scene
        // loads in the background, and a second tap does not load it again.
        if (TapToStart.text == "Please Wait") return;
        TapToStart.text = "Please Wait";
		SceneManager.LoadSceneAsync("CompleteScene"); //Start Game
    }
}
