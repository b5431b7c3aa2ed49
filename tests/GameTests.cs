/*
 * Plays the whole program from scripted input and checks what it prints. Play feeds frames of
 * input lines in as standard input, runs Program.Main and returns the captured output, in which
 * each line starts with game time at 1/60 s a frame. Assertions match event lines or use Place to
 * read an object's final position and angles. Only PlayerPrefs.txt carries state from one run to
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The engine stand-in is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // xUnit makes a new instance for each test, so every test starts with no saved best time
        // or control mode. File.Delete does nothing when the file is absent.
        File.Delete("PlayerPrefs.txt");
    }

    /// <summary>Plays the game from the start, a frame a line, and returns what it printed.</summary>
    private static string Play(params IEnumerable<string>[] frames)
    {
        Console.SetIn(new StringReader(string.Concat(frames.SelectMany(f => f).Select(line => line + "\n"))));
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Run resets the frame count, input, prefs cache and random seed, and every scene load
        // clears the objects, so two Play calls in one test differ only through PlayerPrefs.txt.
        Program.Main();
        return output.ToString();
    }

    private static IEnumerable<string> Hold(string line, int frames) => Enumerable.Repeat(line, frames);

    // Start game, then the countdown: GO! comes at frame 188.
    private static readonly IEnumerable<string> ToRace = Hold("click:TapToStart", 1).Concat(Hold("", 190));

    /// <summary>
    /// The nose is at y 100 and the elbows at y 300. Both wrists above 100 count as raised and both
    /// below 300 as lowered. Pose(260, 300) gives atan2(40, 160), about 14 degrees, a right turn.
    /// </summary>
    private static string Pose(int leftWristY, int rightWristY, string leftScore = "0.9", string rightScore = "0.9") =>
        $"pose:320,100,0.9,250,300,0.9,390,300,0.9,240,{leftWristY},{leftScore},400,{rightWristY},{rightScore}";

    /// <summary>Position then rotation of the object as the scene stood when input ended.</summary>
    private static float[] Place(string output, string name)
    {
        // Only the final dump has a colon after the name, so event lines never match. Items 0 to 2
        // are the position and 3 to 5 the angles.
        Match m = Regex.Match(output, " " + name + @": \w+ at \((.*?)\) turned \((.*?)\)");
        return (m.Groups[1].Value + ", " + m.Groups[2].Value).Split(", ").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void StartScreenShowsTheSavedBestAndKeepsTheToggledControlMode()
    {
        File.WriteAllText("PlayerPrefs.txt", "TopScore=75.5\n");
        string first = Play(Hold("click:Control", 1));
        Assert.Contains("TopScore text \"01:15:50\"", first);
        Assert.Contains("SelectedControl text \"Control: Standard\"", first);
        Assert.Contains("SelectedControl text \"Control: Advanced\"", first);

        // This second run can learn the Advanced choice only from the PlayerPrefs.txt that the
        // first run wrote.
        string next = Play(Hold("", 1));
        Assert.Contains("SelectedControl text \"Control: Advanced\"", next);
        Assert.Contains(" AdvancedControlsText: shown", next);
    }

    [Fact]
    public void StartGameSaysPleaseWaitAndLoadsTheRace()
    {
        string output = Play(Hold("click:TapToStart", 1));
        // Both lines come in frame 1: the click sets the text, and the scene load asked for in
        // that frame runs at its end.
        Assert.Matches("0.017 TapToStart text \"Please Wait\"\\s+0.017 scene CompleteScene", output);
    }

    [Fact]
    public void CountdownKeepsTheCarStillUntilGo()
    {
        // 186 frames end two before GO!, so the car must still be at z 0 even though UpArrow is
        // held throughout.
        string before = Play(Hold("click:TapToStart", 1), Hold("UpArrow", 185));
        Assert.Matches("Countdown text \"3\"[^$]*Countdown text \"2\"[^$]*Countdown text \"1\"", before);
        Assert.DoesNotContain("GO!", before);
        Assert.Contains("TrackTitle text \"Track ", before);
        Assert.Equal(0, Place(before, "Car")[2]);

        string after = Play(Hold("click:TapToStart", 1), Hold("UpArrow", 200));
        Assert.Contains("Countdown text \"GO!\"", after);
        Assert.True(Place(after, "Car")[2] > 0);
    }

    [Fact]
    public void KeyboardRaceIsTimedFromStartToFinishAndSavesTheBest()
    {
        // The lap of 5.15 seconds is saved as TopScore=5.15 and shown as 00:05:15. The start scene
        // returns at 14.583 s, which is frame 875.
        string output = Play(ToRace, Hold("UpArrow", 400), Hold("", 300));
        int started = output.IndexOf("Countdown text \"\"");
        Assert.True(started > 0 && output.IndexOf("CurrentTime text \"00:02:") > started);
        Assert.Contains("BestLapTime text \"00:05:15\"", output);
        Assert.Contains("playerLapTime text \"00:05:15\"", output);
        Assert.DoesNotContain("Congrats hidden", output);
        Assert.Matches("14.583 scene start[^$]*TopScore text \"00:05:15\"", output);
        Assert.Contains("TopScore=5.15", File.ReadAllText("PlayerPrefs.txt"));
    }

    [Fact]
    public void KeyboardGearsShiftOnReleaseAndDownBrakes()
    {
        File.WriteAllText("PlayerPrefs.txt", "ControlMode=1\n");
        // ControlMode=1 selects gears. One press shifts one gear however long it is held, so two
        // presses end at least 5 units further along z.
        float oneGear = Place(Play(ToRace, Hold("UpArrow", 30), Hold("", 120)), "Car")[2];
        float twoGears = Place(Play(ToRace, Hold("UpArrow", 1), Hold("", 1), Hold("UpArrow", 1), Hold("", 120)), "Car")[2];
        Assert.True(oneGear > 0 && twoGears > oneGear + 5);

        float braked = Place(Play(ToRace, Hold("UpArrow", 1), Hold("", 60), Hold("DownArrow", 60)), "Car")[2];
        float stillBraking = Place(Play(ToRace, Hold("UpArrow", 1), Hold("", 60), Hold("DownArrow", 120)), "Car")[2];
        Assert.True(braked > 0);
        // Equal positions after 60 and after 120 braking frames show that the car stopped and did
        // not reverse.
        Assert.Equal(braked, stillBraking);
    }

    [Fact]
    public void GesturesSteerBothWaysAndRaisedHandsReverse()
    {
        // Index 4 is the car's heading and index 5 the wheel's z angle. A right turn raises the
        // heading and x and turns the wheel negative.
        string right = Play(ToRace, Hold(Pose(260, 300), 60));
        Assert.True(Place(right, "Car")[4] > 0 && Place(right, "Car")[0] > 0);
        Assert.True(Place(right, "SteeringWheel")[5] < 0);

        string left = Play(ToRace, Hold(Pose(300, 260), 60));
        Assert.True(Place(left, "Car")[4] < 0 && Place(left, "Car")[0] < 0);
        Assert.True(Place(left, "SteeringWheel")[5] > 0);

        // Both wrists at y 50, above the nose, count as raised, which in standard controls drives
        // in reverse.
        string raised = Play(ToRace, Hold(Pose(50, 50), 60));
        Assert.True(Place(raised, "Car")[2] < 0);
        Assert.Contains(" Reverse: shown", raised);
    }

    [Fact]
    public void GesturesShiftOneGearForHandsHeldUpAndBrakeWhenLowered()
    {
        File.WriteAllText("PlayerPrefs.txt", "ControlMode=1\n");
        string shifted = Play(ToRace, Hold(Pose(50, 50), 60), Hold(Pose(260, 260), 60));
        Assert.Single(Regex.Matches(shifted, "GEAR UP!"));
        Assert.True(Place(shifted, "Car")[2] > 0);

        // Wrists at 350 are below the elbows at 300, so the hands count as lowered and the car
        // brakes.
        string braked = Play(ToRace, Hold(Pose(50, 50), 60), Hold(Pose(260, 260), 60), Hold(Pose(350, 350), 60));
        string stillBraking = Play(ToRace, Hold(Pose(50, 50), 60), Hold(Pose(260, 260), 60), Hold(Pose(350, 350), 120));
        Assert.Contains("BRAKE!!", braked);
        Assert.Equal(Place(braked, "Car")[2], Place(stillBraking, "Car")[2]);
        Assert.Contains(" Reverse: hidden", braked);
    }

    [Fact]
    public void HandsOverlayFollowsTheHandsScore()
    {
        // The hands score is the lower wrist score. A score of 0.9 shows the with-hands sprite at
        // alpha 0.80, while 0.3, under 0.5, shows the no-hands sprite at 0.40.
        Assert.Contains("image SteeringWheelWithHands alpha 0.80", Play(ToRace, Hold(Pose(260, 260, "0.9", "1"), 1)));
        Assert.Contains("image SteeringWheelNoHands alpha 0.40", Play(ToRace, Hold(Pose(260, 260, "0.3", "0.8"), 1)));
    }

    [Fact]
    public void MusicPlaysTheNextTrackWhenOneEndsNeverTheSameTwice()
    {
        // 1801 frames are about 30 seconds, enough for more than eight plays of tracks lasting 2
        // to 4 seconds.
        string output = Play(Hold("click:TapToStart", 1), Hold("", 1800));
        List<(float time, int track)> plays = Regex.Matches(output, @"([\d.]+) MusicTrackInfo plays Track (\d)")
            .Select(m => (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), int.Parse(m.Groups[2].Value))).ToList();
        Assert.True(plays.Count > 8);
        for (int i = 1; i < plays.Count; i++)
        {
            Assert.NotEqual(plays[i - 1].track, plays[i].track);
            // Track n lasts n + 1 seconds.
            Assert.Equal(plays[i - 1].track + 1, plays[i].time - plays[i - 1].time, 0.02);
        }
    }

    [Fact]
    public void PlaneFliesTowardItsEndPointAndStartsAgain()
    {
        // Frame 301 is about 5 seconds, half the 10-second flight, so the plane is near x 0. By
        // frame 661 it has started over.
        float halfway = Place(Play(Hold("click:TapToStart", 1), Hold("", 300)), "Plane")[0];
        float again = Place(Play(Hold("click:TapToStart", 1), Hold("", 660)), "Plane")[0];
        Assert.InRange(halfway, -5, 5);
        Assert.True(again < -70);
    }

    [Fact]
    public void EscapeLeavesTheRaceAndExitQuits()
    {
        string output = Play(Hold("click:TapToStart", 1), Hold("", 10), Hold("Escape", 1), Hold("click:Exit", 1), Hold("", 10));
        // Escape in frame 12, at 0.200 s, loads the start scene. The Exit click in frame 13, at
        // 0.217 s, quits, so no more input is read and the scene dump follows at once.
        Assert.Matches("0.200 scene start[^$]*0.217 quit\\s+0.217 StartSceneManager: shown", output);
    }

    [Fact]
    public void LapTimerKeepsOnlyAFasterTime()
    {
        // A saved 5 seconds beats the 5.15-second lap, so the file keeps its old value and
        // Congrats is hidden.
        File.WriteAllText("PlayerPrefs.txt", "TopScore=5\n");
        string slower = Play(ToRace, Hold("UpArrow", 400));
        Assert.Contains("BestLapTime text \"00:05:00\"", slower);
        Assert.Contains("playerLapTime text \"00:05:15\"", slower);
        Assert.Contains(" Congrats: hidden", slower);
        Assert.Contains("TopScore=5\n", File.ReadAllText("PlayerPrefs.txt"));

        File.WriteAllText("PlayerPrefs.txt", "TopScore=6\n");
        Assert.Contains("BestLapTime text \"00:05:15\"", Play(ToRace, Hold("UpArrow", 400)));
        Assert.Contains("TopScore=5.15", File.ReadAllText("PlayerPrefs.txt"));
    }

    [Fact]
    public void FinishedRaceStaysFinishedOnTheFinishScreen()
    {
        // 871 frames stop before the start scene returns at frame 875, so the finish screen is
        // still up.
        string output = Play(ToRace, Hold("UpArrow", 400), Hold("", 280));
        Assert.Single(Regex.Matches(output, "playerLapTime text"));
        Assert.Single(Regex.Matches(output, "FinishLineCamera trigger"));
        Assert.Contains(" playerLapTime: shown at (0.00, 0.00, 0.00) turned (0.00, 0.00, 0.00) text \"00:05:15\"", output);
        Assert.Contains(" Congrats: shown", output);
    }

    [Fact]
    public void CrashSoundsPlayUntilTheFinishTurnsThemOff()
    {
        Assert.Contains("Car plays Crash", Play(ToRace, Hold("UpArrow", 200), Hold("RightArrow", 120)));
        // The car crosses the finish line at frame 575, then rolls into the wall.
        string finished = Play(ToRace, Hold("UpArrow", 383), Hold("RightArrow", 150));
        // An x over 4.5 puts the car's box inside the wall's, yet no crash sound plays after the
        // finish.
        Assert.True(Place(finished, "Car")[0] > 4.5);
        Assert.DoesNotContain("Car plays Crash", finished);
    }

    [Fact]
    public void GesturesNeedBothWristsSeenAndBothRaised()
    {
        // The left wrist at 90 is above the nose at 100 but the right at 110 is not, so the hands
        // are not raised and the car goes forward.
        string oneRaised = Play(ToRace, Hold(Pose(90, 110), 60));
        Assert.True(Place(oneRaised, "Car")[2] > 0);
        Assert.Contains(" Reverse: hidden", oneRaised);

        // UpArrow logs no UP while both wrists are seen, but it does once a 0.4 score leaves the
        // hands unseen.
        string seen = Play(ToRace, Hold(Pose(260, 260) + " UpArrow", 10));
        Assert.DoesNotContain("log UP", seen);
        string unseen = Play(ToRace, Hold(Pose(260, 260, "0.9", "0.4") + " UpArrow", 10));
        Assert.Contains("log UP", unseen);
    }
}
