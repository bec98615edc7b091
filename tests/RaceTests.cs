// The race: its start, traffic, traffic cars' looks and the engine sound, pause and quit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives races through the menu and the Host helpers and checks the start, traffic placement,
/// traffic car looks, engine sound, pause and quit.
/// </summary>
public class RaceTests : RaceTest
{
    [Fact]
    public void ARaceStartsAfterTheControlIsChosen()
    {
        // StartGame is called directly because StartRace presets swipe_control, and without it the
        // control chooser must appear.
        StartGame();
        Tap(Menu + "/Main Widget/MenuButtons/Race", 2);

        Assert.Same(Host.Find("/Race/CarClasses").GetComponent<CarClasses>(), CarClasses.Instance);
        Assert.Same(Host.Find("/Race/PlayerCar/RaceCamera").GetComponent<Camera>(), GUIRoot.Instance.GameCamera);
        Assert.True(Host.Find(Gui).GetComponent<Gestures>().enabled);
        Assert.False(Shown(Gui + "/Pause_Panel"));
        Assert.False(Shown(Gui + "/Finish_Panel/FinishWidget"));
        Assert.False(Shown(Gui + "/Finish_Panel/FinishReason Widget"));
        Assert.True(Shown(Gui + "/Swiper_Or_Tap_Panel/ControlWidget"));
        // Until a control is picked the race stands still with time scale 0 and the paused state.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameMode.eState.pause, GameMode.Instance.state);

        Tap(Gui + "/Swiper_Or_Tap_Panel/ControlWidget/Tap");
        // Choosing Tap saves swipe_control 0 to the profile and starts the race at once.
        Assert.Equal(0, Profile.Data.playerSetup.swipe_control);
        Assert.Equal(GameMode.eState.ingame, GameMode.Instance.state);
        Assert.True(Shown(Gui + "/Ingame_Panel/IngameWidget"));
        Assert.True(Shown(Gui + "/Moving_Elements_Panel/PauseButton"));
        float distance = GameMode.Instance.raceStats.distance;
        Host.Wait(1);
        Assert.True(GameMode.Instance.raceStats.distance > distance);
        // The race clock includes the one second that Tap already waited, so it is past 1 after
        // the second wait.
        Assert.True(GameMode.Instance.raceStats.time > 1f);
    }

    [Fact]
    public void ASavedControlRunsTheRaceAtOnce()
    {
        // StartRace saved swipe_control 1, so no chooser is shown.
        StartRace();
        Assert.False(Shown(Gui + "/Swiper_Or_Tap_Panel/ControlWidget"));
        Assert.Equal(GameMode.eState.ingame, GameMode.Instance.state);
        // No traffic car starts on top of the player's car.
        Assert.DoesNotContain(SpawnManager.Instance.enemies, e => e.trans.position.z < GameMode.Instance.CarPos.z + 100f);
    }

    [Fact]
    public void ADayRacesHudKeepsTheNightRaceSliderAboveTheScreen()
    {
        StartRace();
        Host.Wait(1);
        UIWidget slider = Host.Find(Gui + "/Ingame_Panel/IngameWidget/NightRaceSlider").GetComponent<UIWidget>();
        // localPosition.y minus half the height is the lower edge when the widget is centred on
        // its position, and 360 is half of the 720 GUI height checked in ResultsTests.
        Assert.True(slider.transform.localPosition.y - slider.height / 2f >= 360f);
    }

    [Fact]
    public void AtTierFiveTheTrafficStaysAheadWhileTheCarSpeedsUp()
    {
        // Four upgrades from the first tier give tier index 4, the fifth tier.
        StartRace(p => { for (int i = 0; i < 4; i++) Profile.Instance.UpgradeSelectedCarToNextTier(); });
        Assert.Equal(4, TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning));
        // The car speeds up by 10 a second, so it is still below its 50.
        while (GameMode.Instance.raceStats.time < 3f) Host.Frame();
        Assert.Equal(0, GameMode.Instance.raceStats.hits);
        // Three seconds pass with no hits and no overtakes, so no traffic car is reached.
        Assert.Equal(0, GameMode.Instance.raceStats.overtakes);
    }

    [Fact]
    public void TrafficFillsTheLanesMilestonesAndFriendsAndLeavesTheRoadBehind()
    {
        // One engine level (top speed 60) in the lane without traffic.
        StartRace(p => OwnedCar(11).engineLevel = 0.125f);
        Steer(-2);
        SpawnManager spawn = SpawnManager.Instance;
        // A friend score, announced through friendScoresRefreshed, gives the spawner a
        // FriendMarker to place.
        Scores.friendscores[0] = new List<Score> { new Score("f", "fay", 0, 600 * GameMode.YARD) };
        Social.friendScoresRefreshed();
        // Traffic speed is set per lane: 35 in lane 1 and 20 in lane 4.
        Assert.Equal(35f, spawn.getTrafficSpeed(1));
        Assert.Equal(20f, spawn.getTrafficSpeed(4));

        var cars = new HashSet<CarPhysics>();
        var framesBehind = new Dictionary<CarPhysics, int>();
        var milestones = new HashSet<Transform>(Placed("Milestone"));
        var markers = new Dictionary<Transform, string>();
        var milestoneDistances = new List<float>();
        // 6600 frames make 110 seconds at 60 frames a second.
        for (int frame = 0; frame < 110 * 60; frame++)
        {
            Host.Frame();
            float carZ = GameMode.Instance.CarPos.z;
            // The player's z stays below 1002 for the whole run even though the distance passes
            // 6000, so the road and traffic are moved rather than the car going on forward.
            Assert.True(carZ < 1002f);
            foreach (CarPhysics car in spawn.enemies)
            {
                cars.Add(car);
                // Removal takes one car a lane a frame, so a car may stay behind for a moment.
                framesBehind[car] = car.trans.position.z < carZ - 200f ? framesBehind.GetValueOrDefault(car) + 1 : 0;
                // Thirty frames are allowed behind the 200 unit limit before a car must be gone.
                Assert.True(framesBehind[car] < 30);
                Assert.InRange(car.GetComponent<PopulationGroup>().lane.index, 1, 4);
            }
            foreach (Transform m in Placed("Milestone"))
                if (milestones.Add(m)) milestoneDistances.Add(GameMode.Instance.raceStats.distance + 250f);
            // Keyed by transform, so a marker seen on many frames counts once.
            foreach (Transform m in Placed("FriendMarker")) markers[m] = m.GetComponent<PopulationGroup>().nameLabel.text;
        }
        Assert.True(cars.Count > 50);
        Assert.Contains(cars, c => c.blackCar);
        // 110 seconds place exactly two milestones, near distances 3100 and 6100.
        Assert.Equal(2, milestoneDistances.Count);
        Assert.InRange(milestoneDistances[0], 3100f, 3101.1f);
        Assert.InRange(milestoneDistances[1], 6100f, 6101.1f);
        Assert.Equal(new[] { "fay" }, markers.Values.ToArray());

        CarPhysics first = spawn.GetFirstEnemy();
        // GetFirstEnemy returns the traffic car with the greatest z, the one furthest ahead.
        Assert.Equal(spawn.enemies.Max(e => e.trans.position.z), first.trans.position.z);
        float z = first.trans.position.z;
        spawn.Transport(new Vector3(0, 0, 50));
        // Transport by (0, 0, 50) moves traffic back by 50 along z.
        Assert.Equal(z - 50f, first.trans.position.z, 3);

        spawn.createRepair();
        Transform repair = Placed("Repair").Single();
        // createRepair places exactly one Repair, in a traffic lane 1 to 4.
        Assert.InRange(repair.GetComponent<PopulationGroup>().lane.index, 1, 4);
    }

    /// <summary>
    /// Runs a night race with the given seed for 90 seconds, counts the distinct traffic cars in
    /// out cars and returns each car's lane and rounded z at frame 600, ten seconds in, so two runs
    /// can be compared.
    /// </summary>
    static List<string> NightTraffic(int seed, out int cars)
    {
        StartNightRace(seed);
        Scores.friendscores[0] = new List<Score> { new Score("f", "fay", 0, 600 * GameMode.YARD) };
        Social.friendScoresRefreshed();
        var milestones = new HashSet<Transform>(Placed("Milestone"));
        var seen = new HashSet<CarPhysics>();
        var traffic = new List<string>();
        for (int frame = 0; frame < 90 * 60; frame++)
        {
            Host.Frame();
            seen.UnionWith(SpawnManager.Instance.enemies);
            // Milestones placed at the start must all stay placed for the whole run.
            Assert.Subset(milestones, new HashSet<Transform>(Placed("Milestone")));
            if (frame == 600)
                foreach (CarPhysics car in SpawnManager.Instance.enemies)
                    traffic.Add(car.GetComponent<PopulationGroup>().lane.index + "@" + Mathf.RoundToInt(car.trans.position.z));
        }
        // A night race places no friend marker and no black car even when a friend score is known.
        Assert.Empty(Placed("FriendMarker"));
        Assert.DoesNotContain(seen, c => c.blackCar);
        cars = seen.Count;
        return traffic;
    }

    [Fact]
    public void ANightRaceRepeatsItsSeedsTrafficUpToItsNumberOfCars()
    {
        int cars;
        List<string> first = NightTraffic(7, out cars);
        // Forty distinct cars are the same 40 that a night race has to pass to finish in
        // RaceEndTests.
        Assert.Equal(40, cars);
        // The reset lets the second run start from the same state, so equal snapshots come from
        // the seed alone.
        Host.Reset();
        Assert.Equal(first, NightTraffic(7, out cars));
    }

    [Fact]
    public void TrafficCarsGetNumbersColoursAndVinylsAndTheBlackCarTheRivalPaint()
    {
        StartRace();
        Steer(-2);
        List<Color> colors = CarClasses.Instance.colors;
        bool black = false;
        // Runs up to 3600 frames, stopping once a black car has been checked.
        for (int frame = 0; frame < 60 * 60 && !black; frame++)
        {
            Host.Frame();
            foreach (CarPhysics car in SpawnManager.Instance.enemies)
            {
                Transform model = car.transform.Find("Renderer/LOD0/Racecar_A");
                Material body = model.Find("Body_Complete").GetComponent<MeshRenderer>().material;
                if (car.blackCar)
                {
                    black = true;
                    // The black car hides its number, uses the rival vinyl and takes colors[0],
                    // the one colour left to it.
                    Assert.False(model.Find("raceNumerO").gameObject.activeSelf);
                    Assert.Equal("Racecar_A_Paint_rival", body.GetTexture("_VinylTex").name);
                    Assert.Equal(colors[0], body.GetColor("_Color"));
                    continue;
                }
                Assert.StartsWith("Number", model.Find("raceNumerO").GetComponent<MeshRenderer>().material.name);
                Assert.StartsWith("Number", model.Find("raceNumerT").GetComponent<MeshRenderer>().material.name);
                // Every other car takes a colour after index 0 and one of the race's vinyls.
                Assert.Contains(body.GetColor("_Color"), colors.Skip(1));
                Assert.Contains(body.GetTexture("_VinylTex"), GameMode.Instance.vinyls);
            }
        }
        Assert.True(black);
    }

    [Fact]
    public void TheEngineSoundFollowsSpeedAndTankAndCrashesPlayTheirClips()
    {
        StartRace();
        CarSound sound = GameMode.Instance.car.GetComponent<CarSound>();
        AudioSource[] sources = GameMode.Instance.car.GetComponents<AudioSource>();
        float pitch = sources[0].pitch;
        sound.updateSound(1f, 60f, 60f);
        // One updateSound call moves the pitch by at most pitchSpeed times the fixed time step;
        // 1e-5 covers float rounding.
        Assert.InRange(Mathf.Abs(sources[0].pitch - pitch), 0f, sound.pitchSpeed * Time.fixedDeltaTime + 1e-5f);
        // With a first argument of 1 the volume is 0.5 + pitch * 0.5, so a pitch of 0.6 gives 0.8.
        Assert.Equal(0.5f + sources[0].pitch * 0.5f, sources[0].volume, 4);
        sound.updateSound(0f, 60f, 60f);
        // A first argument of 0 halves it, so the same pitch gives 0.4.
        Assert.Equal((0.5f + sources[0].pitch * 0.5f) * 0.5f, sources[0].volume, 4);

        sound.OnCollision(CarSound.eCollisionKind.slipAway);
        // Crash clips play on the second audio source, picked from the list for the collision
        // kind.
        Assert.Contains(sources[1].clip, sound.crashAndSlip);
        Assert.True(sources[1].isPlaying);
        Assert.False(sources[1].mute);
        SoundManager.SetSfxMuted(true);
        sound.OnCollision(CarSound.eCollisionKind.flyAway);
        Assert.Contains(sources[1].clip, sound.crashAndFly);
        // Muting sound effects mutes the crash source for later collisions.
        Assert.True(sources[1].mute);
    }

    [Fact]
    public void PauseStopsTheRaceAndQuitReturnsToTheMenu()
    {
        StartRace();
        // The same button pauses and resumes.
        const string pause = Gui + "/Moving_Elements_Panel/PauseButton";
        Tap(pause, 2);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameMode.eState.pause, GameMode.Instance.state);
        // The pause panel lists the current missions, the first being the distance mission.
        Assert.Equal("Drive 2000 m in total", Text(Gui + "/Pause_Panel/PauseWidget/Mission1/MissionDetails/Label"));
        float time = GameMode.Instance.raceStats.time;

        Tap(pause, 2);
        Assert.False(Shown(Gui + "/Pause_Panel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameMode.Instance.raceStats.time > time);

        Tap(pause, 2);
        // loadClass is set only to see that quitting clears it to -1.
        CarClasses.loadClass = 3;
        Assert.True(Host.Tap(Gui + "/Pause_Panel/PauseWidget/QuitButton"));
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(-1, CarClasses.loadClass);
        // One frame after quit the time scale is back to 1 and the Loading scene is up; the menu
        // follows within six seconds.
        Assert.Equal("Loading", Application.loadedLevelName);
        Host.Wait(6);
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Tap(CarView + "/Next");
        // The second car in the menu's car view is shown at tier 2.
        Assert.Equal("TIER 2", Text(CarView + "/CarNameConatiner/CarTier"));
    }
}
