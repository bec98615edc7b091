/*
 * Runs a race. Awake registers Instance and switches the night race on in the "Game Night" scene,
 * with the seed the profile stored for it. Start waits until the GUI is set up (GuiRootPanelLoader
 * does it one frame after the scene loads) and calls ControlPanelController.StartContolPanel, which
 * asks for the steering choice or at once puts the race in ingame through
 * IngameGUI.ActiveInagmeGui. While ingame the time runs and the player's car drives on, and the
 * distance grows by the car's progress in z. When the car gets further than transportDistance from
 * the origin, the car and everything SpawnManager placed are moved back together. GameOver ends
 * the race: the results come up through FinishedGUI and the distance is added to the profile.
 *
 * The player's car takes its top speed, pistons and steering from the selected car's tuning, as
 * the menu's tuning bars show them. While ingame: in a day race the tank (1 = full) empties with
 * the distance driven, by fuelRange a tank, while debugSettings.gasConsumption is on; the HUD's
 * ProgressBarWithArrows shows it, and below fuelWarning the fuel sign points to lane 0's side,
 * where a milestone is a pit stop that fills the tank. A traffic car closer than carLength in the
 * player's lane is hit: it leaves the road, the player's car drops to its speed and, while
 * debugSettings.pistonLoss is on, loses pistonsPerHit pistons and a repair is placed ahead, which
 * gives repairPistons back when driven through. Each traffic car passed is an overtake, and a near
 * miss when it was in a lane next to the player's. raceStats counts all of these.
 *
 * A day race ends when the tank is empty and the car has stopped, or when no pistons are left; a
 * night race is finished once all its cars have been created and none is left ahead of the
 * player's car. GameOver then counts the race for the current missions, pays coinsPer10Yards
 * (times the car's tier bonus) for a day race's distance or, for a finished night race, the
 * tier's nightRaceReputation, keeps the best race, and hands the totals to Social.
 *
 * The view sets: allLanes (the lane markers, whose x places a lane; lane 0 carries milestones and
 * friend markers only, lanes 1..n-1 the traffic; at least three), car (the player's CarPhysics in
 * the scene), coinsPer10Yards, nightRaceReputation (one per tier), debugSettings, fuelRange,
 * fuelWarning, carLength, pistonsPerHit, repairPistons, itemPrefabs (milestone, repair, opponent,
 * friend: each prefab carries a PopulationGroup; opponent also CarPhysics, CarPaint and
 * TrafficCarParams), vinyls and vinyls_alpha (textures named like "Racecar_A_Vinyl1", CarPaint
 * reads the part after the first underscore), nightRaceConfig.numberOfCars (one per tier) and
 * blackCarConfig. The Profile object must come before this one in the scene, since Awake reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMode : MonoBehaviour
{
    public enum eState { start, ingame, pause, gameover }

    public enum eGameOverReason { Finished, OutOfFuel, OutOfPistons }

    [Serializable]
    public class NightRaceConfiguration
    {
        public bool nightRace;
        public int seed;
        /// <summary>Traffic cars a night race creates, by tier.</summary>
        public int[] numberOfCars = { 40, 50, 60, 70, 80 };
    }

    /// <summary>
    /// A black car comes with odds of 1 in blackCarRatio for each traffic car, and at the latest
    /// once the race has passed the end of the current section, which starts where the last black
    /// car was created and is sectionLength long.
    /// </summary>
    [Serializable]
    public class BlackCarConfiguration
    {
        public bool enabled = true;
        public int blackCarRatio = 40;
        public float sectionLength = 2000f;

        private float sectionEnd;

        public bool ExistsBlackCar { get; set; }

        public bool CreateBlackCarEndDistance()
        {
            return !ExistsBlackCar && GameMode.Instance.raceStats.distance > sectionEnd;
        }

        public void GenerateNewSection()
        {
            sectionEnd = GameMode.Instance.raceStats.distance + sectionLength;
        }
    }

    [Serializable]
    public class ItemPrefabs
    {
        public GameObject milestone;
        public GameObject repair;
        public GameObject opponent;
        public GameObject friend;
    }

    [Serializable]
    public class RaceStats
    {
        /// <summary>Driven since the start, in the unit of CarPos.z.</summary>
        public float distance;
        /// <summary>Seconds spent ingame.</summary>
        public float time;
        public int hits;
        public int blackCarHits;
        public int laneSwitches;
        public int nearMisses;
        public int overtakes;
        public int pitUsages;
        public int repairs;

        /// <summary>The distance in whole yards, as the HUD and the results show it.</summary>
        public int yards { get { return Mathf.FloorToInt(distance * YARD); } }

        /// <summary>This race's count for a mission's task; the distance in metres.</summary>
        public float Count(eMissonTask task)
        {
            switch (task)
            {
            case eMissonTask.distance: return distance;
            case eMissonTask.hit: return hits;
            case eMissonTask.lane_switch: return laneSwitches;
            case eMissonTask.near_miss: return nearMisses;
            case eMissonTask.overtake: return overtakes;
            case eMissonTask.pit_usage: return pitUsages;
            case eMissonTask.screwdriver: return repairs;
            default: return blackCarHits;
            }
        }
    }

    /// <summary>Gold for the tier upgrade, from class 1 upward.</summary>
    public static int[] upgradeCosts = { 200, 400, 700, 1000 };
    /// <summary>Coins a night race costs.</summary>
    public static int nightRaceEntryCost = 500;
    /// <summary>Yards in one world unit (a metre): a distance in yards divided by it is in world units.</summary>
    public const float YARD = 1.0936133f;

    public List<Transform> allLanes = new List<Transform>();
    public CarPhysics car;
    public int coinsPer10Yards = 1;
    public int[] nightRaceReputation = { 10, 20, 30, 40, 50 };
    public DebugSettings debugSettings = new DebugSettings();
    /// <summary>Distance a full tank lasts.</summary>
    public float fuelRange = 4000f;
    /// <summary>The tank level below which the fuel sign shows.</summary>
    public float fuelWarning = 0.25f;
    /// <summary>How close, in z, the player's car meets what is in its lane.</summary>
    public float carLength = 5.25f;
    public float pistonsPerHit = 10f;
    public float repairPistons = 10f;
    public ItemPrefabs itemPrefabs = new ItemPrefabs();
    public List<Texture> vinyls = new List<Texture>();
    public List<Texture> vinyls_alpha = new List<Texture>();
    public NightRaceConfiguration nightRaceConfig = new NightRaceConfiguration();
    public BlackCarConfiguration blackCarConfig = new BlackCarConfiguration();
    public float transportDistance = 1000f;

    [HideInInspector]
    public eState state = eState.start;
    [HideInInspector]
    public RaceStats raceStats = new RaceStats();
    [HideInInspector]
    public float tank = 1f;
    [HideInInspector]
    public float pistons;
    [HideInInspector]
    public float maxPistons;

    private float lastCarZ;
    private PopulationGroup pitStop;

    private static GameMode instance;

    public static GameMode Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameMode>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public Vector3 CarPos
    {
        get { return car.trans.position; }
    }

    private void Awake()
    {
        instance = this;

        nightRaceConfig.nightRace = Application.loadedLevelName == "Game Night";
        if (nightRaceConfig.nightRace)
        {
            nightRaceConfig.seed = Profile.Instance.data.nightRace.seed;
        }

        CarTuning tuning = Profile.FindCar(Profile.Instance.data.playerCars.selectedCarID);
        car.topSpeed = TunedValue(TuningType.Engine, tuning);
        maxPistons = pistons = TunedValue(TuningType.Body, tuning);
        car.steering = TunedValue(TuningType.RunningGear, tuning);
    }

    /// <summary>The car's stock value with the tuning bought for it: its tuning bar's level times the level's step.</summary>
    private static float TunedValue(TuningType type, CarTuning tuning)
    {
        TuningLevelManager levels = new TuningLevelManager();
        int min, max, current;
        levels.GetTunningIndexRange(type, tuning, out min, out max, out current);
        return current * (type == TuningType.Engine ? levels.topspeed_step : type == TuningType.Body ? levels.body_step : levels.turning_step);
    }

    public int NearestLane(float x)
    {
        int nearest = 0;
        for (int i = 1; i < allLanes.Count; i++)
        {
            if (Mathf.Abs(allLanes[i].position.x - x) < Mathf.Abs(allLanes[nearest].position.x - x))
            {
                nearest = i;
            }
        }
        return nearest;
    }

    private IEnumerator Start()
    {
        lastCarZ = CarPos.z;
        blackCarConfig.GenerateNewSection();

        // The loader's coroutine sets up the panels one frame after the load, before the end of
        // this frame.
        yield return new WaitForEndOfFrame();

        FindObjectOfType<ControlPanelController>().StartContolPanel();
    }

    private void Update()
    {
        if (state == eState.ingame)
        {
            raceStats.time += Time.deltaTime;
        }
        // The car only moves while ingame, so the distance only grows then.
        float driven = CarPos.z - lastCarZ;
        raceStats.distance += driven;
        lastCarZ = CarPos.z;
        if (state == eState.ingame)
        {
            MeetTraffic();
            if (!nightRaceConfig.nightRace)
            {
                UseFuel(driven);
            }
            CheckEnd();
        }

        if (CarPos.z > transportDistance)
        {
            Vector3 shift = new Vector3(0f, 0f, CarPos.z);
            SpawnManager.Instance.Transport(shift);
            car.trans.position -= shift;
            lastCarZ -= shift.z;
        }

        // Once the black car has left the road, another one may come.
        BlackCarConfiguration blackCar = GetBlackCarConfig();
        if (blackCar != null && blackCar.ExistsBlackCar && !SpawnManager.Instance.enemies.Exists(e => e.blackCar))
        {
            blackCar.ExistsBlackCar = false;
        }
    }

    private void UseFuel(float driven)
    {
        if (debugSettings.gasConsumption)
        {
            tank = Mathf.Max(0f, tank - driven / fuelRange);
        }
        ProgressBarWithArrows.Instance.SetValue(tank);
        FuelSignArrowsController sign = FuelSignArrowsController.Instance;
        if (tank < fuelWarning && !sign.ActiveWidget())
        {
            sign.arrowDirection = allLanes[0].position.x < allLanes[allLanes.Count - 1].position.x ? FuelSignArrowsController.eDirections.Left : FuelSignArrowsController.eDirections.Right;
            sign.Show();
        }
        else if (tank >= fuelWarning && sign.ActiveWidget())
        {
            sign.Hide();
        }
    }

    /// <summary>Hits, pick-ups, pit stops and overtakes of the player's car among what SpawnManager placed.</summary>
    private void MeetTraffic()
    {
        int carLane = NearestLane(CarPos.x);
        foreach (Transform placed in SpawnManager.Instance.transform)
        {
            PopulationGroup group = placed.GetComponent<PopulationGroup>();
            CarPhysics other = placed.GetComponent<CarPhysics>();
            float dz = placed.position.z - CarPos.z;
            bool touching = group.lane.index == carLane && Mathf.Abs(dz) < carLength;
            if (other != null && touching)
            {
                Hit(other, group);
            }
            else if (other != null && !other.passed && dz < 0f)
            {
                other.passed = true;
                raceStats.overtakes++;
                if (Mathf.Abs(group.lane.index - carLane) == 1)
                {
                    raceStats.nearMisses++;
                }
            }
            else if (touching && group.prefab == itemPrefabs.repair)
            {
                pistons = Mathf.Min(maxPistons, pistons + repairPistons);
                raceStats.repairs++;
                RemoveFromRoad(group);
            }
            else if (touching && group.prefab == itemPrefabs.milestone && group != pitStop && !nightRaceConfig.nightRace)
            {
                pitStop = group;
                tank = 1f;
                raceStats.pitUsages++;
            }
        }
    }

    private void Hit(CarPhysics other, PopulationGroup group)
    {
        SpawnManager.Instance.enemies.Remove(other);
        RemoveFromRoad(group);
        car.GetComponent<CarSound>().OnCollision(car.BetweenLanes() ? CarSound.eCollisionKind.slipAway : CarSound.eCollisionKind.flyAway);
        car.speed = other.speed;
        raceStats.hits++;
        if (other.blackCar)
        {
            raceStats.blackCarHits++;
        }
        if (debugSettings.pistonLoss)
        {
            pistons -= pistonsPerHit;
            SpawnManager.Instance.createRepair();
        }
    }

    private static void RemoveFromRoad(PopulationGroup group)
    {
        group.lane.groups.Remove(group);
        Destroy(group.gameObject);
    }

    private void CheckEnd()
    {
        List<CarPhysics> enemies = SpawnManager.Instance.enemies;
        if (nightRaceConfig.nightRace)
        {
            if (SpawnManager.Instance.AllCarsCreated() && (enemies.Count == 0 || SpawnManager.Instance.GetFirstEnemy().trans.position.z < CarPos.z))
            {
                GameOver(eGameOverReason.Finished);
            }
        }
        else if (pistons <= 0f)
        {
            GameOver(eGameOverReason.OutOfPistons);
        }
        else if (tank <= 0f && car.speed <= 0f)
        {
            GameOver(eGameOverReason.OutOfFuel);
        }
    }

    /// <summary>Traffic cars a night race creates, for the selected car's tier.</summary>
    public int NumberOfCars()
    {
        return nightRaceConfig.numberOfCars[TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning)];
    }

    public bool isEndGame()
    {
        return state == eState.gameover;
    }

    public void GameOver(eGameOverReason reason)
    {
        if (isEndGame())
        {
            return;
        }
        state = eState.gameover;

        IngameGUI.Instance.ActiveInagmeGui = false;
        // The results draw the level and the best race as they were before this race.
        FinishedGUI.instance.ShowResults(reason);

        ProfileData data = Profile.Instance.data;
        PlayerCarTuning selected = Profile.Instance.selectedPlayerCarTuning;
        int tier = TierCalculator.GetTier(selected);
        data.total.distance += raceStats.distance;
        data.total.bestDistance = Mathf.Max(data.total.bestDistance, raceStats.distance);
        if (!nightRaceConfig.nightRace)
        {
            // The bonus is the tier that the menu's "X BONUS" label shows.
            data.total.coins += raceStats.yards / 10 * coinsPer10Yards * (selected.carID / 10 + selected.tierIncrement);
        }
        else if (reason == eGameOverReason.Finished)
        {
            data.currentGold += nightRaceReputation[tier];
        }
        // CountRace saves the profile, with the totals above.
        FinishedGUI.instance.LevelUp(MissionContainer.CountRace(raceStats));
        Social.Instance.UpdateSocialData(data.total.distance * YARD, data.total.coins, data.currentGold, tier);
    }

    public GameObject getEnemyCar()
    {
        return itemPrefabs.opponent;
    }

    /// <summary>Null in a night race or when black cars are switched off.</summary>
    public BlackCarConfiguration GetBlackCarConfig()
    {
        if (nightRaceConfig.nightRace || !blackCarConfig.enabled)
        {
            return null;
        }
        return blackCarConfig;
    }
}
