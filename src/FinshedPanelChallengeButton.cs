/*
 * On press, plays the tap sound and asks the social service whether it is connected. The answer
 * comes back through a callback, and when not connected a localized connection-error message is
 * shown.
 */
using UnityEngine;

public class FinshedPanelChallengeButton : MonoBehaviour
{

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            SoundManager.PlayButtonTapSound();
            Social.Instance.IsConnected((connected) => 
                { 
                    if (connected) 
                    {
                    }
                    else { MessagePanelController.Instance.ShowMessege(Localization.Get("MessagePanel.Connection Error Title String"), Localization.Get("MessagePanel.Connection Error Description String")); }
                }
            );
        }
    }
}
