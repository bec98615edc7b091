/*
 * Boots the main menu. On Awake it finds the MainMenuComponents holder, sets the quality level,
 * then spawns each core prefab from that holder as a child of this object. The spawned tunings and
 * shop are written back into the holder, so other code can reach them through MainMenuComponents.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{

    public MainMenuComponents components;
    
    // loads the client
    void Awake()
    {
        UMU.DebugMode.Awake();

        // Falls back to a MainMenuComponents on this same object when none is assigned, because
        // LoadPrefabs needs it to be non-null.
        if ( components == null )
        {
            components = GetComponent<MainMenuComponents>();
        }

        SetQuality();
        LoadPrefabs();
    }
    
    void SetQuality()
    {
        // Applies the level QualityManager computes before any prefab is spawned.
        QualityManager.SetQuality( QualityManager.CalculateQualityLevel() );
    }

    /// <summary>
    /// Each prefab spawns at the origin with this object's rotation, is parented here and gets a
    /// fixed name, in the order listed. The daily event controller is not renamed, so it keeps
    /// Unity's "(Clone)" suffix.
    /// </summary>
    void LoadPrefabs()
    {

        // load cars classes
        CarClasses carClasses = GameObject.Instantiate( components.carClassesPrefab, Vector3.zero, gameObject.transform.rotation ) as CarClasses;
        carClasses.transform.parent = gameObject.transform;
        carClasses.name = "CarClasses";

        // missions
        Missions missions = GameObject.Instantiate( components.missionsPrefabs, Vector3.zero, gameObject.transform.rotation ) as Missions;
        missions.transform.parent = gameObject.transform;
        missions.name = "Missions";

        // Profile
        var profile = GameObject.Instantiate( components.playerProfilePrefab, Vector3.zero, gameObject.transform.rotation ) as Profile;
        profile.transform.parent = gameObject.transform;
        profile.name = "PlayerProfile";

        // tunings
        var tunings = GameObject.Instantiate( components.tuningsPricePrefab, Vector3.zero, gameObject.transform.rotation ) as TuningPrice;
        tunings.transform.parent = gameObject.transform;
        tunings.name = "Tunings";
        components.tunings = tunings;

        // shop
        var shop = GameObject.Instantiate( components.shopPrefab, Vector3.zero, gameObject.transform.rotation ) as Shop;
        shop.transform.parent = gameObject.transform;
        shop.name = "Shop";
        components.shop = shop;

        // SoundManager
        var soundManager = GameObject.Instantiate( components.soundManagerPrefab, Vector3.zero, gameObject.transform.rotation ) as SoundManager;
        soundManager.transform.parent = gameObject.transform;
        soundManager.name = "SoundManager";

        // GUI
        GameObject guiFramework = GameObject.Instantiate( components.menuGuiPrefab, Vector3.zero, gameObject.transform.rotation ) as GameObject;
        guiFramework.transform.parent = gameObject.transform;
        guiFramework.name = "MenuGUI";

        // daily events
        DailyEventController daily = GameObject.Instantiate(
            components.dailyEventControllerPrefab, Vector3.zero, gameObject.transform.rotation
        ) as DailyEventController;
        daily.transform.parent = gameObject.transform;

    }

}
