// Starts a race from the menu, as a player does, or a night race as the buy panel starts one.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public abstract class RaceTest : MenuTest
{
    protected const string Gui = "/Race/GUI";

    /// <summary>From the menu's day race button into a running race.</summary>
    protected static void StartRace(Action<ProfileData> change = null)
    {
        StartGame(p => { p.playerSetup.swipe_control = 1; if (change != null) change(p); });
        Tap(Menu + "/Main Widget/MenuButtons/Race", 2);
        Assert.Equal("Game", Application.loadedLevelName);
    }

    protected static void StartNightRace(int seed, Action<ProfileData> change = null)
    {
        StartGame(p => { p.playerSetup.swipe_control = 1; if (change != null) change(p); });
        Profile.Instance.SetNightRace(true, seed, 0);
        LevelLoader.LoadLevel(LevelLoader.GameNight);
        Host.Wait(1);
        Assert.Equal("Game Night", Application.loadedLevelName);
    }

    /// <summary>Swipes the player's car that many lanes, to the left when negative.</summary>
    protected static void Steer(int lanes)
    {
        for (int i = 0; i < Math.Abs(lanes); i++) Host.Touch(640f, lanes < 0 ? 440f : 840f);
    }

    protected static IEnumerable<Transform> Placed(string name)
    {
        foreach (Transform t in Host.Find("/Race/SpawnManager").transform)
            if (t.name == name + "(Clone)") yield return t;
    }
}
