/*
 * On press down, plays the tap sound and passes this button's mission number to the skip popup.
 */
using UnityEngine;

public class MissionSkipPopupButton : MonoBehaviour {
    public SkipMission skipMission;

    public int missionNumber;

    void OnPress(bool isDown) {
        if (isDown) {
            SoundManager.PlayButtonTapSound();
            skipMission.SelectMission(missionNumber);
        }
    }
}
