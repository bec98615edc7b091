/*
 * On press down, outside a main menu animation, plays the tap sound and sets the control mode to
 * swipe or tap according to this button's swipe field.
 */
using UnityEngine;

public class OptionsTapAndSwipeButton : MonoBehaviour
{
    public SwipeOrTapController control = null;
    public bool swipe = true;

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (MainMenuGUI.isRunningAnimation())
                return;

            SoundManager.PlayButtonTapSound();

            control.ChangeSwipeControl(swipe);
        }
    }
}
