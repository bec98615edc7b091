// The end of a race: what ends a day and a night race, the missions it counts, the level-up ring,
// the record, and what it pays.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Ends day and night races by letting them run, with StartRace and StartNightRace from RaceTest,
/// then checks the finish panel, the saved profile, the submitted score and the mission ring.
/// </summary>
public class RaceEndTests : RaceTest
{
    const string Results = Gui + "/Finish_Panel/FinishWidget/Results";
    /// <summary>
    /// A getter, so each read takes the GameMode of the scene loaded now rather than one kept from
    /// an earlier load.
    /// </summary>
    static GameMode Race { get { return GameMode.Instance; } }

    static void WaitForTheEnd(float seconds)
    {
        // Steps at most seconds * 60 frames and stops on the first frame that reports the end; 120
        // seconds gives up to 7200 frames, and the assert fails if the race is still running after
        // them.
        for (int frame = 0; frame < seconds * 60 && !Race.isEndGame(); frame++) Host.Frame();
        Assert.True(Race.isEndGame());
    }

    static ParticleSystem Confetti() { return Host.Find(Gui + "/Finish_Panel/FinishWidget").GetComponent<RecordAnimation>().recordAnimation; }

    [Fact]
    public void ADayRaceThatLosesItsPistonsEndsPaysItsDistanceAndSetsTheRecord()
    {
        StartRace();
        WaitForTheEnd(120);
        Host.Wait(1);
        Assert.True(Race.pistons <= 0f);
        Assert.Equal("OUT OF PISTONS", Text(Gui + "/Finish_Panel/FinishReason Widget/Reason"));
        float distance = Race.raceStats.distance;
        // Integer division drops the remainder: 1234 yards pay 5000 + 123 = 5123 coins.
        int coins = 5000 + Race.raceStats.yards / 10;
        Assert.Equal(coins, Profile.Data.total.coins);
        Assert.Equal(distance, Profile.Data.total.bestDistance);
        ParticleSystem confetti = Confetti();
        Assert.True(confetti.isPlaying);
        // Single fails unless exactly one totalDistance score was submitted; the cast truncates,
        // so 512.9 yards submit 512.
        Assert.Equal((long)(distance * GameMode.YARD), PlayGameServices.submittedScores.Single(s => s.leaderboardId == LeaderboardIDs.totalDistance).score);
        // Drive 2000 m in total.
        Assert.InRange(distance, 1f, 1999f);
        Assert.Equal(distance, Profile.Data.missions.progress[0]);

        // Seven seconds covers loading the menu scene, and leaving the race must stop the
        // confetti.
        Tap(Results + "/Menu", 7);
        Assert.False(confetti.isPlaying);
        Assert.Equal(coins.ToString(), Text(Header + "/MoneyLabel"));
    }

    [Fact]
    public void ANightRaceEndsOnceItsCarsArePassedAndCountsForTheMissions()
    {
        // Missions: 2000 m in total, 10 overtakes in one race, 30 lane switches; one more for level 2.
        StartNightRace(5, p => { p.missions.progress = new[] { 1990f, 0f, 27f }; p.completedMissionsCount = 2; p.total.bestDistance = 1e6f; });
        Steer(-2);
        UISlider slider = Host.Find(Gui + "/Ingame_Panel/IngameWidget/NightRaceSlider").GetComponent<UISlider>();
        // Runs up to 3600 frames until 20 cars are passed; 20 of the 40 that end this race put the
        // slider at 0.5.
        for (int frame = 0; frame < 60 * 60 && Race.raceStats.overtakes < 20; frame++) Host.Frame();
        Assert.Equal(0.5f, slider.value);
        WaitForTheEnd(120);
        Assert.Equal(40, Race.raceStats.overtakes);
        Assert.Equal(1f, Race.tank);
        Assert.Equal("FINISHED", Text(Gui + "/Finish_Panel/FinishReason Widget/Reason"));
        // Two missions finish here: 1990 plus the race's distance passes 2000, and 40 overtakes
        // pass 10, while 27 plus the two lane switches of Steer(-2) gives only 29 of 30.
        const string ring = Results + "/LevelRing/ProgressBar";
        Assert.Equal("1", Text(ring + "/LevelNumber"));
        // Two of the three missions for level 1 were done before the race, hence 2/3.
        Assert.Equal(2f / 3f, Host.Find(ring).GetComponent<UIProgressBar>().value, 2);
        Assert.False(Confetti().isPlaying);
        Host.Wait(5);
        Assert.Equal("2", Text(ring + "/LevelNumber"));
        // After the wait the first finished mission has completed level 1, and the other one shows
        // as 0.25 of level 2's ring.
        Assert.Equal(0.25f, Host.Find(ring).GetComponent<UIProgressBar>().value, 2);

        Tap(Results + "/Menu", 6);
        Assert.Equal("§10", Text(Header + "/GoldLabel"));
        Assert.Equal(2, Profile.Data.playerLevel);
        // The two finished slots get new missions 3 and 4 starting from 0, while slot 2 keeps its
        // lane switch mission at 29.
        Assert.Equal(new[] { 3, 4, 2 }, Profile.Data.missions.current);
        Assert.Equal(new[] { 0f, 0f, 29f }, Profile.Data.missions.progress);
    }
}
