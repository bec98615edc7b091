/*
 * Back button for the missions view on the results screen. A tap or the Escape key starts hiding
 * the mission widget and sets a flag. Update then waits until that widget's animation has ended
 * before returning to the finished view and sliding the finish widget back in.
 */
using UnityEngine;

/// <summary>
/// Az előugró Back gombhoz. 
/// A FinishedGUI.cs-ben van a script ami a visszatérésért, ill. e scripthez van rendelve.
/// </summary>
public class InGameResultsBackButton : MonoBehaviour 
{
    MissionWidgetController missionController;
    FinishedWidgetController finishedWidgetController;
    FinishedGUI finishedGui;

    bool onClicked = false;

    void Start()
    {
        // Must run after the loader has registered the Mission and Finish panels, or these lookups
        // fail.
        missionController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Mission_Panel)).GetComponent<MissionWidgetController>();
        finishedWidgetController = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Finish_Panel)).GetComponent<FinishedWidgetController>();
        finishedGui = finishedWidgetController.GetComponent<FinishedGUI>();
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            SoundManager.PlayButtonTapSound();
            Back();
        }
    }

    void Back()
    {
        missionController.HideWidget();
        onClicked = true;
    }

    public void Update()
    {
        // Escape is checked every frame while this component is enabled, whether or not the button
        // is visible.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            missionController.HideWidget();
            onClicked = true;
        }

        // The flag is cleared before the calls, so the return runs only once per press.
        if (onClicked && !missionController.runningAnimation)
        {
            onClicked = false;
            finishedGui.ClickMissionsBack();
            finishedWidgetController.ShowWidget();
        }
    }
}
