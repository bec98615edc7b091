/*
 * Animates the main menu's car view (on "Main Widget/CarContainer/CarViewContainer", which needs a
 * UIWidget): ComeIn fades it up from transparent and GoOut fades it out. The purchase button
 * (purchaseButton: PurchaseCar, inactive in the view) is shown by ComeInPurchaseButton, which
 * activates and fades it in, and hidden by GoOutPurchaseButton, which fades it out and deactivates
 * it, so a hidden button takes no taps. ShowLevelUnlock shows the lock (levelLock, inactive in the
 * view) with the required level on levelLabel. Each finish list runs once when its animation ends
 * (at once when now is true) and is then emptied.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarViewContainerAnim : FadeAnimation
{
	public UIWidget purchaseButton;
	public GameObject levelLock;
	public UILabel levelLabel;

	/// <summary>
	/// The purchase button's own finish list.
	/// </summary>
	public List<EventDelegate> onFinishedAnimationPB = new List<EventDelegate>();

	/// <summary>
	/// Set as soon as the button is asked to come in, cleared as soon as it is asked to go out.
	/// </summary>
	public bool isPurchaseButtonVisible { get; private set; }

	public void ComeIn(bool now)
	{
		Fade(gameObject, true, now, FinishAnim);
	}

	public void GoOut(bool now)
	{
		Fade(gameObject, false, now, FinishAnim);
	}

	public void ComeInPurchaseButton(bool now)
	{
		isPurchaseButtonVisible = true;
		purchaseButton.gameObject.SetActive(true);
		Fade(purchaseButton.gameObject, true, now, FinishAnimPB);
	}

	public void GoOutPurchaseButton(bool now)
	{
		isPurchaseButtonVisible = false;
		Fade(purchaseButton.gameObject, false, now, HidePurchaseButton);
	}

	public void ShowLevelUnlock(int level)
	{
		levelLabel.text = level.ToString();
		levelLock.SetActive(true);
	}

	public void HideLevelUnlock()
	{
		levelLock.SetActive(false);
	}


	private void HidePurchaseButton()
	{
		purchaseButton.gameObject.SetActive(false);
		FinishAnimPB();
	}

	private void FinishAnimPB()
	{
		RunOnce(ref onFinishedAnimationPB);
	}
}
