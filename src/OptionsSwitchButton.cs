/*
 * On press down, outside a main menu animation, plays the tap sound and flips the SwitchAnim on
 * the same object, which is fetched once in Awake.
 */
using UnityEngine;

public class OptionsSwitchButton : MonoBehaviour
{
    private SwitchAnim switchAnim = null;

    void Awake()
    {
        switchAnim = GetComponent<SwitchAnim>();
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (MainMenuGUI.isRunningAnimation())
                return;

            SoundManager.PlayButtonTapSound();

            switchAnim.Switch();
        }
    }
}
