/*
 * The saved player data: totals, gold, level and mission progress, owned cars, tutorial flags,
 * statistics, settings and the night race state. Profile writes it as XML.
 */
using System.Collections.Generic;

[System.Serializable]
public class ProfileData
{
    [System.Serializable]
    public class Totals
    {
        public int coins;
        public float distance;
        /// <summary>The longest race, in the unit of distance.</summary>
        public float bestDistance;
    }

    [System.Serializable]
    public class TutorialData
    {
        public bool nextTuning;
        public int nextTuningPage = 1;
        public bool newCar;
        public int newCarID;
        public bool levelUp;
        public List<int> successTuningSwipe = new List<int>();
    }

    [System.Serializable]
    public class PlayerStat
    {
        public int races_before_buy_newcar;
    }

    [System.Serializable]
    public class PlayerSetup
    {
        /// <summary>
        /// 2 until the player has chosen, then 1 swipe, 0 tap.
        /// </summary>
        public int swipe_control = 2;
        public bool musicOn = true;
        public bool soundOn = true;
    }

    [System.Serializable]
    public class NightRace
    {
        public int attemptsToday;
        /// <summary>
        /// The day that attemptsToday counts, as yyyy-MM-dd.
        /// </summary>
        public string day = "";
        public bool nightRace;
        public int seed;
        public int tier = -1;
    }

    [System.Serializable]
    public class MissionProgress
    {
        /// <summary>
        /// The Missions index in each of the three slots, -1 when none is left.
        /// </summary>
        public int[] current = { 0, 1, 2 };
        public float[] progress = new float[3];
        public int next = 3;
    }

    public Totals total = new Totals();
    public int currentGold;
    public int playerLevel = 1;
    public int completedMissionsCount;
    public string playerAlias = "";
    public PlayerCars playerCars = new PlayerCars();
    public TutorialData tutorialData = new TutorialData();
    public PlayerStat playerStat = new PlayerStat();
    public PlayerSetup playerSetup = new PlayerSetup();
    public NightRace nightRace = new NightRace();
    public MissionProgress missions = new MissionProgress();
}
