/*
 * Debug button that ends the race as finished when pressed during a night race; it does nothing
 * otherwise.
 */
using UnityEngine;

public class DebugCompleteNightRaceButton : MonoBehaviour {
    void OnPress(bool isDown) {
        if(isDown && !object.ReferenceEquals(GameMode.Instance, null) && GameMode.Instance.nightRaceConfig.nightRace) {
            GameMode.Instance.GameOver(GameMode.eGameOverReason.Finished);
        }
    }
}
