/*
 * Toggles the in-game pause state as soon as the button is pressed down, without waiting for
 * release.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour
{
    IngameGUI ingameGui;

    private void Start()
    {
        ingameGui = GameUIPanels.GetPanel(PanelName.Ingame_Panel).GetComponent<IngameGUI>();
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            ingameGui.PauseOrResumeButtonClicked();
        }
    }
}
