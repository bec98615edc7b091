/*
 * The main menu's buy popup (MainMenuGUI.buypopupAnim; inactive in the view, with a UIWidget):
 * SetPrice, SetTitle and SetDescription write its labels (price, title, description). ComeIn
 * activates the popup and fades it up from transparent; GoOut fades it out and then deactivates
 * it. onFinishedAnimation runs once when either ends (at once when now is true) and is then
 * emptied. Its Buy and Cancel buttons reach MainMenuGUI.BuyConfirmBuy and BuyConfirmCancel.
 */
using UnityEngine;

public class BuyPopUpAnim : FadeAnimation
{
	public UILabel price;
	public UILabel title;
	public UILabel description;


	public void SetPrice(string text)
	{
		price.text = text;
	}

	public void SetTitle(string text)
	{
		title.text = text;
	}

	public void SetDescription(string text)
	{
		description.text = text;
	}

	public void ComeIn(bool now)
	{
		gameObject.SetActive(true);
		Fade(gameObject, true, now, FinishAnim);
	}

	public void GoOut(bool now)
	{
		Fade(gameObject, false, now, Hide);
	}

	private void Hide()
	{
		gameObject.SetActive(false);
		FinishAnim();
	}
}
