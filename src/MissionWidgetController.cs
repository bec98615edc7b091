/*
 * Drives the animated missions panel. It registers three mission rows and a back button with the
 * base animation controller, fills each row from the current missions, and alternates the panel
 * title between two localized texts. Awake registers the items before Start picks the back button
 * that fits the current scene. OnEnable refreshes the content and hides the upgrade panel, once at
 * once and again after a second. UpdateMissions is static, so other screens can fill their own
 * rows from MissionContainer.currentMissions and the player profile.
 */
using UnityEngine;

using System.Collections;

using TranslationRelatedNames;

public class MissionWidgetController : MainWidgetAnimationController
{
    public UIWidget mission1, mission2, mission3;
    public UIWidget mission1In, mission2In, mission3In;
    public UIWidget mission1Out, mission2Out, mission3Out;
    public UISprite backButtonIn, backButtonOut, backButton;

    public UIWidget levelHeader;
    public UIWidget missionsContainer;

    public UIWidget missionTitleConatiner;
    public UILabel missionTitle;
    public TweenScale missionTitleAnimation1;

    private bool missionTitleDefaultText;
    private string missionTitleText1;
    private string missionTitleText2;
    private float timer;
    private float missionTitleSwapInterval = 2.0f;

    public MainMenuBackButton mainMenuBackButton;
    public InGameResultsBackButton inGameBackButton;

    /// <summary>
    /// The flag and the item registrations are set in Awake, so they are in place before OnEnable,
    /// which Unity runs right after Awake on an active object. Both back buttons start disabled
    /// until Start enables one.
    /// </summary>
    void Awake()
    {
        isComeSounds = true;

        mainMenuBackButton.enabled = false;
        inGameBackButton.enabled = false;
        missionTitleAnimation1.enabled = false;

        Initialize();
        AddItem(mission1, mission1In, mission1Out);
        AddItem(mission2, mission2In, mission2Out);
        AddItem(mission3, mission3In, mission3Out);
        AddItem(backButton, backButtonIn, backButtonOut);
        SetDimensions(false, false);
    }

    void Start()
    {
        // In the main menu the in-game back button component is destroyed, and in either game
        // scene the main menu one is destroyed; in any other scene both stay disabled from Awake.
        if (GameUIPanels.ActualScene == SceneType.Main_Menu)
        {
            mainMenuBackButton.enabled = true;
            Destroy(inGameBackButton);
        }
        else if (GameUIPanels.ActualScene == SceneType.Game || GameUIPanels.ActualScene == SceneType.Game_Night)
        {
            Destroy(mainMenuBackButton);
            inGameBackButton.enabled = true;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        UpdateMissionPanel();

        // The plus panel may not exist in this scene, hence the null check; HideUpgrade calls
        // HidePanel a second time after one second.
        if (GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel) != null) {
            GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
            StartCoroutine(HideUpgrade());
        }
    }

    IEnumerator HideUpgrade()
    {
        yield return new WaitForSeconds(1);
        GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
    }

    public void UpdateMissionPanel()
    {
        // Resetting the timer and the flag restarts the title cycle from the first text.
        timer = Time.time + missionTitleSwapInterval;
        missionTitleDefaultText = true;

        // missionTitleText1 is only loaded when missionTitle is assigned, while the second text is
        // always loaded.
        if (missionTitle)
        {
            missionTitle.text = missionTitleText1 = Localization.Get("MissionPanel.Description");
        }

        missionTitleText2 = Localization.Get("MissionPanel.Description2");

        UpdateMissions(new UIWidget[] {mission1, mission2, mission3}, levelHeader);
    }

    /// <summary>
    /// Rows may be null to only refresh the mission strings and the level header. The progress
    /// division is done in float, so 3 completed missions of a requirement of 5 gives 0.6 rather
    /// than 0.
    /// </summary>
    public static void UpdateMissions(UIWidget[] missions, UIWidget levelHeader = null)
    {
        if (levelHeader != null)
        {
            SetLevelNumber(Profile.Instance.data.playerLevel.ToString(), Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel), levelHeader);
            SetLevelProgress(((float) Profile.Instance.data.completedMissionsCount / Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel)), levelHeader);
        }

        // Exactly three slots are read. Null slots are skipped and their rows keep their previous
        // content. Each mission's createString runs before its missionText is read, even when no
        // rows are passed.
        for (int i = 0; i < 3; i++)
        {
            if (MissionContainer.currentMissions[i] != null)
            {
                MissionUpdate(MissionContainer.currentMissions[i]);

                if (missions != null)
                {
                    SetMission(i + 1, MissionContainer.currentMissions[i].task, MissionContainer.currentMissions[i].Progress(), MissionContainer.currentMissions[i].missionText, missions);
                }
            }
        }
    }

    private static void MissionUpdate(Mission mission)
    {
        mission.createString();
    }

    /// <summary>
    /// missionindex is 1-based: the row and the mission slot are both at index minus one. Children
    /// are found by path, so each row needs MissionDetails/Label, MissionDetails/Progress Bar and
    /// IconHolder/Icon. The label color comes from the mission's In1Race result. A task type
    /// without a case sets an empty icon sprite name.
    /// </summary>
    private static void SetMission(int missionindex, eMissonTask type, float progress, string description, UIWidget[] missions)
    {
        UIWidget mission = missions[missionindex - 1];
        string spriteName = string.Empty;

        mission.transform.FindChild("MissionDetails/Label").GetComponent<UILabel>().text = description;
        mission.transform.FindChild("MissionDetails/Label").GetComponent<UILabel>().color = MissionContainer.currentMissions[missionindex - 1].In1Race();
        mission.transform.FindChild("MissionDetails/Progress Bar").GetComponent<UIProgressBar>().value = progress;

        switch (type)
        {
            case eMissonTask.distance:
                spriteName = "mission_icon_distance";
                break;
            case eMissonTask.hit:
                spriteName = "mission_icon_hit";
                break;
            case eMissonTask.lane_switch:
                spriteName = "mission_icon_savvaltas";
                break;
            case eMissonTask.near_miss:
                spriteName = "mission_icon_nearmiss";
                break;
            case eMissonTask.overtake:
                spriteName = "mission_icon_overtake";
                break;
            case eMissonTask.pit_usage:
                spriteName = "mission_icon_pitlane";
                break;
            case eMissonTask.screwdriver:
                spriteName = "mission_icon_repair";
                break;
            case eMissonTask.black_car_hit:
                spriteName = "mission_icon_blackcar";
                break;
        }

        mission.transform.FindChild("IconHolder/Icon").GetComponent<UISprite>().spriteName = spriteName;
    }

    /// <summary>
    /// The ring sprite name is "mission_ring" followed by the requirement count, so a requirement
    /// of 5 selects mission_ring5 for both background and foreground. The atlas therefore needs one
    /// sprite for each requirement value in use.
    /// </summary>
    private static void SetLevelNumber(string number, int requirementCount, UIWidget levelWidget)
    {
        levelWidget.transform.FindChild("LevelContainer/ProgressBar/LevelNumber").GetComponent<UILabel>().text = number;
        levelWidget.transform.FindChild("LevelContainer/ProgressBar/Background").GetComponent<UISprite>().spriteName = "mission_ring" + requirementCount;
        levelWidget.transform.FindChild("LevelContainer/ProgressBar/Foreground").GetComponent<UISprite>().spriteName = "mission_ring" + requirementCount;
    }

    private static void SetLevelProgress(float progress, UIWidget levelWidget)
    {
        levelWidget.transform.FindChild("LevelContainer/ProgressBar").GetComponent<UIProgressBar>().value = progress;
    }

    /// <summary>
    /// The text is chosen before the flag flips, so the first swap after UpdateMissionPanel writes
    /// the first text again. As a result the first text shows for 4 s, then the two texts alternate
    /// every 2 s, and the scale tween is enabled only while the second text shows.
    /// </summary>
    private void SwapMissionTitleText()
    {
        missionTitle.text = missionTitleDefaultText ? missionTitleText1 : missionTitleText2;

        missionTitleAnimation1.enabled = !missionTitleDefaultText;
        missionTitleDefaultText = !missionTitleDefaultText;
    }

    void Update()
    {
        // The next swap time is measured from the current time, so a late frame delays later swaps
        // rather than catching up.
        if (Time.time > timer)
        {
            timer = Time.time + missionTitleSwapInterval;
            SwapMissionTitleText();
        }
    }
}
