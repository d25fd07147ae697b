/*
 * Plays the jobs through Program. Each test resets the shared static state in the constructor,
 * opens the Menu with Program.Open, feeds commands through Program.Run (one frame each), then
 * checks the objects that Program exposes and what was printed. Said captures standard output
 * around an action, so an assertion on an ad network or Handheld line reads the calls that the
 * stubs print. Time runs in frames of 1/32 s of scaled time: a wait of n seconds is n × 32 frames,
 * and the clock stands still while the time scale is 0. The tests share the engine's static lists,
 * PlayerPrefs and Console, which is why parallel runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of ../shared/JOBS.md, played through the scenes that the example builds, with the
/// commands a player gives; then the rules they rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this clears the statics a previous test may
    /// have left: saved prefs, time scale, volume, sleep timeout, render settings and MenuManager's
    /// static state. Engine.objects is left alone because Open's scene load replaces it.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Screen.sleepTimeout = 0;
        RenderSettings.skybox = null;
        RenderSettings.fog = false;
        MenuManager.muted = false;
        MenuManager.activeLevelsPanel = false;
        MenuManager.color = default;
    }

    /// <summary>
    /// Runs the action and gives what the ad networks and the engine printed meanwhile.
    /// </summary>
    static string Said(Action action)
    {
        // Console.Out is restored in finally, so an action that throws does not leave later output
        // captured.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static string Open()
    {
        return Said(Program.Open);
    }

    static string Play(params string[] commands)
    {
        // Each command plays its own frame, in the given order.
        return Said(() => Array.ForEach(commands, Program.Run));
    }

    /// <summary>
    /// Presses the level button in the menu; afterwards the level scene has been built and has
    /// played one frame.
    /// </summary>
    static void Level(int number)
    {
        Open();
        Play("onBtn" + number);
    }

    static Color Body(GameObject body)
    {
        return body.GetComponent<MeshRenderer>().materials[0].color;
    }

    static void Same(Quaternion expected, Quaternion actual)
    {
        // Compares by the sum of absolute component differences, which must be below 1e-4; q and
        // -q, which are the same rotation, count as different.
        var off = Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) + Math.Abs(expected.w - actual.w);
        Assert.True(off < 1e-4, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void OpeningTheMenuStartsTheAdsAndUnlocksLevelOne()
    {
        // Both are set to zero beforehand to show that opening the menu puts them back to 1.
        Time.timeScale = 0;
        AudioListener.volume = 0;
        var said = Open();
        foreach (var call in new[] { "remove banner Native1", "remove banner Native2", "AdMob: init", "AdMob: load interstitial", "Banner_1 280x80 at TOP_RIGHT", "Banner_2 280x80 at TOP_LEFT", "Unity Ads: initialize", "Heyzap: start", "AppLovin: initialize" })
        {
            Assert.Contains(call, said);
        }
        Assert.DoesNotContain("StartApp", said);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevelNumber"));
        Assert.All(Program.menu.levels, cover => Assert.True(cover.activeSelf));
        Assert.False(Program.menu.levelsPanel.activeSelf);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void StartAppRunsOnlyForTheSavedFlagOne(int flag, bool runs)
    {
        PlayerPrefs.SetInt("startApp", flag);
        Assert.Equal(runs, Open().Contains("StartApp: show splash"));
        // The saved flag ends at 2 whether it started at 1 or 2.
        Assert.Equal(2, PlayerPrefs.GetInt("startApp"));
    }

    [Theory]
    [InlineData(false, 1f)]
    [InlineData(true, 0f)]
    public void MenuRestoresTheVolumeUnlessMuted(bool muted, float volume)
    {
        MenuManager.muted = muted;
        AudioListener.volume = 0;
        Open();
        Assert.Equal(volume, AudioListener.volume);
    }

    [Fact]
    public void MenuHidesTheCoversOfTheUnlockedLevels()
    {
        PlayerPrefs.SetInt("UnlockedLevelNumber", 3);
        Open();
        // With 3 saved as unlocked, the test expects the covers of levels 1 and 2 hidden and the
        // cover of level 3 still on.
        Assert.Equal(new[] { false, false, true }, Program.menu.levels.Take(3).Select(cover => cover.activeSelf));
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        Open();
        Play("onSound");
        Assert.Equal((0f, false, true), (AudioListener.volume, Program.menu.soundBtn.activeSelf, MenuManager.muted));
        Play("onSound");
        Assert.Equal((1f, true, false), (AudioListener.volume, Program.menu.soundBtn.activeSelf, MenuManager.muted));
    }

    [Fact]
    public void ChosenColourPaintsTheMenuAndTheLevelBody()
    {
        Open();
        Play("onSelectCol 2");
        Assert.Equal(Color.green, Body(Program.menu.playerBody));
        Assert.Equal(Color.green, MenuManager.color);
        Play("onBtn1");
        Assert.Equal(Color.green, Body(Program.game.playerBody));
    }

    [Fact]
    public void ColourOutsideOneToSevenChangesNothing()
    {
        Open();
        // Colour 3 gives blue, and the following 8 leaves blue in place.
        Play("onSelectCol 3", "onSelectCol 8");
        Assert.Equal(Color.blue, Body(Program.menu.playerBody));
        Assert.Equal(Color.blue, MenuManager.color);
    }

    [Fact]
    public void GarageShowsAndRemovesTheNativeBanner()
    {
        Open();
        Assert.Contains("show banner Native1 280x250 at BOTTOM_LEFT", Play("OnGarageNext"));
        Assert.Contains("remove banner Native1", Play("OnGarageBack"));
    }

    [Fact]
    public void LinksOpenTheStorePages()
    {
        Open();
        Assert.Contains("open https://play.google.com/store/apps/developer?id=", Play("onMoreGames"));
        Assert.Contains("open https://play.google.com/store/apps/details?id=", Play("onRateUs"));
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(10, false)]
    public void LevelButtonSavesTheLevelAndLoadsItsScene(int level, bool ads)
    {
        Open();
        var said = Play("onBtn" + level);
        Assert.Equal(level, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal("Scene_1", Engine.sceneName);
        // Level 3 gets the interstitial and the native banner; level 10 gets neither.
        Assert.Equal(ads, said.Contains("AdMob: show interstitial"));
        Assert.Equal(ads, said.Contains("show banner Native2 280x250 at BOTTOM_RIGHT"));
    }

    [Fact]
    public void LevelOneIsSetUp()
    {
        Open();
        // Colour 1 is red, as the body check below expects.
        Play("onSelectCol 1");
        var said = Play("onBtn1");
        var game = Program.game;
        var train = Program.train;
        Assert.True(game.instructPanel.activeSelf);
        Assert.Same(game.path[0], game.chairLift.pathContainer);
        Assert.Same(game.path2[0], game.boxLift.pathContainer);
        Assert.True(train.stationBarriers[0].activeSelf && train.cameraBarrier[0].activeSelf);
        Assert.Same(train.forestSkybox, RenderSettings.skybox);
        Assert.True(train.lightRain.activeSelf);
        Assert.Equal(Color.red, Body(game.playerBody));
        Assert.Contains("remove banner Banner_1", said);
        Assert.Contains("AdMob: load interstitial", said);
    }

    /// <summary>
    /// Columns: level, skybox name, fog, snow, rain and the countdown text shown when the level
    /// starts.
    /// </summary>
    [Theory]
    [InlineData(4, "forestSkybox", false, false, false, "100")]
    [InlineData(5, "forestSkybox", false, false, true, "90")]
    [InlineData(9, "snowSkybox", true, true, false, "80")]
    [InlineData(13, "snowSkybox", true, true, false, "75")]
    [InlineData(15, "snowSkybox", true, true, false, "70")]
    public void LevelsSetTheirWeatherAndCountdown(int level, string skybox, bool fog, bool snow, bool rain, string countdown)
    {
        Level(level);
        var train = Program.train;
        Assert.Equal((skybox, fog, snow, rain), (RenderSettings.skybox.name, RenderSettings.fog, train.snowFall.activeSelf, train.lightRain.activeSelf));
        Assert.Equal(countdown, train.timerText.text);
        Assert.False(Program.game.instructPanel.activeSelf);
        // Level n uses the path, station barrier and camera barrier at index n - 1.
        Assert.Same(Program.game.path[level - 1], Program.game.chairLift.pathContainer);
        Assert.True(train.stationBarriers[level - 1].activeSelf && train.cameraBarrier[level - 1].activeSelf);
    }

    [Fact]
    public void SpeedFollowsTheSliderAndReadsThreeTimesIt()
    {
        Level(1);
        var game = Program.game;
        // Slider 34 sets speed 34 and shows 3 × 34 = 102 in red; slider 33 shows 3 × 33 = 99 in
        // black.
        Play("slider 34", "zoom 45");
        Assert.Equal(34, game.chairLift.speed);
        Assert.Equal(("102", Color.red), (game.speedText.text, game.speedText.color));
        Assert.Equal(45, game.mainCameraZoom.fieldOfView);
        Play("slider 33");
        Assert.Equal(("99", Color.black), (game.speedText.text, game.speedText.color));
    }

    [Fact]
    public void CountdownRunsDownEachSecondAndEndsTheGame()
    {
        Level(2);
        var train = Program.train;
        Assert.Equal(("100", Color.black), (train.timerText.text, train.timerText.color));
        // wait 1 is 32 frames of 1/32 s, and the countdown drops by one each second: 100 - 1 = 99.
        // After 79 more seconds it shows 20, now red, and after 20 more it shows 0.
        Play("wait 1");
        Assert.Equal("99", train.timerText.text);
        Play("wait 79");
        Assert.Equal(("20", Color.red), (train.timerText.text, train.timerText.color));
        Play("wait 20");
        Assert.Equal("0", train.timerText.text);
        Assert.False(train.crashSound.isPlaying);
        // One more second reaches the end: the split leaves exactly one piece after the only
        // vibrate line, and the crash sound starts.
        Assert.Single(Play("wait 1").Split("Handheld: vibrate").Skip(1));
        Assert.True(train.crashSound.isPlaying);
        Play("wait 5");
        Assert.True(train.gameOverPanel.activeSelf);
    }

    [Fact]
    public void LevelCompletedWhileZeroShowsIsNotLostAfterwards()
    {
        Level(1);
        // After 100 s the countdown shows 0; reaching the station before the next second passes
        // must still give the next-level panel and not game over.
        Play("wait 100", "enter StationBarrier", "wait 6");
        Assert.Equal((true, false), (Program.train.nextLevelPanel.activeSelf, Program.train.gameOverPanel.activeSelf));
    }

    [Fact]
    public void CameraButtonCyclesBackToTheMainCamera()
    {
        Level(1);
        var game = Program.game;
        var cameras = new[] { game.mainCamera, game.rightCamera, game.leftCamera, game.interiorCamera, game.bridgeCamera };
        // The cameras are listed in cycle order: main, right, left, interior, bridge. The fifth
        // press returns to main, and exactly one camera is active after each press.
        foreach (var expected in new[] { 1, 2, 3, 4, 0 })
        {
            Play("onCameraBtn");
            Assert.Same(cameras[expected], Assert.Single(cameras, camera => camera.activeSelf));
        }
    }

    [Fact]
    public void PassengerPickUpShowsTheStationThenHandsBack()
    {
        Level(1);
        var game = Program.game;
        // Picking passengers at speed 40 zeroes both the slider and the speed, and station 0's
        // camera replaces the main camera and the gameplay view.
        Play("slider 40", "PickPassengers");
        Assert.Equal((0f, 0f), (game._slider.value, game.chairLift.speed));
        Assert.True(game.stationCamera[0].activeSelf);
        Assert.False(game.mainCamera.activeSelf || game.gamePlay.activeSelf);
        // The passengers appear within 3 s; by 7 s they are gone and the main view is back.
        Play("wait 3");
        Assert.True(game.stationPassengers[0].activeSelf);
        Play("wait 4");
        Assert.False(game.stationPassengers[0].activeSelf || game.stationCamera[0].activeSelf);
        Assert.True(game.outPassengers.activeSelf && game.mainCamera.activeSelf && game.gamePlay.activeSelf);
    }

    [Fact]
    public void LongPressOnTheBrakeStopsTheLiftAfterThreeSeconds()
    {
        Level(1);
        var lift = Program.game.chairLift;
        // The down frame, 32 frames for wait 1 and round(92.8) = 93 frames for wait 2.9 make 126
        // frames, 3.9375 s of holding, before this speed check.
        Play("slider 40", "down", "wait 1", "wait 2.9");
        Assert.Equal(40, lift.speed);
        // The slider sets the speed again on the next frame, so the stop shows for one frame.
        Assert.Contains(0f, Enumerable.Range(0, 4).Select(frame => { Play(""); return lift.speed; }).ToList());
    }

    [Theory]
    [InlineData(false, 1f)]
    [InlineData(true, 0f)]
    public void PauseFreezesAndResumeRestoresUnlessMuted(bool muted, float volume)
    {
        Open();
        // Pressing the sound button in the menu mutes before the level starts.
        if (muted)
        {
            Play("onSound");
        }
        Play("onBtn1");
        var said = Play("onPause");
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.Contains("AppLovin: show interstitial", said);
        Assert.Contains("show banner Native2 280x250 at BOTTOM_LEFT", said);
        said = Play("onResume");
        Assert.Equal((1f, volume), (Time.timeScale, AudioListener.volume));
        Assert.Contains("remove banner Native2", said);
        // Restart and main menu, pressed while paused, must also undo the pause.
        Play("onPause", "onRestart");
        Assert.Equal((1f, volume), (Time.timeScale, AudioListener.volume));
        Play("onPause", "onMainMenu");
        Assert.Equal((1f, volume), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void PauseHoldsTheCountdownAndTheWaits()
    {
        Level(1);
        var fired = 0;
        Program.brake.onLongPress.AddListener(() => fired++);
        // While the time scale is 0, Engine.Frame adds Step × 0 to its clock, so the countdown,
        // the passengers' wait and the long press all hold through wait 10.
        Play("PickPassengers", "onPause", "down", "wait 10");
        Assert.Equal("100", Program.train.timerText.text);
        Assert.False(Program.game.stationPassengers[0].activeSelf);
        Assert.Equal(0, fired);
        // After resume, 3 s take the countdown from 100 to 97, let the passengers appear and fire
        // the long press once.
        Play("onResume", "wait 3");
        Assert.Equal("97", Program.train.timerText.text);
        Assert.True(Program.game.stationPassengers[0].activeSelf);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void LeavingTheLevelReloadsItOrOpensTheMenu()
    {
        Level(1);
        var first = Program.game;
        // Restart reloads Scene_1 with new script objects.
        Play("onRestart");
        Assert.Equal("Scene_1", Engine.sceneName);
        Assert.NotSame(first, Program.game);
        // Next level from level 1 unlocks level 2 and returns to the menu with the levels panel
        // open and level 1's cover hidden.
        Play("onNextLevel");
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevelNumber"));
        Assert.True(Program.menu.levelsPanel.activeSelf);
        Assert.False(Program.menu.levels[0].activeSelf);
        Play("onBtn1", "onMainMenu");
        Assert.Equal("Menu", Engine.sceneName);
        Assert.False(Program.menu.levelsPanel.activeSelf);
    }

    [Fact]
    public void NextLevelUnlocksNothingAfterAnOlderLevel()
    {
        // With 3 unlocked, finishing level 2 leaves the saved value at 3.
        PlayerPrefs.SetInt("UnlockedLevelNumber", 3);
        Level(2);
        Play("onNextLevel");
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevelNumber"));
    }

    /// <summary>
    /// enter at 5 completes and enter at 40 crashes; stay at 5 completes like enter, and exit at 40
    /// crashes.
    /// </summary>
    [Theory]
    [InlineData("enter", 5, true)]
    [InlineData("enter", 40, false)]
    [InlineData("stay", 5, true)]
    [InlineData("exit", 40, false)]
    public void StationBarrierCompletesUnderTenAndCrashesAbove(string touch, int slider, bool completes)
    {
        Level(1);
        var said = Play("slider " + slider, touch + " StationBarrier");
        var train = Program.train;
        Assert.Equal(completes, train.arrivalPassengers[0].activeSelf);
        // In both outcomes every station barrier goes off and the speed slider is disabled; 5 s
        // later exactly one end panel shows and the gameplay panel is gone.
        Assert.Equal(!completes, train.crashSound.isPlaying);
        Assert.Equal(!completes, said.Contains("Handheld: vibrate"));
        Assert.All(train.stationBarriers, barrier => Assert.False(barrier.activeSelf));
        Assert.False(train._slider.enabled);
        Play("wait 5");
        Assert.Equal((completes, !completes, false), (train.nextLevelPanel.activeSelf, train.gameOverPanel.activeSelf, train.gamePlayPanel.activeSelf));
    }

    [Theory]
    [InlineData("stay", 40)]
    [InlineData("exit", 5)]
    public void StationBarrierLeavesAFastStayAndASlowExitAlone(string touch, int slider)
    {
        Level(1);
        Play("slider " + slider, touch + " StationBarrier", "wait 5");
        var train = Program.train;
        Assert.True(train.stationBarriers[0].activeSelf && train._slider.enabled);
        Assert.False(train.nextLevelPanel.activeSelf || train.gameOverPanel.activeSelf);
    }

    [Fact]
    public void CamBarrierTurnsOnTheBridgeCameraAndStationSound()
    {
        Level(1);
        Play("enter CamBarrier");
        var game = Program.game;
        Assert.True(game.bridgeCamera.activeSelf && game.stationSound.isPlaying);
        Assert.False(game.mainCamera.activeSelf);
    }

    [Fact]
    public void StationStopOnLevelOneShowsTheTipOnce()
    {
        Level(1);
        var train = Program.train;
        Play("enter StationStop");
        // On level 1 the stop freezes time and shows the tip, exitPanel resumes, and a second stop
        // shows nothing.
        Assert.Equal((0f, true, false), (Time.timeScale, train.stopPanel.activeSelf, train.gamePlayPanel.activeSelf));
        Play("exitPanel");
        Assert.Equal((1f, false, true), (Time.timeScale, train.stopPanel.activeSelf, train.gamePlayPanel.activeSelf));
        Play("enter StationStop");
        Assert.Equal((1f, false), (Time.timeScale, train.stopPanel.activeSelf));
    }

    [Fact]
    public void StationStopGivesNoTipAfterLevelOne()
    {
        Level(2);
        Play("enter StationStop");
        Assert.Equal((1f, false), (Time.timeScale, Program.train.stopPanel.activeSelf));
    }

    [Fact]
    public void HoldingThePointerFiresTheLongPressOnce()
    {
        Level(1);
        var fired = 0;
        Program.brake.onLongPress.AddListener(() => fired++);
        // It has not fired after the down frame plus round(28.8) = 29 frames, 0.9375 s, but has
        // fired once 64 frames later, by 2.9375 s.
        Play("down", "wait 0.9");
        Assert.Equal(0, fired);
        Play("wait 2");
        Assert.Equal(1, fired);
    }

    [Theory]
    [InlineData("up")]
    [InlineData("leave")]
    public void ReleasingOrLeavingCancelsTheLongPress(string release)
    {
        Level(1);
        var fired = 0;
        Program.brake.onLongPress.AddListener(() => fired++);
        // The release comes one frame after down, and no press is counted over the 2 s that
        // follow.
        Play("down", release, "wait 2");
        Assert.Equal(0, fired);
    }

    [Fact]
    public void MouseTurnsTheInteriorCameraFromItsStartingRotation()
    {
        Level(1);
        var start = Quaternion.AngleAxis(90, Vector3.up);
        Program.look.transform.localRotation = start;
        // Three camera presses make the interior camera active, the only way its MouseLook gets
        // Update. look 1 2 then turns it 15 degrees about up and 30 about -right from the set
        // start, 15 degrees per unit of axis.
        Play("onCameraBtn", "onCameraBtn", "onCameraBtn", "look 1 2");
        Same(start * Quaternion.AngleAxis(15, Vector3.up) * Quaternion.AngleAxis(30, -Vector3.right), Program.look.transform.localRotation);
    }

    [Theory]
    [InlineData(MouseLook.RotationAxes.MouseXAndY, 15, 60)]
    [InlineData(MouseLook.RotationAxes.MouseX, 15, 0)]
    public void MouseLookClampsAndKeepsToItsAxes(MouseLook.RotationAxes axes, float turnX, float turnY)
    {
        Level(1);
        Program.look.axes = axes;
        Play("onCameraBtn", "onCameraBtn", "onCameraBtn", "look 1 10");
        // Ten units of Y ask for 150 degrees, which is clamped to 60; in MouseX mode Y is ignored.
        Same(Quaternion.AngleAxis(turnX, Vector3.up) * Quaternion.AngleAxis(turnY, -Vector3.right), Program.look.transform.localRotation);
    }

    [Fact]
    public void MouseLookInAnyOtherModeSpinsAFifthOfADegreeAFrame()
    {
        Level(1);
        // In MouseY mode the expected result is only a 0.2 degree turn about up for the one frame,
        // whatever the axes say.
        Program.look.axes = MouseLook.RotationAxes.MouseY;
        Play("onCameraBtn", "onCameraBtn", "onCameraBtn");
        var before = Program.look.transform.localRotation;
        Play("look 1 1");
        Same(before * Quaternion.AngleAxis(0.2f, Vector3.up), Program.look.transform.localRotation);
    }

    [Theory]
    [InlineData(370, 10)]
    [InlineData(100, 60)]
    public void ClampAngleWrapsByAFullTurnThenClamps(float angle, float clamped)
    {
        // 370 wraps to 10, which lies inside -60..60; 100 is clamped to 60. The result is compared
        // to three decimals.
        Assert.Equal(clamped, MouseLook.ClampAngle(angle, -60, 60), 3);
    }
}
