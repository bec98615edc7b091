// The results, the level-up ring, the night race and debug panel, the HUD's indicators, and
// going back and forth between the menu and the race.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Ends races by forcing GameOver or the debug button and checks the results panel, its buttons,
/// the level ring, sharing, the night race panel, HUD widgets and a full menu to race round trip.
/// </summary>
public class ResultsTests : RaceTest
{
    const string Finish = Gui + "/Finish_Panel";
    const string Results = Finish + "/FinishWidget/Results";

    /// <summary>
    /// http_proxy is set by the Challenge check, so it is cleared after each test before the base
    /// cleanup runs.
    /// </summary>
    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("http_proxy", null);
        base.Dispose();
    }

    /// <summary>
    /// Forces the Finished game over and waits one second for the results to come in.
    /// </summary>
    static void EndRace()
    {
        GameMode.Instance.GameOver(GameMode.eGameOverReason.Finished);
        Host.Wait(1);
    }

    [Fact]
    public void TheResultsComeInWithTheReasonAndTheirButtonsWork()
    {
        StartRace();
        Host.Wait(2);
        GameMode.Instance.GameOver(GameMode.eGameOverReason.Finished);
        // The distance is read right after GameOver, floored to whole yards, as the results label
        // shows it.
        string distance = Mathf.FloorToInt(GameMode.Instance.raceStats.distance * GameMode.YARD).ToString();
        Host.Wait(1);
        Assert.True(Shown(Results));
        Assert.Equal(distance, Text(Results + "/Distance"));
        Assert.Equal("FINISHED", Text(Finish + "/FinishReason Widget/Reason"));
        Assert.True(Shown(Results + "/NormalRace"));
        Assert.False(Shown(Results + "/NightRace"));
        // Host.Show gives the text under Results; a day race must not offer the next night race.
        Assert.DoesNotContain("NEXT NIGHT RACE", Host.Show(Results));
        Assert.Equal("WATCH FOR $", Text(Results + "/Advert/Label"));
        Assert.Equal("MORE GAMES", Text(Results + "/MoreGames/Label"));
        Assert.Equal("SHARE", Text(Results + "/Share/Label"));

        Tap(Results + "/MoreGames");
        // MoreGames opens exactly one URL.
        Assert.Equal(new[] { "https://play.google.com/store/apps" }, Host.OpenedUrls.ToArray());
        // With http_proxy set this way the challenge request cannot connect, and the error message
        // is expected; OK closes it.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        Tap(Results + "/Challenge");
        Assert.Equal("CONNECTION ERROR", Text(Gui + "/Message_Panel/MessageWidget/Title"));
        Tap(Gui + "/Message_Panel/MessageWidget/OK");

        // Closes the mission panel by Escape, then by its back button, then by Escape again, each
        // after reopening it.
        foreach (bool escape in new[] { true, false, true })
        {
            Tap(Results + "/Missions", 2);
            Assert.True(Shown(Gui + "/Mission_Panel/MissionWidget"));
            // While the mission panel is open the results sit at the ResultsOut anchor, and return
            // to ResultsIn when it closes.
            Assert.Equal(Host.Find(Finish + "/FinishWidget/ResultsOut").transform.position, Host.Find(Results).transform.position);
            if (escape) Host.Key(KeyCode.Escape); else Assert.True(Host.Tap(Gui + "/Mission_Panel/InGameBack"));
            Host.Wait(2);
            Assert.False(Shown(Gui + "/Mission_Panel"));
            Assert.Equal(Host.Find(Finish + "/FinishWidget/ResultsIn").transform.position, Host.Find(Results).transform.position);
            Assert.True(Shown(Finish + "/FinishReason Widget"));
        }

        // One second is enough here for the Main Menu scene to be loaded.
        Tap(Results + "/Menu", 1);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheLevelRingFillsAndMovesToTheNextLevel()
    {
        StartRace(p => p.total.coins = 12345);
        EndRace();
        MissionDoneContainerLevelUpAnimation ring = MissionDoneContainerLevelUpAnimation.Instance;
        const string bar = Results + "/LevelRing/ProgressBar";
        // Setting the shown level to 1 before Init draws level 1's ring, the mission_ring3
        // background.
        ring.actualGuiLevelNumber = 1;
        ring.Init();
        Assert.Equal("mission_ring3", Host.Find(bar + "/Background").GetComponent<UISprite>().spriteName);

        ring.LevelUp(1f, 1);
        Host.Wait(0.5f);
        float half = Host.Find(bar).GetComponent<UIProgressBar>().value;
        Host.Wait(1);
        // Half a second in the bar is between 0.1 and 0.3, so it fills over time, then settles at
        // 1/3.
        Assert.InRange(half, 0.1f, 0.3f);
        Assert.Equal(1f / 3f, Host.Find(bar).GetComponent<UIProgressBar>().value, 2);
        // Moving to level 2 changes the foreground to mission_ring4.
        ring.LevelUp(0.5f, 2);
        Host.Wait(1);
        Assert.Equal("2", Text(bar + "/LevelNumber"));
        Assert.Equal("mission_ring4", Host.Find(bar + "/Foreground").GetComponent<UISprite>().spriteName);
        FlurryAndroid.LoggedEvent levelUp = FlurryAndroid.events.Last();
        Assert.Equal("LEVEL_UP", levelUp.name);
        // The level up event reports 12345 coins as 12000.
        Assert.Equal("12000", levelUp.parameters["COIN"]);
        // After a reset and a fresh start the profile must still have the level up tutorial flag
        // set, so it was saved.
        Host.Reset();
        StartGame();
        Assert.True(Profile.Data.tutorialData.levelUp);
    }

    [Fact]
    public void CheckLevelDrawsTheSavedLevelAndConfettiAndShareRespond()
    {
        StartRace(p => { p.playerLevel = 4; p.completedMissionsCount = 2; });
        EndRace();
        MissionDoneContainerLevelUpAnimation ring = MissionDoneContainerLevelUpAnimation.Instance;
        // CheckLevel draws the saved player level, 4 here.
        ring.CheckLevel();
        Assert.Equal("4", Text(Results + "/LevelRing/ProgressBar/LevelNumber"));

        RecordAnimation record = Host.Find(Finish + "/FinishWidget").GetComponent<RecordAnimation>();
        record.PlayConfettiFx();
        Assert.True(record.recordAnimation.isPlaying);
        record.StopConfettiFx();
        Assert.False(record.recordAnimation.isPlaying);

        // A successful share hides the share button.
        TwitterShareButtonDisable.Instance.SuccessShare();
        Assert.False(Shown(Results + "/Share"));
    }

    [Fact]
    public void TheShareButtonSharesAScreenshotAndGoes()
    {
        StartRace();
        EndRace();
        Tap(Results + "/Share");
        // Assert.Single fails unless exactly one image was shared, and that image file must exist.
        Assert.True(System.IO.File.Exists(Assert.Single(EtceteraAndroid.sharedImages)));
        Assert.False(Shown(Results + "/Share"));
    }

    [Fact]
    public void ANightRaceShowsItsSliderAndDebugBuildsCanFinishIt()
    {
        // The debug build variable makes the debug panel's CompleteNightRace button work; the day
        // race check below sets it too.
        Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
        StartNightRace(3);
        Host.Wait(1);
        Assert.False(Shown(Gui + "/Ingame_Panel/IngameWidget/Distance"));
        // A night race hides the distance and puts the slider at its NightRaceSliderIn position.
        Assert.Equal(Host.Find(Gui + "/Ingame_Panel/IngameWidget/NightRaceSliderIn").transform.position, Host.Find(Gui + "/Ingame_Panel/IngameWidget/NightRaceSlider").transform.position);
        Assert.NotNull(Host.Find(Gui + "/Finish_Panel"));

        Tap(Gui + "/Debug_Panel/CompleteNightRace");
        Assert.True(GameMode.Instance.isEndGame());
        Assert.True(Shown(Results + "/NightRace"));
        Assert.Equal("WATCH FOR REPUTATION", Text(Results + "/Advert/Label"));
        Assert.Equal(1f, Host.Find(Results + "/NightRace").GetComponent<UISprite>().alpha);
        // With one attempt used today, one frame dims the night race sprite and its next race
        // label to 0.3 while the countdown stays at full alpha.
        Profile.Data.nightRace.attemptsToday = 1;
        Host.Frame();
        Assert.Equal(0.3f, Host.Find(Results + "/NightRace").GetComponent<UISprite>().alpha, 3);
        Assert.Equal(0.3f, Host.Find(Results + "/NightRace/NextRace").GetComponent<UILabel>().alpha, 3);
        Assert.Equal(1f, Host.Find(Results + "/Countdown").GetComponent<UILabel>().alpha);
    }

    [Fact]
    public void TheDebugButtonDoesNothingInADayRace()
    {
        Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
        StartRace();
        Tap(Gui + "/Debug_Panel/CompleteNightRace");
        // The same button leaves a day race running.
        Assert.False(GameMode.Instance.isEndGame());
    }

    [Fact]
    public void TheHudsIndicatorsShowHideAndAnimate()
    {
        StartRace();
        ProgressBarWithArrows bar = ProgressBarWithArrows.Instance;
        bar.Hide();
        Assert.False(Shown(Gui + "/Ingame_Panel/IngameWidget/ProgressBar"));
        bar.Show();
        Host.Wait(0.3f);
        // After 0.3 seconds of showing, Arrow1 has moved to the right of -100.
        Assert.True(Host.Find(Gui + "/Ingame_Panel/IngameWidget/ProgressBar/Arrow1").transform.localPosition.x > -100f);

        // The in-game size is read as 1280 by 720.
        Assert.Equal(1280f, InGameComponents.Instance.ingameWith);
        Assert.Equal(720f, InGameComponents.Instance.ingameHeight);

        PauseBTNAnim pause = Host.Find(Gui + "/Moving_Elements_Panel/PauseButton").GetComponent<PauseBTNAnim>();
        int finished = 0;
        // Counts calls of onFinishedAnimation over both moves.
        EventDelegate.Add(pause.onFinishedAnimation, () => finished++);
        pause.GoOut();
        Host.Wait(1);
        Assert.Equal(pause.OutSide.transform.localPosition, pause.transform.localPosition);
        pause.ComeIn();
        Host.Wait(1);
        Assert.Equal(pause.InSide.transform.localPosition, pause.transform.localPosition);
        Assert.Equal(0.5f, pause.GetComponent<UIWidget>().alpha, 3);
        // Going out and coming in calls onFinishedAnimation only once, and coming in leaves the
        // button at half alpha.
        Assert.Equal(1, finished);
    }

    [Fact]
    public void TheTuningWidgetsTakeTheirParentsWidth()
    {
        StartGame();
        const string container = Tuning;
        AutoCarTuningWidgetSizer sizer = Host.Find(container + "/Engine").GetComponent<AutoCarTuningWidgetSizer>();
        sizer.parentWidget.width = 640;
        sizer.widget.leftAnchor.absolute = 7;
        // Disabling and enabling again lets the sizer act on the new parent width and anchor.
        sizer.gameObject.SetActive(false);
        sizer.gameObject.SetActive(true);
        Host.Wait(0.2f);
        Assert.Equal(640, sizer.widget.width);
        Assert.Equal(0, sizer.widget.leftAnchor.absolute);
        // After sizing, the widget takes the parent's 640, its left anchor is reset to 0 and
        // RunUpdateDimnsion is back to false.
        Assert.False(sizer.RunUpdateDimnsion);
    }

    [Fact]
    public void MenuRaceResultsMenuAndRaceAgainLeaveNothingBehind()
    {
        StartRace();
        EndRace();
        Tap(Results + "/Menu", 6);
        Tap(Menu + "/Main Widget/MenuButtons/Race", 2);
        Assert.Equal("Game", Application.loadedLevelName);
        Host.Wait(1);
        Assert.Equal(GameMode.eState.ingame, GameMode.Instance.state);
        Tap(Gui + "/Moving_Elements_Panel/PauseButton", 2);
        Tap(Gui + "/Pause_Panel/PauseWidget/QuitButton", 6);

        // After a menu, race, results, menu, race and quit round trip, none of these root objects
        // from the race or loading may remain.
        foreach (string leftOver in new[] { "/Race", "/LoadingScreen", "/Level Loader 1", "/Level Loader 3" })
            Assert.Null(Host.Find(leftOver));
        // The menu's car events keep exactly one MainMenuPlusController handler and two
        // TutorialSwipeAnimationController handlers, so reloading the menu does not add more.
        Assert.Single(MainMenuGUI.selectedCarEvent.GetInvocationList(), d => d.Target is MainMenuPlusController);
        Assert.Equal(2, TutorialSwipeAnimationController.CarSelectedEvent.GetInvocationList().Count(d => d.Target is TutorialSwipeAnimationController));
    }
}
