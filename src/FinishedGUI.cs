/*
 * The results screen, on the Finish panel's main widget beside its FinishedWidgetController.
 * ShowResults (from GameMode.GameOver) fills in the race's distance in yards, its time and the
 * reason it ended, and brings in the main widget and the "FinishReason Widget"; its level-up ring
 * draws the player's level as it was before the race, and when the race beats the best race the
 * record confetti plays until the results go. LevelUp (from GameMode.GameOver) then fills the ring
 * once for each mission that the race completed, one after the other. ClickMissions
 * sends the finish widget out and then opens the Mission panel and its MissionWidgetController
 * widget; ClickMissionsBack (from InGameResultsBackButton, which then shows the finish widget
 * again) closes the Mission panel and brings the reason back. ClickMainMenu returns to the menu.
 *
 * The view sets distanceLabel and timeLabel, and binds the missions and menu buttons' UIButton
 * onClick to ClickMissions and ClickMainMenu. The reason goes on the first UILabel in the Finish
 * panel's "FinishReason Widget" (found by that name, as the loader finds it), as the text of the
 * localization key "ResultsPanel.FinishReason." followed by the reason's name.
 */
using System.Collections;
using UnityEngine;

public class FinishedGUI : MonoBehaviour
{
    public static FinishedGUI instance;

    public UILabel distanceLabel;
    public UILabel timeLabel;

    private FinishedWidgetController finishedWidgetController;
    private RecordAnimation recordAnimation;

    private UIWidget finishReasonWidget
    {
        get { return GameUIPanels.GetWitget(GameUIPanels.GetPanel(PanelName.Finish_Panel), "FinishReason Widget"); }
    }

    private void Awake()
    {
        instance = this;
        finishedWidgetController = GetComponent<FinishedWidgetController>();
        recordAnimation = GetComponent<RecordAnimation>();
    }

    public void ShowResults(GameMode.eGameOverReason reason)
    {
        distanceLabel.text = GameMode.Instance.raceStats.yards.ToString();
        timeLabel.text = GUIRoot.FormatTime_2M_2S_1m(GameMode.Instance.raceStats.time);
        finishReasonWidget.GetComponentInChildren<UILabel>(true).text = Localization.Get("ResultsPanel.FinishReason." + reason);

        gameObject.SetActive(true);
        finishReasonWidget.gameObject.SetActive(true);
        finishedWidgetController.ShowWidget();

        ProfileData data = Profile.Instance.data;
        MissionDoneContainerLevelUpAnimation ring = MissionDoneContainerLevelUpAnimation.Instance;
        ring.actualGuiLevelNumber = data.playerLevel;
        ring.actualGuiCompletedMissionsCount = data.completedMissionsCount;
        ring.actualGuiSliderValue = data.completedMissionsCount / (float)Profile.getRequirementsForNextLevel(data.playerLevel);
        ring.Init();
        if (GameMode.Instance.raceStats.distance > data.total.bestDistance)
        {
            recordAnimation.PlayConfettiFx();
        }
    }

    public void LevelUp(int completedMissions)
    {
        StartCoroutine(FillLevelRing(completedMissions));
    }

    private IEnumerator FillLevelRing(int completedMissions)
    {
        for (int i = 0; i < completedMissions; i++)
        {
            MissionDoneContainerLevelUpAnimation.Instance.LevelUp();
            // LevelUp fills the ring over 2 s by default; the next fill starts after it.
            yield return new WaitForSeconds(2.1f);
        }
    }

    public void ClickMissions()
    {
        SoundManager.PlayButtonTapSound();
        recordAnimation.StopConfettiFx();
        finishReasonWidget.gameObject.SetActive(false);
        finishedWidgetController.HideWidget();
        StartCoroutine(OpenMissions());
    }

    private IEnumerator OpenMissions()
    {
        while (OldMainWidgetAnimationController.runningAnimation)
        {
            yield return null;
        }
        UIPanel missionPanel = GameUIPanels.GetPanel(PanelName.Mission_Panel);
        missionPanel.gameObject.SetActive(true);
        // Enabling the widget runs its show animation.
        GameUIPanels.GetMainWitget(missionPanel).gameObject.SetActive(true);
    }

    public void ClickMissionsBack()
    {
        GameUIPanels.GetPanel(PanelName.Mission_Panel).gameObject.SetActive(false);
        finishReasonWidget.gameObject.SetActive(true);
    }

    public void ClickMainMenu()
    {
        SoundManager.PlayButtonTapSound();
        recordAnimation.StopConfettiFx();
        LevelLoader.LoadLevel(LevelLoader.MainMenu);
    }
}
