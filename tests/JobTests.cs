/*
 * Plays the game through one fresh launch per test. Each test builds a Play, which writes the
 * given saved preferences to its own temporary file, sets the locale, captures console output and
 * launches the host. Play's helpers then advance frames: StartLevel, Dive, Wait, Until and
 * UntilIdle. The assertions read the shown screen as text through Line, the captured log, the
 * saved preferences file, and the static Manager state. Relaunch keeps the same preferences file
 * and log, so saved progress and logged lines carry across launches within one test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Firebase.Analytics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// One test a job, played through the example's scene and commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Lines of what the screen shows that start with the screen's name.
    /// </summary>
    static string Line(Play play, string screen)
    {
        // Returns the first shown line that begins with the screen's name and a colon, with
        // trailing spaces trimmed, or null when no such line exists; tests use null to assert that
        // a screen is hidden.
        return play.Screen.Split('\n').FirstOrDefault(line => line.StartsWith(screen + ":"))?.TrimEnd();
    }

    [Fact]
    public void LaunchShowsTitleWhileFigureLandsAndWalksToTheEdge()
    {
        using var play = new Play();
        Assert.Equal("Title: [title]  [music:MusicOn]  tap to start", Line(play, "Title"));
        // The cliff's height is compared exactly, with no tolerance.
        Assert.Equal(12.31f, Manager.Map.cliffCtrl.transform.position.y);
        Assert.Single(Manager.Map.map.gameObject.GetComponentsInChildren<RuleMarkController>(true));
        StickManController figure = Manager.Map.stickManCtrl;
        // Until advances one frame at a time for up to 15 seconds of frames and then asserts the
        // condition, so a figure that never walks fails here.
        play.Until(() => figure.State == STICKMAN_STATE.WALK);
        Assert.Equal(12.31f, figure.transform.position.y, 1);
        // The tap comes while the figure is still walking, and it already switches the game to the
        // main menu state.
        play.Host.Tap();
        Assert.Equal(typeof(MainMenuState), Manager.Game.CurrentState());
        play.UntilIdle();
        // The figure stops 0.3 units left of the cliff's right edge; the comparison uses 2 decimal
        // places.
        Assert.Equal(Manager.Map.cliffCtrl.RightEdgeX - 0.3f, figure.transform.position.x, 2);
        Assert.Null(Line(play, "HUD"));
    }

    [Fact]
    public void TapOnTitleStartsLevelOne()
    {
        using var play = new Play();
        // StartLevel waits for the idle figure, taps, then lets one second pass so the HUD is
        // shown.
        play.StartLevel();
        Assert.Null(Line(play, "Title"));
        Assert.Equal("HUD: [pause]  LEVEL  1  try1:TryUsed  try2:TryNonUsed  try3:TryNonUsed  Target  Forward  1.5  20 degree  tap to jump / hold to flip", Line(play, "HUD"));
    }

    [Fact]
    public void DiveThatReachesBothTargetsPassesAndSavesTheNextLevel()
    {
        using var play = new Play();
        play.StartLevel();
        // Holds the touch for 0.65 s after the JUMP state begins. Dive then waits until the state
        // leaves START and JUMP, plus 0.6 s.
        play.Dive(0.65f);
        Assert.Equal(Common.GAME_STATE.PASS, Manager.Map.GameState);
        Assert.Matches("(Perfect|Awesome|Good)  Forward  1.5  mark1:Pass  [0-9]+ degree  mark2:Pass  tap to next level$", Line(play, "HUD"));
        Assert.All(Manager.Map.stickManIdleCtrlList, spectator => Assert.Equal("happy", spectator.GetComponent<SkeletonAnimation>().AnimationName));
        // PlayerPrefs.SetInt rewrites the whole file on every call, so the next level shows up as
        // its own "key=value" line.
        Assert.Contains("CurLevel=2", play.Saved);
    }

    [Fact]
    public void MissRetriesThenPassLoadsNextLevelWhichANewSceneResumes()
    {
        using var play = new Play();
        play.StartLevel();
        // With no hold, Dive only taps, so there is no flip and the result reads Forward 0.
        play.Dive();
        Assert.Equal(Common.GAME_STATE.FAIL_TURN, Manager.Map.GameState);
        // The angle pattern is replaced by the actual AngleResult, so EndsWith compares literal
        // text.
        Assert.EndsWith("Fail  Forward  0  mark1:Fail  [0-9]+ degree  mark2:Fail  tap to retry".Replace("[0-9]+", Manager.Map.AngleResult.ToString()), Line(play, "HUD"));
        Assert.Contains("CurTry=2", play.Saved);
        play.Wait(2.5f);
        play.Host.Tap();
        play.UntilIdle();
        Assert.Contains("LEVEL  1  try1:TryUsed  try2:TryUsed  try3:TryNonUsed  Target", Line(play, "HUD"));

        play.Dive(0.65f);
        play.Wait(2.5f);
        play.Host.Tap();
        play.UntilIdle();
        Assert.Contains("LEVEL  2  try1:TryUsed  try2:TryNonUsed  try3:TryNonUsed  Target  Revert  1.5", Line(play, "HUD"));

        // The new launch reads the same preferences file, so level 2 is resumed.
        play.Relaunch();
        play.StartLevel();
        Assert.Contains("LEVEL  2", Line(play, "HUD"));
    }

    [Theory]
    [InlineData("watch")]
    [InlineData("skip")]
    [InlineData("let run out")]
    public void VideoOfferOnLastTryGivesExtraTryOrEndsGame(string answer)
    {
        // The spaces in the saved preferences become line breaks, so the game starts on its third
        // try.
        using var play = new Play("CurTry=3");
        play.StartLevel();
        Assert.DoesNotContain("extra", Line(play, "HUD"));
        play.Dive();
        Assert.Equal(Common.GAME_STATE.WATCH_VIDEO, Manager.Map.GameState);
        play.Wait(0.5f);
        // The countdown is checked at 0.5 s, 2.5 s and 3.5 s after the offer, reading 6, 4 and
        // then 3; the skip button appears once it reads 3.
        Assert.EndsWith("  6", Line(play, "HUD"));
        play.Wait(2);
        Assert.EndsWith("  4", Line(play, "HUD"));
        play.Wait(1);
        Assert.EndsWith("  3  [skip]", Line(play, "HUD"));
        if (answer == "watch")
        {
            play.Host.Tap();
            // Polls the captured log frame by frame until the ad reports it played to its end.
            play.Until(() => play.Log.Contains("Ad: rewarded video played to its end"));
            Assert.False(Manager.UI.gamePlayScreen.restartBt.gameObject.activeSelf);
            play.Wait(1);
            Assert.Equal(Common.GAME_STATE.START, Manager.Map.GameState);
            Assert.Contains("try3:TryUsed  extra:TryUsed", Line(play, "HUD"));
            Assert.Equal(4, Manager.Map.CurRetryCount);
            return;
        }
        if (answer == "skip")
        {
            // Click returns whether the named button was found and clicked; the skip must succeed
            // here.
            Assert.True(play.Host.Click("skip"));
        }
        // After a skip one second is enough; otherwise 4 s lets the countdown that showed 3 run
        // out.
        play.Wait(answer == "skip" ? 1 : 4);
        Assert.Equal(Common.GAME_STATE.GAME_OVER, Manager.Map.GameState);
        Assert.Contains("Game Over", Line(play, "HUD"));
    }

    [Fact]
    public void RestartAfterGameOverBringsLevelOneTryOne()
    {
        // Level 2 on its last try: the plain dive fails, and 7 s lets the video offer expire into
        // game over.
        using var play = new Play("CurLevel=2 CurTry=3");
        play.StartLevel();
        play.Dive();
        play.Wait(7);
        Assert.Contains("[restart]  Restart", Line(play, "HUD"));
        Assert.True(play.Host.Click("restart"));
        play.UntilIdle();
        play.Wait(1);
        Assert.Equal(Manager.Map.cliffCtrl.RightEdgeX - 0.3f, Manager.Map.stickManCtrl.transform.position.x, 2);
        Assert.Contains("LEVEL  1  try1:TryUsed  try2:TryNonUsed  try3:TryNonUsed  Target  Forward  1.5", Line(play, "HUD"));
    }

    [Fact]
    public void PassOnLastLevelCongratulatesAndTapRestarts()
    {
        // On the last level, holding for 3.42 s passes, which ends all levels instead of loading a
        // next one.
        using var play = new Play("CurLevel=30");
        play.StartLevel();
        play.Dive(3.42f);
        Assert.Equal(Common.GAME_STATE.END_ALL_LEVEL, Manager.Map.GameState);
        Assert.EndsWith("Congarulation  You have done all level  tap to restart", Line(play, "HUD"));
        play.Wait(2.5f);
        play.Host.Tap();
        play.UntilIdle();
        Assert.Contains("LEVEL  1", Line(play, "HUD"));
    }

    [Fact]
    public void PauseStopsTimeAndMusicResumeRestoresHomeShowsTitle()
    {
        using var play = new Play();
        play.StartLevel();
        Assert.True(play.Host.Click("pause"));
        play.Wait(0.5f);
        Assert.Equal("Pause: [home]  Home  [resume]  Resume  [removeads]  Remove Ads  [buytry]  + 1 jump/level  [c4]", Line(play, "Pause"));
        Assert.Contains("music off", play.Screen);
        // While paused, a full second of frames must leave the scaled time unchanged.
        float now = Time.time;
        play.Wait(1);
        Assert.Equal(now, Time.time);

        Assert.True(play.Host.Click("resume"));
        play.Wait(0.5f);
        Assert.Null(Line(play, "Pause"));
        Assert.Contains("music on", play.Screen);
        Assert.True(Time.time > now);

        // A pause lasting only 0.2 s before resume must still bring timeScale back to 1.
        play.Host.Click("pause");
        play.Wait(0.2f);
        play.Host.Click("resume");
        play.Wait(1);
        Assert.Null(Line(play, "Pause"));
        Assert.Equal(1, Time.timeScale);

        play.Host.Click("pause");
        play.Wait(0.5f);
        Assert.True(play.Host.Click("home"));
        play.Wait(1);
        Assert.Equal(typeof(MainMenuState), Manager.Game.CurrentState());
        Assert.NotNull(Line(play, "Title"));
        Assert.Null(Line(play, "HUD"));
    }

    [Fact]
    public void PurchasesChangeNothingUnpaidAndAreKeptWhenPaid()
    {
        using var play = new Play();
        play.StartLevel();
        play.Host.Click("pause");
        play.Host.Click("buytry");
        play.Host.Click("removeads");
        // Without payment, both purchases fail and change neither the tries nor the banner.
        Assert.Contains("OnPurchaseFailed", play.Log);
        Assert.DoesNotContain("try4", Line(play, "HUD"));
        Assert.DoesNotContain("banner hidden", play.Log);

        // From here on, purchases succeed; each buytry adds one more try slot to the HUD.
        UnityPurchasing.SetPaidByTest(true);
        play.Host.Click("buytry");
        Assert.Contains("try3:TryNonUsed  try4:TryNonUsed  Target", Line(play, "HUD"));
        play.Host.Click("buytry");
        Assert.Contains("try4:TryNonUsed  try5:TryNonUsed  Target", Line(play, "HUD"));
        play.Host.Click("removeads");
        Assert.Contains("Ad: banner hidden", play.Log);
        // Once ads are removed, both purchase buttons leave the pause menu.
        Assert.Equal("Pause: [home]  Home  [resume]  Resume  [c4]", Line(play, "Pause"));

        play.Relaunch();
        play.StartLevel();
        play.Host.Click("pause");
        Assert.Contains("try5:TryNonUsed", Line(play, "HUD"));
        Assert.Equal("Pause: [home]  Home  [resume]  Resume  [c4]", Line(play, "Pause"));
        // The log spans both launches; splitting on the banner text and skipping the first piece
        // counts its occurrences, so exactly one banner was shown, before the ads were removed.
        Assert.Single(play.Log.Split("Ad: banner shown").Skip(1));
    }

    [Fact]
    public void MusicSwitchMutesAndUnmutesWithItsIcon()
    {
        using var play = new Play();
        Assert.True(play.Host.Click("music"));
        Assert.Contains("music off", play.Screen);
        Assert.Contains("[music:MusicOff]", Line(play, "Title"));
        play.Host.Click("music");
        Assert.Contains("music on", play.Screen);
        Assert.Contains("[music:MusicOn]", Line(play, "Title"));
    }

    [Fact]
    public void StoreLinksOpenTheirAddresses()
    {
        using var play = new Play();
        Assert.True(play.Host.Click("title"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.stickman.cliff.diving", play.Log);
        play.StartLevel();
        play.Host.Click("pause");
        Assert.True(play.Host.Click("c4"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=ValriDex", play.Log);
    }

    [Theory]
    [InlineData("pt_BR.UTF-8", "Clique para começar")]
    [InlineData("es_AR.UTF-8", "toque para comenzar")]
    [InlineData("de_DE.UTF-8", "Tippe, um zu starten")]
    [InlineData("fr_FR.UTF-8", "appuyez pour commencer")]
    [InlineData("ja_JP.UTF-8", "tap to start")]
    public void LocaleChoosesLanguage(string locale, string guide)
    {
        // The locale reaches the game through LC_ALL; a locale with no translation here shows the
        // English guide.
        using var play = new Play(locale: locale);
        Assert.EndsWith(guide, Line(play, "Title"));
    }

    [Fact]
    public void InterstitialShowsWhenGameEndsAfterEveryThirdLevelPlayed()
    {
        // Starting on the last try with no rewarded video means each plain dive goes straight to
        // game over, with no video offer.
        using var play = new Play("CurTry=3");
        play.NoVideo();
        play.StartLevel();
        // Each pass ends in a game over with no interstitial, then restarts and misses twice so
        // that the next dive is again on the last try.
        for (int levelsPlayed = 0; levelsPlayed < 3; levelsPlayed++)
        {
            play.Dive();
            Assert.Equal(Common.GAME_STATE.GAME_OVER, Manager.Map.GameState);
            Assert.DoesNotContain("interstitial", play.Log);
            play.Host.Click("restart");
            for (int miss = 0; miss < 2; miss++)
            {
                play.Dive();
                play.Wait(2.5f);
                play.Host.Tap();
            }
        }
        // This fourth game over, reached after three restarts, is the one that shows the
        // interstitial.
        play.Dive();
        Assert.Contains("Ad: interstitial shown and closed", play.Log);
    }

    [Fact]
    public void AnalyticsLogsLevelStartEndAndClicks()
    {
        using var play = new Play();
        // The private initialized flag is read by reflection and polled with SpinWait for up to
        // five seconds, without advancing frames.
        FieldInfo initialized = typeof(FirebaseManager).GetField("firebaseInitialized", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.True(SpinWait.SpinUntil(() => (bool)initialized.GetValue(Manager.Firebase), 5000));
        Assert.Contains("Analytics: user id " + SystemInfo.deviceUniqueIdentifier, play.Log);
        play.Host.Click("music");
        play.StartLevel();
        play.Dive(0.65f);
        play.Wait(2.5f);
        play.Host.Tap();
        // Every level-one start line is dropped, so its count does not matter; the remaining
        // events must match in exactly this order.
        Assert.Equal(new[] { "Click_Music_Off content=Click_Music_Off", "level_end item_name=1", "level_start item_name=2" }, FirebaseAnalytics.Events.Where(line => !line.StartsWith("level_start item_name=1")));
    }
}
