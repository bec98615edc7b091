/*
 * On press down, plays the tap sound and opens the buy panel as a car upgrade purchase, passing
 * three localized texts for its button label, description and label.
 */
using UnityEngine;

using TranslationRelatedNames;

public class MainMenuPlusUpgradeButton : MonoBehaviour
{
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            SoundManager.PlayButtonTapSound();
            BuyPanelController.Instance.ShowPanel(false, BuyPanelType.CarUpgrade, Localization.Get("MainMenuPlusPanel.Upgrade Buy Button Label"),
                Localization.Get("MainMenuPlusPanel.Upgrade Buy Description"), Localization.Get("MainMenuPlusPanel.Upgrade Buy Label"));
        }
    }
}
