/*
 * Toggles the credits panel from the options screen. A press only sets a flag, and Update applies
 * it once the options widget is not animating. It then flips the credits panel's active state and
 * sets the menu alpha quad's _Alpha to 1 when credits open and to 0 when they close.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour
{
    public OptionsWidgetController optionsController = null;
    private CreditsContoller creditsController = null;
    private MainMenuGUI mainMenuPanel = null;

    bool onCredits = false;

    void Start()
    {
        creditsController = GameUIPanels.GetPanel(PanelName.Credits_Panel).GetComponent<CreditsContoller>();
        mainMenuPanel = GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponentInChildren<MainMenuGUI>();
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Presses during a main menu animation are dropped, not queued.
            if (MainMenuGUI.isRunningAnimation())
                return;

            SoundManager.PlayButtonTapSound();

            onCredits = true;
        }
    }

    public void Update()
    {
        if (onCredits && !optionsController.runningAnimation)
        {
            onCredits = false;
            bool isActive = !creditsController.activeSelf;
            creditsController.SetActive(isActive);
            if (isActive)
                mainMenuPanel.menu3DCaneraParams.alphaQuad.material.SetFloat("_Alpha", 1f);
            else
                mainMenuPanel.menu3DCaneraParams.alphaQuad.material.SetFloat("_Alpha", 0f);
        }
    }
}
