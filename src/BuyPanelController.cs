/*
 * The buy panel: a popup with a title, a description and a price, whose buy button is off when
 * the purchase is not possible. Buying a car upgrade upgrades the selected car through the main
 * menu; buying a night race pays the entry, counts the attempt, sets the night race in the
 * profile and loads the Game Night scene through the loading screen. Cancel closes it.
 */
using System;
using UnityEngine;

public class BuyPanelController : MonoBehaviour
{
    public UIWidget panelWidget;
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UILabel priceLabel;
    public BoxCollider buyButton;
    public UISprite buyButtonSprite;

    private BuyPanelType type;

    private static BuyPanelController instance;

    public static BuyPanelController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BuyPanelController>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        panelWidget.gameObject.SetActive(false);
    }

    public void ShowPanel(bool disabled, BuyPanelType type, string price, string description, string title)
    {
        SoundManager.PlayPopupSound();
        this.type = type;
        titleLabel.text = title;
        descriptionLabel.text = description;
        priceLabel.text = price;
        buyButton.enabled = !disabled;
        buyButtonSprite.alpha = disabled ? 0.3f : 1f;
        panelWidget.gameObject.SetActive(true);
    }

    /// <summary>
    /// The buy button's handler.
    /// </summary>
    public void Buy()
    {
        SoundManager.PlayButtonTapSound();
        panelWidget.gameObject.SetActive(false);
        switch (type)
        {
            case BuyPanelType.CarUpgrade:
                GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponent<MainMenuGUI>().UpgradeCarNextTier();
                break;
            case BuyPanelType.NightRace:
                ProfileData data = Profile.Data;
                data.total.coins -= GameMode.nightRaceEntryCost;
                DailyEventController.Instance.IsNightRaceAvailable();
                data.nightRace.attemptsToday++;
                // The seed is the day's, so every attempt on a day races the same traffic.
                Profile.Instance.SetNightRace(true, DateTime.Today.Year * 1000 + DateTime.Today.DayOfYear, TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning));
                LevelLoader.LoadLevel(LevelLoader.GameNight);
                break;
        }
    }

    /// <summary>
    /// The cancel button's handler.
    /// </summary>
    public void Cancel()
    {
        SoundManager.PlayButtonTapSound();
        panelWidget.gameObject.SetActive(false);
    }
}
