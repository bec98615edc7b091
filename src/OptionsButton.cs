/*
 * Opens the options panel from the main menu. A press activates the panel and switches the main
 * menu away. Update then activates the options widget once no main menu animation is running, so
 * the widget is only enabled after the menu has finished animating.
 */
using UnityEngine;

public class OptionsButton : MonoBehaviour
{
    private MainMenuGUI mainMenuGui = null;
    private OptionsWidgetController optionsController = null;
    private bool openOptions = false;

    void Start()
    {
        openOptions = false;

        mainMenuGui = GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponent<MainMenuGUI>();
        optionsController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Options_Panel)).GetComponent<OptionsWidgetController>();
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // openOptions is set only after this check, so a blocked press never opens the widget
            // later.
            if (MainMenuGUI.isRunningAnimation())
            {
                return;
            }

            SoundManager.PlayButtonTapSound();

			FlurryAndroid.logEvent("TAP_OPTIONS");
            GameUIPanels.GetPanel(PanelName.Options_Panel).gameObject.SetActive(true);
            mainMenuGui.switchOtherPanel(true);
            openOptions = true;

        }
    }

    void Update()
    {
        if (openOptions == true && MainMenuGUI.isRunningAnimation() == false)
        {
            openOptions = false;
            optionsController.gameObject.SetActive(true);
        }
    }
}
