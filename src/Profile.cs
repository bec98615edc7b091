/*
 * The player's profile, a component of the PlayerProfile prefab. It loads the saved data from a
 * file under Application.persistentDataPath when it wakes (a new player owns car 11, selected,
 * with startCoins) and Save writes it back. It also answers what the menus and the race ask of
 * the player: the selected car, gold spending, the tier upgrade and the next race's kind.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class Profile : MonoBehaviour
{
    private const string FileName = "profile.xml";

    public int startCoins = 5000;
    public string defaultAlias = "Player";
    /// <summary>
    /// Traffic speeds per 0-based tier, which a car takes when it goes up a tier.
    /// </summary>
    public float[] tierEnemyMinSpeeds;
    public float[] tierEnemyMaxSpeeds;

    public ProfileData data;
    private bool loaded;

    public static Profile _Instance;

    public static Profile Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<Profile>();
            }
            if (_Instance != null && !_Instance.loaded)
            {
                _Instance.Load();
            }
            return _Instance;
        }
    }

    public static ProfileData Data { get { return Instance.data; } }

    public Social social { get { return Social.Instance; } }

    /// <summary>
    /// The selected car's prefab, with its CarTuning.
    /// </summary>
    public GameObject selectedCar { get { return FindCar(data.playerCars.selectedCarID).gameObject; } }

    public PlayerCarTuning selectedPlayerCarTuning
    {
        get { return data.playerCars.cars[data.playerCars.GetIndex(data.playerCars.selectedCarID)]; }
    }

    void Awake()
    {
        _Instance = this;
        if (!loaded)
        {
            Load();
        }
    }

    private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

    private void Load()
    {
        loaded = true;
        if (File.Exists(FilePath))
        {
            using (var stream = File.OpenRead(FilePath))
            {
                data = (ProfileData)new XmlSerializer(typeof(ProfileData)).Deserialize(stream);
            }
            return;
        }
        data = new ProfileData();
        data.total.coins = startCoins;
        data.playerAlias = defaultAlias;
        data.playerCars.AddCar(11, FindCar(11).CarName);
        data.playerCars.selectedCarID = 11;
    }

    public static void Save()
    {
        using (var stream = File.Create(FilePath))
        {
            new XmlSerializer(typeof(ProfileData)).Serialize(stream, Instance.data);
        }
    }

    /// <summary>
    /// The car prefab's CarTuning with that ID, looked up in the car classes.
    /// </summary>
    public static CarTuning FindCar(int carID)
    {
        foreach (CarClass carClass in CarClasses.Instance.carClasses)
        {
            foreach (GameObject prefab in carClass.carPrefabs)
            {
                CarTuning tuning = prefab.GetComponent<CarTuning>();
                if (tuning.ID == carID)
                {
                    return tuning;
                }
            }
        }
        return null;
    }

    public void SelectCar(int carID)
    {
        data.playerCars.selectedCarID = carID;
        Save();
    }

    public void SpendGold(int gold)
    {
        data.currentGold -= gold;
        Save();
    }

    /// <summary>
    /// The selected car goes up a tier and takes that tier's traffic speeds.
    /// </summary>
    public void UpgradeSelectedCarToNextTier()
    {
        PlayerCarTuning car = selectedPlayerCarTuning;
        car.tierIncrement++;
        int tier = TierCalculator.GetTier(car);
        car.enemyCarMinSpeed = tierEnemyMinSpeeds[tier];
        car.enemyCarMaxSpeed = tierEnemyMaxSpeeds[tier];
        Save();
    }

    /// <summary>
    /// What the next race is: a night race with its seed and tier, or (false, 0, -1) a day race.
    /// </summary>
    public void SetNightRace(bool nightRace, int seed, int tier)
    {
        data.nightRace.nightRace = nightRace;
        data.nightRace.seed = seed;
        data.nightRace.tier = tier;
        Save();
    }

    /// <summary>
    /// Missions needed to leave a level; "mission_ring" plus this number names the ring sprite.
    /// </summary>
    public static int getRequirementsForNextLevel(int level)
    {
        return Mathf.Min(level + 2, 6);
    }
}
