/*
 * Opens the missions panel from the main menu in two delayed steps. OnClick activates the panel
 * and asks the main menu to switch away. Update then waits until the menu animation has finished,
 * waits a further quarter of the widget's animationSpeed, and only then activates the mission
 * widget.
 */
using UnityEngine;

public class MissionsButton : MonoBehaviour
{
    private MainMenuGUI mainMenuGui = null;
    private MissionWidgetController missionController = null;
    private bool openMissions = false;
    private bool activeTimer = false;
    private float timer = 0f;

    void Start()
    {
        openMissions = false;
        missionController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Mission_Panel)).GetComponent<MissionWidgetController>();
        mainMenuGui = GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponent<MainMenuGUI>();
    }

    void OnClick()
    {
        // Clicks during a menu animation are ignored, so openMissions is never set by them.
        if (MainMenuGUI.isRunningAnimation())
            return;

        SoundManager.PlayButtonTapSound();

		FlurryAndroid.logEvent("TAP_MISSIONS");
        GameUIPanels.GetPanel(PanelName.Mission_Panel).gameObject.SetActive(true);
        mainMenuGui.switchOtherPanel(false);
        openMissions = true;
    }

    void Update()
    {
        if (openMissions == true && MainMenuGUI.isRunningAnimation() == false)
        {
            openMissions = false;
            // With animationSpeed 1 the widget appears 0.25 s after the menu animation ends.
            timer = Time.time + missionController.animationSpeed / 4;
            activeTimer = true;
        }

        if (activeTimer && Time.time > timer)
        {
            activeTimer = false;
            missionController.gameObject.SetActive(true);
        }
    }
}
