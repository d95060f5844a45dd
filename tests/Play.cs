using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game from a fresh scene on its own PlayerPrefs file, driven as the example drives it, with
/// what it prints.
/// </summary>
public sealed class Play : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public Host Host { get; private set; }

    /// <summary>
    /// savedPrefs: "key=value" pairs, space-separated, already saved before the game starts.
    /// </summary>
    public Play(string savedPrefs = "", string locale = "en_US.UTF-8")
    {
        File.WriteAllText(prefs, savedPrefs.Replace(' ', '\n'));
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("LC_ALL", locale);
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        Console.SetOut(log);
        Relaunch();
    }

    public string Log
    {
        get { return log.ToString(); }
    }

    public string Screen
    {
        get { return Host.Show(); }
    }

    public string Saved
    {
        get { return File.ReadAllText(prefs); }
    }

    /// <summary>
    /// The game started again on the same PlayerPrefs file.
    /// </summary>
    public void Relaunch()
    {
        Host = Host.Launch();
    }

    /// <summary>
    /// Leaves the game no rewarded video to offer, as when the ad service has none.
    /// </summary>
    public void NoVideo()
    {
        typeof(AdsManager).GetField("rewardBasedVideo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Manager.ADS, new RewardBasedVideoAd());
    }

    public void Wait(float seconds)
    {
        Host.Wait(seconds);
    }

    public void Until(Func<bool> done, float seconds = 15)
    {
        for (int frame = 0; frame < seconds * Host.FramesPerSecond && !done(); frame++)
        {
            Host.Wait(0);
        }
        Assert.True(done());
    }

    public void UntilIdle()
    {
        Until(() => Manager.Map.stickManCtrl.State == STICKMAN_STATE.IDLE);
    }

    /// <summary>
    /// From the title to the level's HUD, the figure ready to jump.
    /// </summary>
    public void StartLevel()
    {
        UntilIdle();
        Host.Tap();
        Wait(1);
    }

    /// <summary>
    /// Jumps holding for this many seconds after leaving the cliff, or with a tap and no flip when
    /// hold is negative, and waits until the result shows.
    /// </summary>
    public void Dive(float hold = -1)
    {
        UntilIdle();
        if (hold < 0)
        {
            Host.Tap();
        }
        else
        {
            Host.Touch(true);
            Until(() => Manager.Map.GameState == Common.GAME_STATE.JUMP);
            Wait(hold);
            Host.Touch(false);
        }
        Until(() => Manager.Map.GameState != Common.GAME_STATE.START && Manager.Map.GameState != Common.GAME_STATE.JUMP);
        Wait(0.6f);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        Assert.DoesNotContain("Error:", Log);
    }
}
