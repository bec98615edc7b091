/*
 * Asks the player to choose swipe or tap steering when the saved control setting is 2, pausing the
 * game and hiding the in-game GUI. Either choice applies the control, then resumes time and
 * restores the GUI. With any other setting, StartContolPanel only shows the GUI.
 */
using UnityEngine;

public class ControlPanelController : MonoBehaviour
{
    public UIWidget mainWidget;
    public SwipeOrTapController controll;

    private IngameGUI ingameGui;

    private void Awake()
    {
        mainWidget.gameObject.SetActive(false);
        ingameGui = FindObjectOfType<IngameGUI>();
    }

    private void ClickButton()
    {
        mainWidget.gameObject.SetActive(false);
        // Undoes the time freeze set in StartContolPanel.
        Time.timeScale = 1f;
        if (ingameGui != null)
        {
            ingameGui.ActiveInagmeGui = true;
        }
    }

    public void StartContolPanel()
    {
        if (Profile.Instance.data.playerSetup.swipe_control == 2)
        {
            if (ingameGui != null)
            {
                ingameGui.ActiveInagmeGui = false;
            }
            GameMode.Instance.state = GameMode.eState.pause;
            // Stops game time while the chooser is open.
            Time.timeScale = 0;
            mainWidget.gameObject.SetActive(true);
        }
        else
        {
            if (ingameGui != null)
            {
                ingameGui.ActiveInagmeGui = true;
            }
        }

    }

    public void ClickSwipeButton()
    {
        controll.ChangeSwipeControl(true);
        ClickButton();
    }

    public void ClickTapButton()
    {
        controll.ChangeSwipeControl(false);
        ClickButton();
    }
}
