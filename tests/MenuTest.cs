// Starts the game from scene 0 into the main menu, as a player does, and reads what it shows.
using System;
using UnityEngine;
using Xunit;

public abstract class MenuTest : GameTest
{
    protected const string Menu = "/MainMenu/MenuGUI/Main_Menu_Panel";
    protected const string Header = Menu + "/Main Widget/HeaderContainer";
    protected const string CarView = Menu + "/Main Widget/CarContainer/CarViewContainer";
    protected const string Pages = Menu + "/Main Widget/CarContainer/ScrollViewContainer/Scroll View";
    protected const string Tuning = Pages + "/CarTuningContainer";
    protected const string Popup = Menu + "/BuyPopUp";
    protected const string Plus = "/MainMenu/MenuGUI/Main_Menu_Plus_Panel";

    /// <summary>Starts the game; with a change, saves the changed profile and starts again.</summary>
    protected static void StartGame(Action<ProfileData> change = null)
    {
        Host.Boot();
        Host.Wait(6);
        if (change == null) return;
        change(Profile.Data);
        Profile.Save();
        Host.Reset();
        Host.Boot();
        Host.Wait(6);
    }

    protected static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }
    protected static bool Shown(string path) { GameObject go = Host.Find(path); return go != null && go.activeInHierarchy; }

    protected static void Tap(string path, float wait = 1f)
    {
        Assert.True(Host.Tap(path), "nothing to tap at " + path);
        Host.Wait(wait);
    }

    protected static PlayerCarTuning OwnedCar(int id) { return Profile.Data.playerCars.cars[Profile.Data.playerCars.GetIndex(id)]; }
}
