/*
 * The results screen's more-games button: a tap opens the games page at url.
 *
 * The view sets url.
 */
using UnityEngine;

public class OurGamesButton : MonoBehaviour
{
    public string url = "https://play.google.com/store/apps";

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            SoundManager.PlayButtonTapSound();
            Application.OpenURL(url);
        }
    }
}
