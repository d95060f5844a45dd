/*
 * Drives short game sessions through a Play fixture and checks outcome rules directly: how half
 * turns and entry angle at dive end set the game state and rating band, what saved progress holds
 * after the last level or a last-try miss, that a tap with no pointer target still starts play,
 * and that sign-in is ready once a Play exists. Each test disposes its own Play through a using
 * declaration.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, where no job's test takes the path.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Ends a dive that made this many half turns and entered the water at this z angle, stretched.
    /// </summary>
    static void Enter(Play play, int halfTurns, float angle)
    {
        StickManController figure = Manager.Map.stickManCtrl;
        figure.state = STICKMAN_STATE.STRETCH;
        figure.transform.eulerAngles = new Vector3(0, 0, angle);
        play.Wait(0);
        // Set after the wait, so nothing run during it can change the count DiveEnd reads.
        figure.halfRotNo = halfTurns;
        Manager.Map.DiveEnd();
    }

    /// <summary>
    /// All rows keep three half turns and vary only the angle: 210 rates Good, 200 Awesome and 190
    /// Perfect.
    /// </summary>
    [Theory]
    [InlineData(3, 210, Common.ANGLE_RESULT_LEVEL.GOOD, "Good")]
    [InlineData(3, 200, Common.ANGLE_RESULT_LEVEL.AWESOME, "Awesome")]
    [InlineData(3, 190, Common.ANGLE_RESULT_LEVEL.PERFECT, "Perfect")]
    public void TurnsAndAngleEqualToTargetPassInTheirBand(int halfTurns, float angle, Common.ANGLE_RESULT_LEVEL band, string title)
    {
        using var play = new Play();
        play.StartLevel();
        Enter(play, halfTurns, angle);
        Assert.Equal(Common.GAME_STATE.PASS, Manager.Map.GameState);
        Assert.Equal(band, Manager.Map.AngleResultLevel);
        // The rating title is checked only after 0.6 seconds have passed.
        play.Wait(0.6f);
        Assert.Contains("  " + title + "  Forward", play.Screen);
    }

    [Fact]
    public void PassOnLastLevelNeitherAdvancesNorSaves()
    {
        using var play = new Play("CurLevel=30 CurTry=2");
        play.StartLevel();
        Enter(play, 7, 190);
        Assert.Equal(Common.GAME_STATE.END_ALL_LEVEL, Manager.Map.GameState);
        // Passing on level 30 leaves the saved level and try as they started.
        Assert.Contains("CurLevel=30", play.Saved);
        Assert.Contains("CurTry=2", play.Saved);
    }

    [Fact]
    public void LastTryMissWithoutVideoEndsGame()
    {
        using var play = new Play("CurLevel=2 CurTry=3");
        play.NoVideo();
        play.StartLevel();
        Enter(play, 0, 190);
        Assert.Equal(Common.GAME_STATE.GAME_OVER, Manager.Map.GameState);
        // A miss on try 3 with no video resets saved progress to level 1, try 1.
        Assert.Contains("CurLevel=1", play.Saved);
        Assert.Contains("CurTry=1", play.Saved);
    }

    [Fact]
    public void MousePressOffAnyPointerHandlerIsPolled()
    {
        using var play = new Play();
        play.UntilIdle();
        // With no target, no pointer handler takes the tap, so the move to GamePlayState must come
        // from polling the mouse.
        EventSystem.current.pointerTarget = null;
        play.Host.Tap();
        Assert.Equal(typeof(GamePlayState), Manager.Game.CurrentState());
    }

    [Fact]
    public void GameSignsInAtStart()
    {
        using var play = new Play();
        Assert.True(Manager.PlayGame.IsReady);
    }
}
