/*
 * Drives the upgrade button, which shows its price in money and reputation with thousands grouping
 * and colours each amount orange when affordable and red when not. The button's collider stays off
 * from Awake until ConfigureUpgradeButton reports that both currencies suffice. Start registers
 * the button and its in and out sprites with the base animation controller.
 */
using UnityEngine;
using System.Globalization;

public class UpgradeButtonWidgetController : MainWidgetAnimationController
{
    public UIWidget upgradeButton;
    public UISprite upgradeButtonIn;
    public UISprite upgradeButtonOut;
    public UILabel money;
    public UILabel reputation;
    public UILabel moneyCurrency;
    public UILabel reputationCurrency;

    BoxCollider buttonCollider;

    private Color gradientTop_Red = new Color(1, 0.48235294f, 0.48235294f);
    private Color gradientBottom_Red = new Color(1, 0, 0);
    private Color gradientTop_Orange = new Color(1, 0.85882354f, 0.24313726f);
    private Color gradientBottom_Orange = new Color(1, 0.4509804f, 0);

    // Use this for initialization
    public void Awake ()
    {
        buttonCollider = upgradeButton.GetComponent<BoxCollider>();
        // Keeps the button unclickable until the first ConfigureUpgradeButton call.
        buttonCollider.enabled = false;
    }

	// Use this for initialization
	void Start () {
		Initialize();
        AddItem(upgradeButton, upgradeButtonIn, upgradeButtonOut);
        SetDimensions(true, false);
	}
	
    public void ConfigureUpgradeButton(int cost, int gold, bool moneyOk, bool reputationOk)
    {
        // Clicks are accepted only when both money and reputation cover the cost.
        buttonCollider.enabled = moneyOk && reputationOk;
        // Icelandic culture groups digits with a period, so 12500 is shown as 12.500.
        money.text = cost.ToString("#,0", new CultureInfo("is-IS"));
        reputation.text = gold.ToString("#,0", new CultureInfo("is-IS"));
        // The base colour is set to white so the orange or red gradient shows unchanged.
        money.color = Color.white;
        money.gradientTop = moneyOk ? gradientTop_Orange : gradientTop_Red;
        money.gradientBottom = moneyOk ? gradientBottom_Orange : gradientBottom_Red;
        moneyCurrency.color = Color.white;
        moneyCurrency.gradientTop = moneyOk ? gradientTop_Orange : gradientTop_Red;
        moneyCurrency.gradientBottom = moneyOk ? gradientBottom_Orange : gradientBottom_Red;
        reputation.color = Color.white;
        reputation.gradientTop = reputationOk ? gradientTop_Orange : gradientTop_Red;
        reputation.gradientBottom = reputationOk ? gradientBottom_Orange : gradientBottom_Red;
        reputationCurrency.color = Color.white;
        reputationCurrency.gradientTop = reputationOk ? gradientTop_Orange : gradientTop_Red;
        reputationCurrency.gradientBottom = reputationOk ? gradientBottom_Orange : gradientBottom_Red;
    }

}
