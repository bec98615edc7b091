/*
 * On press, restores normal time speed, plays the tap sound, resets the car class selection and
 * loads the main menu.
 */
using UnityEngine;

public class PauseMenuQuitButton : MonoBehaviour
{
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Set before loading, so the next scene runs at normal speed whatever the current time
            // scale is.
            Time.timeScale = 1f;
            SoundManager.PlayButtonTapSound();

            CarClasses.loadClass = -1;
            LevelLoader.LoadLevel(LevelLoader.MainMenu);
        }
    }
}
