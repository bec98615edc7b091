/*
 * Holds the inspector-set prefabs and camera references for the main menu, reached through a
 * singleton that is found on demand.
 */
using UnityEngine;

public class MainMenuComponents : MonoBehaviour
{

    // Main Tunings
    public TuningPrice tuningsPricePrefab;
    public CarClasses carClassesPrefab;

    // Shop
    public Shop shopPrefab;

    // GUI base
    public GameObject menuGuiPrefab;

    // Profile
    public Profile playerProfilePrefab;

    // SoundManager
    public SoundManager soundManagerPrefab;

    // Missions
    public Missions missionsPrefabs;

    // DailyEventController
    public DailyEventController dailyEventControllerPrefab;

    public Camera menu3DCamera;
    public Menu3DCaneraParams menu3DCaneraParams;
    
    [HideInInspector]
    public TuningPrice tunings;
    [HideInInspector]
    public Shop shop;

    private static MainMenuComponents instance;

    /// <summary>
    /// Falls back to FindObjectOfType while nothing is stored, so callers can use it before this
    /// Awake runs. The setter lets other code replace the stored instance.
    /// </summary>
    public static MainMenuComponents Instance
    {
        get
        {

            if ( instance == null )
            {
                instance = GameObject.FindObjectOfType( typeof( MainMenuComponents ) ) as MainMenuComponents;
            }

            return instance;
        }

        set
        {
            instance = value;
        }
    }

    // saves the object that is the instance of the Singleton class
    private void Awake()
    {
        // The first copy to wake keeps the static, and later copies do not take it over.
        if ( instance == null )
        {
            instance = this;
        }
    }

    public void OnDestroy()
    {
        // Clears the static whichever copy is destroyed, so the next read searches the scene
        // again.
        instance = null;
    }

}
