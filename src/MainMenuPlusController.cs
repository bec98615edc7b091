/*
 * Shows or hides the car upgrade button for the car chosen in the main menu and prices the
 * upgrade. The selected-car event only records a pending action, and Update carries it out once
 * the upgrade widget is not animating. When showing, the coin cost is the price gap to the next
 * car class plus the cost of all remaining tuning levels, and the gold cost is picked by tier. The
 * widget is then told which of the two costs the player can afford. UpgradeCar deducts both
 * amounts, while ShowPanel and HidePanel switch the tutorial swipe items.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using TranslationRelatedNames;

public class MainMenuPlusController : MonoBehaviour
{
    private enum Actions { 
        None,
        HideUpgradeButton,
        ShowUpgradeButton
    };

    public UpgradeButtonWidgetController upgradeWidgetController = null;
    private Coroutine upgradeActiveCorutine = null;
    private Actions action = Actions.None;
    private CarTuning selectedCar = null;
    public List<TutorialSwipeAnimationController> tutorialSwipeList = new List<TutorialSwipeAnimationController>();
    /// <summary>
    /// These defaults hold only until the first show recomputes both costs; UpgradeCar reads
    /// whatever the last show stored.
    /// </summary>
    private int upgradeMoney = 10000;
    private int upgradeReputation = 1000;

    void Awake()
    {
        MainMenuGUI.selectedCarEvent += SelectedCar;
        // The upgrade widget starts inactive until an owned car with a further class is selected.
        upgradeWidgetController.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        MainMenuGUI.selectedCarEvent -= SelectedCar;
    }

    /// <summary>
    /// Unowned cars hide the button. The ownership check uses the event's car, while the index
    /// comes from selectedCarID. The tier is selectedCarID / 10 plus the car's tierIncrement: ID 23
    /// with tierIncrement 1 gives 3, and the button shows only when 3 is below the number of car
    /// classes.
    /// </summary>
    private void SelectedCar(CarTuning selected)
    {
        if (Profile.Instance.data.playerCars.HasCar(selected.ID))
        {
            selectedCar = selected;
            int index = Profile.Instance.data.playerCars.GetIndex(Profile.Instance.data.playerCars.selectedCarID);

            int carClass = Profile.Instance.data.playerCars.selectedCarID / 10;
            // An index past the array or an empty slot hides the button before the tier is read
            // below.
            if (Profile.Instance.data.playerCars.cars.Length <= index || Profile.Instance.data.playerCars.cars[index] == null)
            {
                action = Actions.HideUpgradeButton;
                return;
            }

            int carclastier = Profile.Instance.data.playerCars.cars[index].tierIncrement + carClass;
            if (carclastier < CarClasses.Instance.carClasses.Count)
            {
                action = Actions.ShowUpgradeButton;
            }
            else
            {
                action = Actions.HideUpgradeButton;
            }
        }
        else
        {
            action = Actions.HideUpgradeButton;
        }
    }

    void Update()
    {
        switch (action)
        {
            case Actions.HideUpgradeButton:
                // Hiding waits until the widget is idle and active; while it is inactive the
                // action stays pending. Stopping the delayed coroutine keeps it from reactivating
                // the widget after the hide.
                if (upgradeWidgetController.runningAnimation == false && upgradeWidgetController.gameObject.activeSelf == true)
                {
                    upgradeWidgetController.HideWidget();
                    if (upgradeActiveCorutine != null)
                    {
                        StopCoroutine(upgradeActiveCorutine);
                        upgradeActiveCorutine = null;
                    }
                    action = Actions.None;
                }
                break;
            case Actions.ShowUpgradeButton:
                // Pricing waits for a frame on which the widget is active and runningAnimation is
                // false.
                if (upgradeWidgetController.gameObject.activeSelf == false)
                {
                    upgradeWidgetController.gameObject.SetActive(true);
                }
                if (upgradeWidgetController.runningAnimation == false && upgradeWidgetController.gameObject.activeSelf == true)
                {
                    // számítsuk ki az ár különbséget
                    int allTuningPrice = 0, max, min, nowLevel;
                    int index = Profile.Instance.data.playerCars.GetIndex(selectedCar.ID);
                    int carClass = Profile.Instance.data.playerCars.selectedCarID / 10;
                    int carclastier = Profile.Instance.data.playerCars.cars[index].tierIncrement + carClass;

                    // The coin cost starts as the price gap between class carclastier and the
                    // class below it; e.g. 50000 minus 30000 gives 20000. The gold index is
                    // clamped to 1 through the upgradeCosts length, so tier 0 uses the first entry
                    // and tiers past the end use the last.
                    upgradeMoney = CarSelection.Instance.cars[carclastier].tuning.CarPrice - CarSelection.Instance.cars[carclastier - 1].tuning.CarPrice;
                    int costTier = Mathf.Clamp(carclastier, 1, GameMode.upgradeCosts.Length);
                    upgradeReputation = GameMode.upgradeCosts[costTier - 1];
                    // Every tuning type is walked: Engine, Body and RunningGear add the prices for
                    // top speed, piston capacity and turn angle. For each, levels from nowLevel + 1
                    // up to max are summed; e.g. nowLevel 3 and max 5 adds levels 4 and 5.
                    for (int i = 0; i < System.Enum.GetNames(typeof(TuningType)).Length; i++)
                    {
                        CarSelection.Instance.tuning_manager.GetTunningIndexRange((TuningType)i, selectedCar, out min, out max, out nowLevel);
                        for (int j = nowLevel + 1; j <= max; j++)
                        {
                            if ((TuningType)i == TuningType.Engine)
                            {
                                allTuningPrice += TuningPrice.Instance.GetTopSpeedPriceForLevel(j);
                            }
                            else if ((TuningType)i == TuningType.Body)
                            {
                                allTuningPrice += TuningPrice.Instance.GetMaxPistonCapacityPriceForLevel(j);
                            }
                            else if ((TuningType)i == TuningType.RunningGear)
                            {
                                allTuningPrice += TuningPrice.Instance.GetMaxTurnAnglePriceForLevel(j);
                            }
                        }

                    }
                    if (upgradeWidgetController.gameObject.activeSelf == false)
                    {
                        upgradeWidgetController.gameObject.SetActive(true);
                    }
                    upgradeMoney += allTuningPrice;
                    // With 15000 coins and a cost of 20000 the money check fails; equal amounts
                    // count as affordable.
                    var notMoney = Profile.Data.total.coins - upgradeMoney < 0;
                    var notGold = Profile.Data.currentGold - upgradeReputation < 0;
                    upgradeWidgetController.ConfigureUpgradeButton(upgradeMoney, upgradeReputation, !notMoney, !notGold);
                    action = Actions.None;
                    // The widget is set active again 1.5 s later, unless a hide stops this
                    // coroutine first.
                    upgradeActiveCorutine = StartCoroutine(UpgradeWidgetSetActive());
                }
                break;
        }
    }

    IEnumerator UpgradeWidgetSetActive(bool enable = true)
    {
        yield return new WaitForSeconds(1.5f);
        upgradeWidgetController.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Spends the amounts from the last priced show: coins are subtracted from the profile
    /// directly, and gold is spent through SpendGold.
    /// </summary>
    public void UpgradeCar()
    {
        Profile.Data.total.coins -= upgradeMoney;
        Profile.Instance.SpendGold(upgradeReputation);
    }

    public void ShowPanel()
    {
        foreach (TutorialSwipeAnimationController item in tutorialSwipeList)
        {
            item.gameObject.SetActive(true);
        }
    }

    public void HidePanel()
    {
        // Hides the upgrade widget at once, without waiting for a running animation, and leaves
        // any pending action in place. The delayed coroutine is stopped, so it can't switch the
        // widget back on while the panel is hidden.
        if (upgradeActiveCorutine != null)
        {
            StopCoroutine(upgradeActiveCorutine);
            upgradeActiveCorutine = null;
        }
        upgradeWidgetController.HideWidget();
        foreach (TutorialSwipeAnimationController item in tutorialSwipeList)
        {
            item.gameObject.SetActive(false);
        }
    }
}
