using UnityEngine;

public class AchievementsButton : MonoBehaviour
{
    private const string androidSpriteName = "games_achievements_green";
    private const string iosSpriteName = "menu_content_options_icon_gamecenter";

    public UISprite icon = null;

    void Awake() {
        #if UNITY_ANDROID
        icon.spriteName = androidSpriteName;
        #elif UNITY_IOS
        icon.spriteName = iosSpriteName;
        #endif
    }

    void OnPress(bool isDown)
    {
        if (isDown) {
            SoundManager.PlayButtonTapSound();

            Social.Instance.IsConnected(delegate(bool connected) {
                if (connected) {
                    Social.Instance.ShowAchievements();
                    FlurryEventManager.LogEvent("Show_Achievements");
                }
                else {
                    MessagePanelController.Instance.ShowMessege(Localization.Get("MessagePanel.Connection Error Title String"), Localization.Get("MessagePanel.Connection Error Description String"));
                }
            });
        }
    }
}
