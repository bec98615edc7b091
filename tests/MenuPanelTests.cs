// The main menu's other panels: options, credits, missions, leaderboard, achievements and
// sign-in, the night race button, the tutorial hints and the header.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MenuPanelTests : MenuTest
{
    const string Gui = "/MainMenu/MenuGUI";
    const string Options = Gui + "/Options_Panel/OptionsWidget";
    const string Missions = Gui + "/Mission_Panel/MissionWidget";

    /// <summary>
    /// Clears the http_proxy variable that the achievements test points at a local listener, so
    /// later tests in the process don't inherit it, then runs the base checks and cleanup.
    /// </summary>
    public override void Dispose()
    {
        System.Environment.SetEnvironmentVariable("http_proxy", null);
        base.Dispose();
    }

    /// <summary>
    /// Reads the _Alpha float of the menu camera's alpha quad, which the credits toggle between 1
    /// and 0.
    /// </summary>
    static float AlphaQuad() { return Object.FindObjectOfType<Menu3DCaneraParams>().alphaQuad.material.GetFloat("_Alpha"); }

    [Fact]
    public void OptionsSwitchSoundAndControlOpenCreditsAndGoBack()
    {
        StartGame();
        Assert.False(Shown(Gui + "/Credits_Panel/Credits"));
        // With the options open, the Missions button is not answered: neither the missions panel
        // nor the upgrade widget appears.
        Assert.True(Host.Tap(Header + "/Options"));
        Host.Wait(0.3f);
        Tap(Menu + "/Main Widget/MenuButtons/Missions", 2);
        Assert.True(Shown(Options));
        Assert.False(Shown(Missions));
        Assert.False(Shown(Plus + "/UpgradeWidget"));

        // Music mutes the music source; Tap switches the control to taps, swipe_control 0.
        Tap(Options + "/Music");
        Assert.True(SoundManager.Instance.musicSource.mute);
        Tap(Options + "/Tap");
        Assert.Equal(0, Profile.Data.playerSetup.swipe_control);
        // Credits toggles: opening raises the alpha quad to 1 and closing drops it to 0, and the
        // third tap leaves it open for Escape to close together with the options.
        Tap(Options + "/Credits");
        Assert.True(Shown(Gui + "/Credits_Panel/Credits"));
        Assert.Equal(1f, AlphaQuad());
        Tap(Options + "/Credits");
        Assert.False(Shown(Gui + "/Credits_Panel/Credits"));
        Assert.Equal(0f, AlphaQuad());
        Tap(Options + "/Credits");

        Host.Key(KeyCode.Escape);
        Host.Wait(3);
        Assert.False(Shown(Options));
        Assert.False(Shown(Gui + "/Credits_Panel/Credits"));
        Assert.True(Shown(Menu + "/Main Widget/MenuButtons"));

        // After a reboot the music is still muted, so the setting outlives the restart.
        Host.Reset();
        Host.Boot();
        Host.Wait(6);
        Assert.True(SoundManager.musicMuted);
    }

    [Fact]
    public void MissionsShowTheRowsAndLevelAndSkipForGold()
    {
        // With one mission completed the first row reads the next mission, and the level ring
        // shows one third: ring3 at a value of 1/3, checked to three decimals.
        StartGame(p => { p.currentGold = 12; p.completedMissionsCount = 1; });
        Tap(Menu + "/Main Widget/MenuButtons/Missions", 3);
        Assert.True(Shown(Missions));
        Assert.Equal("Drive 2000 m in total", Text(Missions + "/Mission1/MissionDetails/Label"));
        Assert.Equal(new Color(1f, 0.85882354f, 0.24313726f), Host.Find(Missions + "/Mission2/MissionDetails/Label").GetComponent<UILabel>().color);
        Assert.Equal("mission_icon_overtake", Host.Find(Missions + "/Mission2/IconHolder/Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("mission_ring3", Host.Find(Missions + "/LevelHeader/LevelContainer/ProgressBar/Background").GetComponent<UISprite>().spriteName);
        Assert.Equal(1f / 3f, Host.Find(Missions + "/LevelHeader/LevelContainer/ProgressBar").GetComponent<UIProgressBar>().value, 3);
        Assert.Equal("COMPLETE MISSIONS TO LEVEL UP", Text(Missions + "/Title/Label"));
        // The title switches to the gold skip hint after two and a half seconds.
        Host.Wait(2.5f);
        Assert.Equal("SKIP A MISSION WITH GOLD", Text(Missions + "/Title/Label"));

        // A skip costs §5: 12 gold drops to 7 and the completed count rises from 1 to 2, which
        // moves the next mission into the first row.
        Tap(Missions + "/Mission1/Skip");
        Assert.Equal("§5", Text(Gui + "/Mission_Panel/SkipPopup/Price"));
        Tap(Gui + "/Mission_Panel/SkipPopup/Buy");
        Assert.Equal(7, Profile.Data.currentGold);
        Assert.Equal(2, Profile.Data.completedMissionsCount);
        Assert.Equal("Make 5 near misses in one race", Text(Missions + "/Mission1/MissionDetails/Label"));

        // The third completed mission raises the level to 2; this skip takes the gold from 7 to 2,
        // and the next skip leaves it at 2.
        Tap(Missions + "/Mission2/Skip");
        Tap(Gui + "/Mission_Panel/SkipPopup/Buy");
        Assert.Equal(2, Profile.Data.playerLevel);
        Tap(Missions + "/Mission3/Skip");
        Tap(Gui + "/Mission_Panel/SkipPopup/Buy");
        Assert.Equal(2, Profile.Data.currentGold);

        // Back closes the missions panel and its popup, and the header shows the new level.
        Tap(Missions + "/Back", 3);
        Assert.False(Shown(Missions));
        Assert.False(Shown(Gui + "/Mission_Panel/SkipPopup"));
        Assert.Equal("2", Text(Header + "/LevelProgressBar/LevelNumber"));
        Assert.True(Shown(Menu + "/Main Widget/MenuButtons"));
    }

    [Fact]
    public void LeaderboardShowsArrivedScoresBestFirst()
    {
        StartGame();
        const string board = Gui + "/LeaderBoard_Panel/LeaderBoardContainer";
        // The first tier's friend scores arrive unsorted; best first they are bob 300, me 200, ann
        // 120, so the player's row is second, has its own background, and MyPosition reads 2.
        Scores.friendscores[0] = new List<Score> { new Score("a", "ann", 0, 120), new Score("b", "bob", 0, 300), new Score("c", "me", 0, 200) { its_my_score = true } };
        // globalscores[1] is the list the Tier2 button shows on the world board.
        Scores.globalscores[1] = new List<Score> { new Score("d", "dan", 0, 50) };
        // Raising the refreshed event fills the open table from the score lists.
        Social.globalScoresRefreshed();
        Host.Frame();

        string table = board + "/LeaderBoardTable";
        Assert.Equal("BOB", Text(table + "/LeaderBoard/Item/Name"));
        Assert.Equal("ME", Text(table + "/LeaderBoard/Item2/Name"));
        Assert.Equal("menu_content_leaderboard_playerline2", Host.Find(table + "/LeaderBoard/Item2/BackGround").GetComponent<UISprite>().spriteName);
        Assert.Equal("3", Text(table + "/LeaderBoard/Item3/Position"));
        Assert.Equal("menu_content_leaderboard_darkline", Host.Find(table + "/LeaderBoard/Item3/BackGround").GetComponent<UISprite>().spriteName);
        Assert.Equal("2", Text(table + "/MyData/MyPosition"));
        // A new row slides in from the right after its delay.
        Transform second = Host.Find(table + "/LeaderBoard/Item2").transform;
        Host.Wait(1);
        Assert.True(second.localPosition.x > 0);
        Host.Wait(0.5f);
        Assert.Equal(0f, second.localPosition.x);

        // World ranking at tier 2 holds only dan, so the second row is hidden, and both buttons
        // take their pushed sprites.
        Tap(board + "/LeaderBoardType/WorldRankingBTNContainer");
        Tap(board + "/Tiers/Tier2");
        Assert.Equal("menu_content_leaderboard_tier_button_pushed", Host.Find(board + "/Tiers/Tier2").GetComponent<UIButton>().normalSprite);
        Assert.Equal("menu_content_leaderboard_button_up_pushed", Host.Find(board + "/LeaderBoardType/WorldRankingBTNContainer/RedButton").GetComponent<UISprite>().spriteName);
        Assert.Equal("DAN", Text(table + "/LeaderBoard/Item/Name"));
        Assert.False(Shown(table + "/LeaderBoard/Item2"));

        // With the panel inactive a refresh does not rebuild the table: eve's 90 would outrank
        // dan's 50, yet dan stays first.
        Host.Find(Gui + "/LeaderBoard_Panel").SetActive(false);
        Scores.globalscores[1].Add(new Score("e", "eve", 0, 90));
        Social.globalScoresRefreshed();
        Assert.Equal("DAN", Text(table + "/LeaderBoard/Item/Name"));
    }

    /// <summary>Answers one proxied request on this machine with the given status.</summary>
    static int Proxy(int status)
    {
        // Port 0 lets the system pick a free port; the listener is started before the port is
        // returned, so the client's connect can wait in its backlog.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                // Only the request line is read; the rest of the request is never looked at.
                new StreamReader(stream).ReadLine();
                // The reason phrase is just X; the two-byte body matches Content-Length 2, and
                // Connection: close ends the exchange.
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " X\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                stream.Write(answer, 0, answer.Length);
            }
            // Stopping the listener after one client leaves nobody on this port for a second
            // request, so each check starts its own proxy.
            listener.Stop();
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    [Fact]
    public void AchievementsNeedAConnectionAndSignInNamesThePlayer()
    {
        StartGame();
        const string achievements = Menu + "/Main Widget/MenuButtons/Achievements";
        // The achievements button first checks the connection through the proxy: a 502 answer
        // shows the blocker, then within half a second a CONNECTION ERROR message, and the
        // achievements are not opened.
        System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Proxy(502));
        Assert.True(Host.Tap(achievements));
        Assert.True(Shown(Gui + "/Message_Panel/Blocker"));
        Host.Wait(0.5f);
        Assert.False(Shown(Gui + "/Message_Panel/Blocker"));
        Assert.Equal("CONNECTION ERROR", Text(Gui + "/Message_Panel/MessageWidget/Title"));
        Tap(Gui + "/Message_Panel/MessageWidget/OK");
        Assert.Equal(0, PlayGameServices.showAchievementsCalls);

        // A 200 answer opens the achievements directly, with no message.
        System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Proxy(200));
        Tap(achievements);
        Assert.False(Shown(Gui + "/Message_Panel/MessageWidget"));
        Assert.Equal(1, PlayGameServices.showAchievementsCalls);

        // The sign-in callback stores the alias, and the header shows it in capitals.
        GPGManager.authenticationSucceeded("Ann");
        Assert.Equal("Ann", Profile.Data.playerAlias);
        Assert.Equal("ANN", Text(Header + "/PlayerNameBG/PlayerName"));

        // Of the four values two are submitted as scores: 1234.9 cut to 1234, and 56.
        Social.Instance.UpdateSocialData(1234.9f, 10, 56, 0);
        Assert.Equal(new long[] { 1234, 56 }, PlayGameServices.submittedScores.ConvertAll(s => s.score).ToArray());
        // An achievement at 99 stays locked; only the one at 100 is unlocked.
        Social.Instance.ReportAchievement("a", 99);
        Social.Instance.ReportAchievement("b", 100);
        Assert.Equal(new[] { "b" }, PlayGameServices.unlockedAchievements.ToArray());
        Social.Instance.ShowLeaderboards();
        Assert.Equal(1, PlayGameServices.showLeaderboardsCalls);
        Assert.True(Social.Instance.IsLoggedIn());
        // LogIn asks for authentication again even while already logged in.
        int signIns = PlayGameServices.authenticateCalls;
        Social.Instance.LogIn();
        Assert.Equal(signIns + 1, PlayGameServices.authenticateCalls);
    }

    [Fact]
    public void TheCarHintLeadsToANewlyUnlockedClass()
    {
        // Level 2 with the level-up flag set shows the car swipe hint and marks a new car for the
        // tutorial.
        StartGame(p => { p.playerLevel = 2; p.tutorialData.levelUp = true; });
        Assert.True(Shown(Plus + "/CarSwipeHint/Arrow"));
        Assert.True(Profile.Data.tutorialData.newCar);
        // Class 2 comes after class 1, so the hint sweeps the Left way: its bar runs up.
        UIScrollBar sweep = Host.Find(Plus + "/CarSwipeHint/ScrollBar").GetComponent<UIScrollBar>();
        // Counts frames where the bar rose by less than 0.1, so a jump back to the start isn't
        // counted; more than 60 of 240 frames shows a steady upward sweep.
        int rises = 0;
        for (int i = 0; i < 240; i++)
        {
            float before = sweep.value;
            Host.Frame();
            if (sweep.value > before && sweep.value - before < 0.1f) rises++;
        }
        Assert.True(rises > 60);

        // Reaching the newly unlocked car hides the arrow and clears the new-car flag.
        Tap(CarView + "/Next");
        Assert.False(Shown(Plus + "/CarSwipeHint/Arrow"));
        Assert.False(Profile.Data.tutorialData.newCar);
    }

    [Fact]
    public void TheTuningHintLeadsToThePaintPage()
    {
        StartGame();
        // A fresh profile shows the tuning hint; swiping the pages left turns to page 1, hides it
        // and records car 11 as having done the tuning swipe.
        Assert.True(Shown(Plus + "/TuningSwipeHint/Arrow"));

        Assert.True(Host.Swipe(Pages, -120));
        Host.Wait(1);
        Assert.Equal(1, Paginator.GetActualPage());
        Assert.False(Shown(Plus + "/TuningSwipeHint/Arrow"));
        Assert.Contains(11, Profile.Data.tutorialData.successTuningSwipe);
    }

    [Fact]
    public void TheHeaderComesInStepByStepAndGoesOutWithTheOptionButton()
    {
        StartGame(p => p.completedMissionsCount = 1);
        // Rebooting with a saved profile plays the header's entrance: the left part is still
        // transparent at two seconds and fully shown at six, and the level bar reads one of three
        // missions.
        Host.Reset();
        Host.Boot();
        Host.Wait(2);
        Assert.Equal(0f, Host.Find(Header + "/Left").GetComponent<UISprite>().alpha);
        Host.Wait(4);
        Assert.Equal(1f, Host.Find(Header + "/Left").GetComponent<UISprite>().alpha);
        Assert.Equal(1f / 3f, Host.Find(Header + "/LevelProgressBar").GetComponent<UIProgressBar>().value, 2);

        // Opening the options moves the options button to the OptionsOut marker's position, and
        // Back returns it to OptionsIn.
        Transform options = Host.Find(Header + "/Options").transform;
        Tap(Header + "/Options", 2);
        Assert.Equal(Host.Find(Header + "/OptionsOut").transform.localPosition, options.localPosition);
        Tap(Options + "/Back", 3);
        Assert.Equal(Host.Find(Header + "/OptionsIn").transform.localPosition, options.localPosition);
    }

    const string NightRace = Menu + "/Main Widget/MenuButtons/NightRace";
    const string BuyPanel = Gui + "/Buy_Panel/BuyWidget";

    [Fact]
    public void TheDayRaceButtonCountsTheRaceAndLoadsTheGameThroughLoading()
    {
        StartGame();
        // The race button counts one race in races_before_buy_newcar; the loop allows up to 120
        // frames, two seconds at the host's fixed 1/60 step, for the Loading scene, which gives
        // way to Game within half a second as a day race.
        Assert.True(Host.Tap(Menu + "/Main Widget/MenuButtons/Race"));
        Assert.Equal(1, Profile.Data.playerStat.races_before_buy_newcar);
        for (int i = 0; i < 120 && Application.loadedLevelName == "Main Menu"; i++) Host.Frame();
        Assert.Equal("Loading", Application.loadedLevelName);
        Host.Wait(0.5f);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.False(GameMode.Instance.nightRaceConfig.nightRace);
    }

    [Fact]
    public void TheNightRaceButtonSellsTheEntryOnlyWhenOpenAndAffordable()
    {
        // With 300 coins against the 500 entry, the panel opens with Buy's collider disabled and
        // asks for the 200 missing; the icon pulses while the race is open, and the countdown
        // reads hours, minutes and seconds.
        StartGame(p => p.total.coins = 300);
        Assert.True(Host.Find(NightRace + "/Icon").GetComponent<TweenScale>().enabled);
        string countdown = Text(NightRace + "/Countdown");
        Tap(NightRace);
        Assert.True(Shown(BuyPanel));
        Assert.False(Host.Find(BuyPanel + "/Buy").GetComponent<BoxCollider>().enabled);
        Assert.Equal("You need 200 more coins to enter the night race.", Text(BuyPanel + "/Description"));
        Assert.Matches(@"^\d+:\d\d:\d\d$", countdown);
        Tap(BuyPanel + "/Cancel");

        // With 800 coins the buy goes through: 800 - 500 leaves 300, today's attempt is counted,
        // and the level name is already Game Night right after the tap.
        Profile.Data.total.coins = 800;
        Tap(NightRace);
        Assert.Equal("500", Text(BuyPanel + "/Price"));
        Tap(BuyPanel + "/Buy");
        Assert.Equal(300, Profile.Data.total.coins);
        Assert.Equal(1, Profile.Data.nightRace.attemptsToday);
        Assert.Equal("Game Night", Application.loadedLevelName);
        Assert.True(GameMode.Instance.nightRaceConfig.nightRace);
    }

    [Fact]
    public void NoNightRaceIsSoldAfterTodaysAttempt()
    {
        // A day set to today's date with one attempt used closes the race: the icon stops pulsing,
        // and the panel disables Buy and says the race is not open.
        StartGame(p => { p.total.coins = 800; p.nightRace.attemptsToday = 1; p.nightRace.day = System.DateTime.Now.ToString("yyyy-MM-dd"); });
        Assert.False(Host.Find(NightRace + "/Icon").GetComponent<TweenScale>().enabled);
        Tap(NightRace);
        Assert.False(Host.Find(BuyPanel + "/Buy").GetComponent<BoxCollider>().enabled);
        Assert.StartsWith("The night race is not open now", Text(BuyPanel + "/Description"));
    }
}
