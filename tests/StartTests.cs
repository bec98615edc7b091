// The start, Android immersive mode, and the public time and score helpers.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks startup, Android immersive-mode calls, race-time text and score ordering, driving the
/// game through the Host helpers or through console commands fed to Program.Main; the
/// immersive-mode assertions rely on call counts accumulating across boot, timed waits and focus or
/// pause events.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void PlayerBootsSceneZeroShowsItAndRunsFrames()
    {
        var output = new StringWriter();
        Console.SetIn(new StringReader("show\nwait 5\n"));
        Console.SetOut(output);
        // Standard output is restored even when Main throws, so later tests still write to the
        // console.
        try { Program.Main(); }
        finally { Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); }

        Assert.Contains("SplashInitializer", output.ToString());
        Assert.Equal(5f, Time.time, 2);
    }

    [Fact]
    public void ImmersiveModeIsKeptOnInReleaseBuilds()
    {
        Host.Boot();
        Host.Frame();
        Assert.True(EtceteraAndroid.immersiveMode);
        Assert.Equal(1, EtceteraAndroid.immersiveModeCalls);

        // Waiting 4.1 seconds takes the count from 1 to 3.
        Host.Wait(4.1f);
        Assert.Equal(3, EtceteraAndroid.immersiveModeCalls);

        Host.ApplicationFocus(true);
        Host.ApplicationPause(false);
        // Gaining focus and resuming each add one call, giving 5.
        Assert.Equal(5, EtceteraAndroid.immersiveModeCalls);

        GameObject splash = Host.Find("/SplashInitializer");
        // The splash object must survive reloading scene zero.
        Application.LoadLevel(0);
        Host.Frame();
        Assert.True(splash != null);
    }

    [Fact]
    public void DebugBuildsTurnImmersiveModeOnOnlyAtStart()
    {
        // Set before Boot so startup sees a debug build.
        Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
        Host.Boot();
        Host.Wait(5);
        Assert.Equal(1, EtceteraAndroid.immersiveModeCalls);
    }

    [Fact]
    public void RaceTimeIsFormattedAsMinutesSecondsAndTenths()
    {
        // 75.37 seconds is 1 minute 15.37 seconds, and the tenths digit shows 3, not a rounded 4.
        Assert.Equal("1:15.3", GUIRoot.FormatTime_2M_2S_1m(75.37f));
        Assert.Equal("0:05.0", GUIRoot.FormatTime_2M_2S_1m(5f));
    }

    [Fact]
    public void ScoresSortHighestFirst()
    {
        var scores = new List<Score> { new Score("a", "A", 0, 10), new Score("b", "B", 0, 30), new Score("c", "C", 0, 20) };
        scores.Sort(new ScoreComparer());
        // The expected order follows the last constructor argument: 30, 20, 10.
        Assert.Equal(new[] { "B", "C", "A" }, scores.ConvertAll(s => s.alias).ToArray());
    }
}
