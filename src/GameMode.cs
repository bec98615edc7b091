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
 * The view sets: allLanes (the lane markers, whose x places a lane; lane 0 carries milestones and
 * friend markers only, lanes 1..n-1 the traffic; at least three), car (the player's CarPhysics in
 * the scene), itemPrefabs (milestone, repair, opponent, friend: each prefab carries a
 * PopulationGroup; opponent also CarPhysics, CarPaint and TrafficCarParams), vinyls and
 * vinyls_alpha (textures named like "Racecar_A_Vinyl1", CarPaint reads the part after the first
 * underscore), nightRaceConfig.numberOfCars (one per tier) and blackCarConfig. The Profile object
 * must come before this one in the scene, since Awake reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMode : MonoBehaviour
{
    public enum eState { start, ingame, pause, gameover }

    public enum eGameOverReason { Finished }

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
    }

    /// <summary>Gold for the tier upgrade, from class 1 upward.</summary>
    public static int[] upgradeCosts = { 200, 400, 700, 1000 };
    /// <summary>Coins a night race costs.</summary>
    public static int nightRaceEntryCost = 500;
    /// <summary>Yards in one world unit (a metre): a distance in yards divided by it is in world units.</summary>
    public const float YARD = 1.0936133f;

    public List<Transform> allLanes = new List<Transform>();
    public CarPhysics car;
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

    private float lastCarZ;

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
        raceStats.distance += CarPos.z - lastCarZ;
        lastCarZ = CarPos.z;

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
        FinishedGUI.instance.ShowResults(reason);

        Profile.Instance.data.total.distance += raceStats.distance;
        Profile.Save();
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
