/*
 * The skip popup of the missions panel: it offers to complete a current mission for its price in
 * gold. Buy spends the gold, completes the mission and refreshes the rows and the level; with too
 * little gold nothing is spent. Cancel closes it, and so does leaving the missions: it sits on the
 * missions widget, which goes off when they are left.
 */
using UnityEngine;

public class SkipMission : MonoBehaviour
{
    public UIWidget popup;
    public UILabel priceLabel;
    public UILabel descriptionLabel;
    public MissionWidgetController missionWidget;

    private int selectedSlot;

    /// <summary>
    /// The widget goes off at the start and whenever the missions are left.
    /// </summary>
    private void OnDisable()
    {
        popup.gameObject.SetActive(false);
    }

    /// <summary>
    /// missionNumber is the row, 1 to 3.
    /// </summary>
    public void SelectMission(int missionNumber)
    {
        Mission mission = MissionContainer.currentMissions[missionNumber - 1];
        if (mission == null)
        {
            return;
        }
        selectedSlot = missionNumber - 1;
        priceLabel.text = "§" + mission.skipPrice;
        descriptionLabel.text = mission.missionText;
        popup.gameObject.SetActive(true);
    }

    /// <summary>
    /// The buy button's handler.
    /// </summary>
    public void Buy()
    {
        SoundManager.PlayButtonTapSound();
        int price = MissionContainer.currentMissions[selectedSlot].skipPrice;
        if (Profile.Data.currentGold < price)
        {
            return;
        }
        Profile.Instance.SpendGold(price);
        MissionContainer.CompleteMission(selectedSlot);
        missionWidget.UpdateMissionPanel();
        popup.gameObject.SetActive(false);
    }

    /// <summary>
    /// The cancel button's handler.
    /// </summary>
    public void Cancel()
    {
        SoundManager.PlayButtonTapSound();
        popup.gameObject.SetActive(false);
    }
}
