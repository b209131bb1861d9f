/*
 * Drives the game end to end: each test starts a scene through Host.Start, feeds typed commands
 * through Host.Command, and checks the text the host prints back together with saved PlayerPrefs
 * values and engine statics. Open starts from cleared saved values, while a bare Host.Start keeps
 * whatever earlier steps saved, which is how the tests check persistence. Run joins the output of
 * several commands, so one assertion can cover what they printed between them. Drag turns world
 * positions into pixels through the main camera, so it only works after a scene has been built.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the example's scenes, typed commands and the stand-in's frame loop.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Clearing first keeps stars, hints and the sound setting from an earlier test out of this
    /// one; volume is reset because a test may have switched sound off.
    /// </summary>
    private static string Open(int buildIndex, int maxUnlockScene = 0, bool touch = false)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt(Prefs.maxUnlockScene, maxUnlockScene);
        AudioListener.volume = 1f;
        return Host.Start(touch, buildIndex);
    }

    private static string Run(params string[] commands) => string.Concat(commands.Select(Host.Command));

    private static Vector3 Target(int piece) => GameObject.Find("Piece " + piece + " target").transform.position;

    // Down on the piece, move so that it comes to rest at the point, allowing for the lift of a drag
    // (one unit left, three up), and up.
    private static string Drag(int piece, Vector3 to)
    {
        // Both points go through WorldToScreenPoint, so the commands carry pixel coordinates
        // formatted with default float text.
        Vector3 from = Camera.main.WorldToScreenPoint(GameObject.Find("Piece " + piece).transform.position);
        Vector3 at = Camera.main.WorldToScreenPoint(to + new Vector3(1f, 0f, -3f));
        return Run($"down {from.x} {from.y}", $"move {at.x} {at.y}", "up");
    }

    /// <summary>
    /// Only fits levels whose board pieces 1 and 2 cover when each is dropped on its own target
    /// object.
    /// </summary>
    private static string Solve() => Drag(1, Target(1)) + Drag(2, Target(2));

    [Fact]
    public void PreloaderKeepsTheScreenAwakeAndOpensTheMainMenu()
    {
        Assert.Contains("== scene 1: MainMenu", Open(0));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void MainMenuSoundToggleIsSavedAndItsButtonsWork()
    {
        Open(1);
        Assert.Contains("Main menu/Sound [sound off]", Run("click Sound"));
        Assert.Equal(0f, AudioListener.volume);
        // Restarting without Open keeps the saved values, so the sound-off state shown next must
        // have been read back from them.
        Host.Start(false, 1);
        Assert.Contains("Main menu/Sound [sound off]", Run("show"));
        Assert.DoesNotContain("sound:", Run("click Rate us"));
        Assert.Contains("== scene 2: Levels", Run("click Play"));
        Open(1);
        Run("click Exit");
        Assert.True(Application.quitting);
        // Application.quitting is static, so it is put back for later tests.
        Application.quitting = false;
    }

    [Fact]
    public void LevelSelectShowsSavedProgress()
    {
        Open(1, 2);
        PlayerPrefs.SetInt(Prefs.star + "0000", 3);
        PlayerPrefs.SetInt(Prefs.star + "0001", 1);
        // With maxUnlockScene 2 the counter shows 03 open, and stars 3 + 1 give 04 of 300
        // possible.
        string loaded = Host.Start(false, 2);
        Assert.Contains("Levels open \"03/100\"", loaded);
        Assert.Contains("Stars \"04/300\"", loaded);
        string screen = Run("show");
        Assert.Contains("Level 1 stars/Star 3 [star]", screen);
        Assert.Contains("Level 2 stars/Star 1 [star]", screen);
        Assert.DoesNotContain("Level 2 stars/Star 2", screen);
        Assert.Contains("Level 4/Level 4 locked [lock]", screen);
        // The highlighter sits on the level at index maxUnlockScene (Level 3 for 2), the newest
        // one opened.
        Assert.Equal(GameObject.Find("Level 3").transform.position, GameObject.Find("Highlighter").transform.position);
    }

    [Fact]
    public void ArrowsSlideAcrossFourPagesAndStopAtTheEnds()
    {
        Open(2);
        Assert.DoesNotContain("Page name", Run("click Prev"));
        Assert.Contains("Page name \"Expert\"", Run("click Next", "click Next", "click Next"));
        Assert.DoesNotContain("Page name", Run("click Next"));
        // After three steps the pages have slid three screen widths left; the fourth Next changes
        // nothing.
        Assert.Equal(-3f * Screen.width, GameObject.Find("Pages").transform.position.x);
        Assert.Contains("Level 76/Level 76 locked [lock]", Run("show"));
        Assert.Contains("Page name \"Hard\"", Run("click Prev"));
    }

    [Fact]
    public void UnlockedLevelOpensItsSceneLockedOneNothingAndEscapeTheMenu()
    {
        Open(2, 1);
        // Level 10 is beyond maxUnlockScene 1, so no scene loads.
        Assert.DoesNotContain("== scene", Run("click Level 10"));
        // Level n is built at index n + 2: Level 2 (star key 0001) opens scene 4.
        Assert.Contains("== scene 4: Level 2", Run("click Level 2"));
        Host.Start(false, 2);
        Assert.Contains("== scene 1: MainMenu", Run("key Escape"));
    }

    [Fact]
    public void RewardedVideoUnlocksTheNextLevel()
    {
        Open(2);
        Assert.Contains("Level 2/Level 2 locked [video ad]", Run("wait 1"));
        string shown = Run("click Level 2");
        Assert.Contains("sound: star award", shown);
        Assert.Contains("Levels open \"02/100\"", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Prefs.maxUnlockScene));
        // With 97 saved, Level 99 is the one just after the newest open level and offers the
        // video.
        Open(2, 97);
        Assert.Contains("Level 99/Level 99 locked [video ad]", Run("wait 1"));
    }

    [Fact]
    public void DroppedPieceLightsFreeCellsAndSnapsIntoPlace()
    {
        Open(3);
        string shown = Drag(1, Target(1));
        Assert.Contains("sound: pickup", shown);
        Assert.Contains("shown Cell 0,1/Light(Clone)", shown);
        Assert.Contains("sound: release", shown);
        Assert.Contains("Piece 1 at (280 390) matched", shown);
    }

    [Fact]
    public void PieceThatDoesNotFitLightsNothingAndGoesBack()
    {
        Open(3);
        // The point is off the board, so no cell lights and the piece returns.
        string offBoard = Drag(2, new Vector3(-5f, 0.5f, 0f));
        Assert.DoesNotContain("Light", offBoard);
        Assert.Contains("sound: reset", offBoard);
        Drag(1, Target(1));
        string overPiece = Drag(2, Target(1));
        Assert.DoesNotContain("shown Cell", overPiece);
        Assert.Contains("sound: reset", overPiece);
        Assert.Contains("Piece 2 at (340 120)", overPiece);
    }

    [Fact]
    public void CoveringTheBoardWinsSavesStarsAndUnlocksTheNextLevel()
    {
        // Scene 7 is the level at star key 0004; winning saves 3 stars there and raises
        // maxUnlockScene from 0 to 5.
        Open(3 + 4);
        string won = Solve();
        Assert.Contains("shown Canvas/Win \"Level complete\"", won);
        Assert.Contains("sound: win", won);
        Assert.Equal(3, PlayerPrefs.GetInt(Prefs.star + "0004"));
        Assert.Equal(5, PlayerPrefs.GetInt(Prefs.maxUnlockScene));
        // Once the level is won, pressing on a piece starts no drag.
        Assert.DoesNotContain("pickup", Drag(1, Vector3.zero));
    }

    [Fact]
    public void SlowerWinsKeepFewerStarsButNeverLowerTheSavedOnesAndTheLastLevelUnlocksNoFurther()
    {
        Open(3);
        // After 25 seconds one star is lost, so the win below saves 2.
        Assert.Contains("sound: star lost", Run("wait 25"));
        Solve();
        Assert.Equal(2, PlayerPrefs.GetInt(Prefs.star + "0000"));
        Host.Start(false, 3);
        Solve();
        Assert.Equal(3, PlayerPrefs.GetInt(Prefs.star + "0000"));
        Host.Start(false, 3);
        Run("wait 25");
        Solve();
        Assert.Equal(3, PlayerPrefs.GetInt(Prefs.star + "0000"));
        // Scene 102 is the level at index 99; winning it leaves maxUnlockScene at 99.
        Open(3 + 99, 99);
        Solve();
        Assert.Equal(99, PlayerPrefs.GetInt(Prefs.maxUnlockScene));
    }

    [Fact]
    public void TouchDragsOnAPhoneAndAPressOverTheUiStartsNoDrag()
    {
        Open(3, 0, true);
        Assert.Contains("Piece 1 at (280 390) matched", Drag(1, Target(1)));
        // The flag is static and is cleared again before the assertion so later tests start
        // without it.
        EventSystem.pointerOverUI = true;
        string overUi = Drag(2, Target(2));
        EventSystem.pointerOverUI = false;
        Assert.DoesNotContain("pickup", overUi);
    }

    [Fact]
    public void HintLightsAnUnplacedPieceAndItsCellsUntilItIsPlaced()
    {
        Open(3);
        string hint = Run("key Space");
        Assert.Contains("Canvas/Hints \"4\"", hint);
        Assert.Contains("shown Piece 1 hex 0,0/Piece hint(Clone)", hint);
        Assert.Contains("shown Cell 0,1/Cell hint(Clone)", hint);
        Assert.DoesNotContain("shown Cell 1,1/Cell hint(Clone)", hint);
        Assert.Equal(4, PlayerPrefs.GetInt(Prefs.hint));
        // Placing the hinted piece hides the cell hint it lit.
        Assert.Contains("hidden Cell 0,1/Cell hint(Clone)", Drag(1, Target(1)));
    }

    [Fact]
    public void WithNoHintsLeftAVideoAddsOne()
    {
        Open(1);
        // Hints are set to zero before scene 3 starts, so the Hint click goes to the video, which
        // adds one.
        PlayerPrefs.SetInt(Prefs.hint, 0);
        Host.Start(false, 3);
        Assert.Contains("Canvas/Hints \"1\"", Run("click Hint"));
        Assert.Equal(1, PlayerPrefs.GetInt(Prefs.hint));
    }

    [Fact]
    public void TrialCubeFollowsThePointerOntoThePlaneWhileHeld()
    {
        Open(Scenes.trial);
        // Pressing at pixel (460, 360) puts the cube at (1, 1, 5); after release, moving no longer
        // carries it.
        Assert.Contains("Cube at (1.00, 1.00, 5.00)", Run("down 460 360"));
        Assert.DoesNotContain("Cube", Run("up", "move 100 100"));
    }
}
