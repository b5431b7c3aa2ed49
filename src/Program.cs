/*
 * Builds the game's two scenes in code and plays them from standard input. Main registers one
 * builder per scene name, and PlayerLoop.Run loads the start scene, then calls the matching
 * builder again whenever a scene load is asked for. Each builder makes GameObjects, adds
 * components and fills the public fields the game scripts read. All of this happens before the
 * first frame after the load, in which their Awake and Start run. Object names matter, because
 * click: tokens and the tests find objects by name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: makes the objects of the two scenes as the editor's scene files would, then plays one
/// frame for each line of standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Load looks the scene name up in this dictionary, so loading a name that has no builder
        // throws KeyNotFoundException.
        SceneManager.builders["start"] = BuildStartScene;
        SceneManager.builders["CompleteScene"] = BuildCompleteScene;
        PlayerLoop.Run("start", Console.In);
    }

    private static T Make<T>(string name) where T : Component, new()
    {
        // The component takes the object's name as well, and that name is what click: tokens and
        // the tests search for.
        return new GameObject(name).AddComponent<T>();
    }

    private static void BuildStartScene()
    {
        StartSceneManager manager = Make<StartSceneManager>("StartSceneManager");
        manager.TopScore = Make<Text>("TopScore");
        manager.SelectedControl = Make<Text>("SelectedControl");
        manager.TapToStart = Make<Text>("TapToStart");
        manager.TapToStart.text = "Tap To Start";
        manager.AdvancedControlsText = new GameObject("AdvancedControlsText");
        // The Button goes on the same object as the Text because a click: token calls the Button
        // of the active object with that name.
        manager.TapToStart.gameObject.AddComponent<Button>().onClick += manager.StartGame;
        Make<Button>("Control").onClick += manager.ToggleSelectedControlMode;

        ExitManager exit = Make<ExitManager>("ExitManager");
        exit.Exit = Make<Text>("Exit");
        exit.Exit.text = "Exit";
        exit.Exit.gameObject.AddComponent<Button>().onClick += exit.ExitGame;
    }

    private static GameObject MakeLine(string name, float z)
    {
        GameObject line = new GameObject(name) { tag = name };
        line.AddComponent<LineColllider>();
        Collider collider = line.AddComponent<Collider>();
        // A trigger makes the loop send OnTriggerEnter rather than OnCollisionEnter when the car
        // overlaps the line, so crossing it plays no crash sound.
        collider.isTrigger = true;
        // Overlap is tested on half the summed sizes. With the car's box 2 wide and 4 long, the
        // car must have |x| under 6, and for the line at z 10 its z must lie between 7.5 and 12.5.
        collider.size = new Vector3(10, 2, 1);
        line.transform.position = new Vector3(0, 0, z);
        return line;
    }

    private static void BuildCompleteScene()
    {
        GameObject mainCam = new GameObject("MainCamera");
        GameObject finishLineCam = new GameObject("FinishLineCamera");
        Animator finishCamAnimator = finishLineCam.AddComponent<Animator>();

        // The car starts at the origin heading along the track, +z, between a wall on its right
        // and the start and finish lines ahead.
        CarController car = Make<CarController>("Car");
        car.gameObject.AddComponent<Collider>().size = new Vector3(2, 1, 4);
        car.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Crash", length = 1 };
        GameObject startLine = MakeLine("StartLine", 10);
        GameObject finishLine = MakeLine("FinishLine", 110);
        Collider wall = Make<Collider>("Wall");
        wall.size = new Vector3(1, 2, 240);
        // The wall spans x 5.5 to 6.5 and z -20 to 220, so the car's box touches it once the car's
        // x passes 4.5.
        wall.transform.position = new Vector3(6, 0, 100);

        GameObject gestures = new GameObject("Gestures");
        GestureManager gm = gestures.AddComponent<GestureManager>();
        // GestureManager's Start finds PoseNet with GetComponent, so both must sit on this same
        // object.
        gestures.AddComponent<PoseNet>();
        GestureDataTransmitter transmitter = gestures.AddComponent<GestureDataTransmitter>();
        transmitter.car = car.gameObject;
        transmitter.steeringWheel = Make<RectTransform>("SteeringWheel");
        transmitter.steeringWheelOverlay = Make<RectTransform>("SteeringWheelOverlay");
        // With the overlay parented to the wheel, hiding the wheel's object hides the overlay too,
        // since activeInHierarchy checks up the chain of parents.
        transmitter.steeringWheelOverlay.parent = transmitter.steeringWheel;
        transmitter.steeringWheelOverlay.gameObject.AddComponent<Image>();
        SteeringWheelOverlay overlay = transmitter.steeringWheelOverlay.gameObject.AddComponent<SteeringWheelOverlay>();
        overlay.steeringWheelNoHands = new Sprite { name = "SteeringWheelNoHands" };
        overlay.steeringWheelWithHands = new Sprite { name = "SteeringWheelWithHands" };
        SteeringWheelUI wheelUI = Make<SteeringWheelUI>("SteeringWheelUI");
        wheelUI.HandsDetectedOverlay = overlay;
        // This field takes the GestureManager, not the PoseNet component.
        wheelUI.posenet = gm;
        TextPanel textPanel = Make<TextPanel>("TextPanel");
        textPanel.forward = new GameObject("Forward");
        textPanel.reverse = new GameObject("Reverse");
        textPanel.gm = gm;
        transmitter.TextPanel = textPanel.gameObject;

        GameObject inGameTimeUI = new GameObject("InGameTimeUI");
        GameObject gearsUI = new GameObject("GearsUI");
        LapTimer lapTimer = Make<LapTimer>("LapTimer");
        lapTimer.bestTime = Make<Text>("BestTime");
        lapTimer.CurrentTime = Make<Text>("CurrentTime");
        // Both times sit under InGameTimeUI, the object that FinishScreenUI is given, so hiding
        // that one object hides both.
        lapTimer.bestTime.transform.parent = lapTimer.CurrentTime.transform.parent = inGameTimeUI.transform;
        Text countdown = Make<Text>("Countdown");

        MusicTrackInfo music = Make<MusicTrackInfo>("MusicTrackInfo");
        music.TrackTitle = Make<Text>("TrackTitle");
        music.animator = music.gameObject.AddComponent<Animator>();
        music.gameObject.AddComponent<AudioSource>();
        music.audioClips = new[]
        {
            new AudioClip { name = "Track 1", length = 2 },
            new AudioClip { name = "Track 2", length = 3 },
            new AudioClip { name = "Track 3", length = 4 },
        };

        PlaneManager plane = Make<PlaneManager>("PlaneManager");
        plane.theplane = new GameObject("Plane");
        plane.startpoint = new GameObject("PlaneStart").transform;
        plane.startpoint.position = new Vector3(-100, 50, 50);
        plane.endpoint = new GameObject("PlaneEnd").transform;
        plane.endpoint.position = new Vector3(100, 50, 50);
        // The plane runs along x from -100 to 100 at height 50. The plane test expects it near x 0
        // after about 5 seconds, half of this travel time.
        plane.fTravelTime = 10;

        GestureCarGameManager game = Make<GestureCarGameManager>("GestureCarGameManager");
        game.mainCam = mainCam;
        game.finishLineCam = finishLineCam;
        game.gm = gm;
        game.car = car.gameObject;
        game.LapTimer = lapTimer;
        game.StartLine = startLine;
        game.EndLine = finishLine;
        game.animator = finishCamAnimator;
        game.MusicTrackInfo = music;
        game.countdownUI = countdown;

        FinishScreenUI finishScreen = Make<FinishScreenUI>("FinishScreen");
        finishScreen.GearsUI = gearsUI;
        finishScreen.SteeringWheel = transmitter.steeringWheel.gameObject;
        finishScreen.InGameTimeUI = inGameTimeUI;
        finishScreen.Congrats = new GameObject("Congrats");
        finishScreen.BestLapTime = Make<Text>("BestLapTime");
        finishScreen.playerLapTime = Make<Text>("playerLapTime");
        // The three finish texts sit under the finish screen's object, so they show and hide with
        // it.
        finishScreen.Congrats.transform.parent = finishScreen.BestLapTime.transform.parent = finishScreen.playerLapTime.transform.parent = finishScreen.transform;
        game.finishScreen = finishScreen.gameObject;
    }
}
