// Driving a day race: steering, the car's tuning, hits and repairs, fuel and pit stops, overtakes
// and the HUD's distance.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : RaceTest
{
    static GameMode Race { get { return GameMode.Instance; } }
    static int LaneOf(CarPhysics car) { return car.GetComponent<PopulationGroup>().lane.index; }
    static float Ahead(CarPhysics car) { return car.trans.position.z - Race.CarPos.z; }

    static void WaitFor(Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++) Host.Frame();
        Assert.True(done());
    }

    [Fact]
    public void SwipesAndTapsMoveTheCarALaneAtItsRunningGearsRate()
    {
        // Two running gear levels over the stock 20: 30 a second.
        StartRace(p => OwnedCar(11).RunningLevel = 10f / 35f);
        CarPhysics car = Race.car;
        Assert.Equal(2, car.lane);
        Host.Touch(640f, 440f);
        Assert.Equal(1, car.lane);
        Host.Wait(0.1f);
        Assert.InRange(car.trans.position.x, -3.5f, -3f);
        Host.Wait(0.2f);
        Assert.Equal(-4f, car.trans.position.x);
        Host.Touch(640f, 660f);
        Assert.Equal(1, car.lane);
        Steer(-2);
        Assert.Equal(0, car.lane);
        Assert.Equal(2, Race.raceStats.laneSwitches);

        Profile.Data.playerSetup.swipe_control = 0;
        Host.Touch(1000f, 1000f);
        Assert.Equal(1, car.lane);
        Host.Touch(640f, 1000f);
        Host.Touch(200f, 200f);
        Assert.Equal(0, car.lane);

        Tap(Gui + "/Moving_Elements_Panel/PauseButton");
        Host.Touch(1000f, 1000f);
        Assert.Equal(0, car.lane);
    }

    [Fact]
    public void TheCarTakesItsTopSpeedFromItsEngineAndItsPistonsFromItsBody()
    {
        StartRace(p => { OwnedCar(11).engineLevel = 0.25f; OwnedCar(11).bodyLevel = 1f; });
        Steer(-2);
        Host.Wait(6);
        Assert.Equal(70f, Race.car.speed);
        Assert.Equal(70f, Race.pistons);
    }

    [Fact]
    public void AHitKnocksTheCarOffTheRoadAndCostsPistonsThatARepairGivesBack()
    {
        StartRace(p => OwnedCar(11).bodyLevel = 1f);
        CarSound sound = Race.car.GetComponent<CarSound>();
        AudioSource crash = Race.car.GetComponents<AudioSource>()[1];
        List<CarPhysics> enemies = SpawnManager.Instance.enemies;
        CarPhysics target = null;
        // A car 8 ahead in the lane to the right, with the own lane free: steering into it hits it between lanes.
        WaitFor(() => (target = enemies.FirstOrDefault(e => LaneOf(e) == 3 && Ahead(e) > 7.5f && Ahead(e) < 8.5f)) != null
            && !enemies.Any(e => LaneOf(e) == 2 && Ahead(e) > -6f && Ahead(e) < 30f), 60);
        Steer(1);
        WaitFor(() => Race.raceStats.hits == 1, 1);
        Assert.DoesNotContain(target, enemies);
        Assert.Contains(crash.clip, sound.crashAndSlip);
        Assert.Equal(60f, Race.pistons);
        Assert.Single(Placed("Repair"));

        WaitFor(() => Race.raceStats.hits == 2, 60);
        Assert.Contains(crash.clip, sound.crashAndFly);
        Assert.InRange(Race.car.speed, 25f, 25.2f);
        Assert.Equal(50f, Race.pistons);

        Transform repair = Placed("Repair").First();
        Steer(repair.GetComponent<PopulationGroup>().lane.index - Race.car.lane);
        float pistons = Race.pistons;
        WaitFor(() => Race.raceStats.repairs == 1, 30);
        Assert.Equal(pistons + 10f - 10f * (Race.raceStats.hits - 2), Race.pistons);
        Host.Frame();
        Assert.True(repair == null);
    }

    [Fact]
    public void TheTankEmptiesWithTheDistanceAndPitStopsInLaneZeroFillIt()
    {
        StartRace();
        Steer(-2);
        const string widget = Gui + "/Ingame_Panel/IngameWidget";
        // Pit stops at 400, 3100 and 6100; a full tank lasts 4000, so it is below a quarter near 9100.
        WaitFor(() => Shown(widget + "/FuelSign"), 220);
        Assert.Equal(3, Race.raceStats.pitUsages);
        Assert.InRange(Race.raceStats.distance, 9090f, 9100f);
        Assert.Equal(Race.tank, Host.Find(widget + "/ProgressBar").GetComponent<UIProgressBar>().value, 3);
        // The arrows point left, towards lane 0.
        Host.Wait(0.2f);
        Assert.InRange(Host.Find(widget + "/FuelSign/Arrow1").transform.localPosition.x, -100f, 99f);

        WaitFor(() => Race.raceStats.pitUsages == 4, 20);
        Assert.True(Race.tank > 0.99f);
        Assert.False(Shown(widget + "/FuelSign"));

        // The next pit stop is 4200 on: the tank runs dry before it, the car stops and the race ends.
        WaitFor(() => Race.car.speed < 50f, 90);
        Assert.Equal(0f, Race.tank);
        WaitFor(() => Race.isEndGame(), 10);
        Assert.Equal(0f, Race.car.speed);
        Host.Wait(1);
        Assert.Equal("OUT OF FUEL", Text(Gui + "/Finish_Panel/FinishReason Widget/Reason"));
    }

    [Fact]
    public void EachCarPassedIsAnOvertakeAndANearMissFromTheNextLane()
    {
        StartRace();
        Steer(-2);
        var seen = new Dictionary<CarPhysics, int>();
        for (int frame = 0; frame < 30 * 60; frame++)
        {
            Host.Frame();
            foreach (CarPhysics car in SpawnManager.Instance.enemies) seen[car] = LaneOf(car);
        }
        // No hits in lane 0, so every car that has gone was passed.
        var passed = seen.Where(c => c.Key == null || Ahead(c.Key) < 0f).ToList();
        // The race counts them on the next frame, from these positions.
        Host.Frame();
        Assert.Equal(passed.Count, Race.raceStats.overtakes);
        Assert.Equal(passed.Count(c => c.Value == 1), Race.raceStats.nearMisses);
        Assert.True(Race.raceStats.nearMisses > 0);
        Assert.Equal(Race.raceStats.yards.ToString(), Text(Gui + "/Ingame_Panel/IngameWidget/Distance"));
        Assert.True(Race.raceStats.yards > 1000);
    }
}
