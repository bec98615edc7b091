/*
 * The choice between swipe and tap steering, on the options panel and on the race's control chooser.
 * ChangeSwipeControl saves it in the profile (playerSetup.swipe_control: 1 swipe, 0 tap) and shows
 * it on the two buttons, swipeButton and tapButton: the chosen one gets selectedSprite, the other
 * normalSprite (both normalSprite while nothing is chosen yet). At start it shows the saved choice.
 */
using UnityEngine;

public class SwipeOrTapController : MonoBehaviour
{
	public UISprite swipeButton;
	public UISprite tapButton;
	public string selectedSprite = "menu_options_button_selected";
	public string normalSprite = "menu_options_button";

	void Start()
	{
		Show();
	}

	public void ChangeSwipeControl(bool swipe)
	{
		Profile.Instance.data.playerSetup.swipe_control = swipe ? 1 : 0;
		Profile.Save();
		Show();
	}

	private void Show()
	{
		int control = Profile.Instance.data.playerSetup.swipe_control;
		swipeButton.spriteName = control == 1 ? selectedSprite : normalSprite;
		tapButton.spriteName = control == 0 ? selectedSprite : normalSprite;
	}
}
