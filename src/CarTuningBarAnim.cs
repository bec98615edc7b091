/*
 * Animates one tuning bar of the main menu (Engine, RunningGear, Body under CarTuningContainer;
 * each needs a UIWidget): ComeIn fades the bar up from transparent. HideSigns and ShowSigns fade
 * the bar's signs (signs: the widget of its level marks, the label MainMenuTuningBarAnimation
 * writes, a child of the bar) out and in. FlashLastSign lights the flash sprite laid over the
 * bar's last sign (flash, alpha 0 in the view) and fades it out, 1 + repeats times. SetPrice and
 * SetColors write and colour the bar's price label (price). Each finish list runs once when its
 * animation ends (at once when now is true) and is then emptied.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarTuningBarAnim : FadeAnimation
{
	public enum tColors
	{
		Normal,
		NotEnoughtMoney,
		Maximized,
		NotAvailable
	}

	public UIWidget signs;
	public UIWidget flash;
	public UILabel price;

	public List<EventDelegate> onFinishedSignsAnimation = new List<EventDelegate>();
	public List<EventDelegate> onFinishedFlashAnimation = new List<EventDelegate>();

	private int flashesLeft;

	public void ComeIn(bool now)
	{
		Fade(gameObject, true, now, FinishAnim);
	}

	public void HideSigns(bool now)
	{
		Fade(signs.gameObject, false, now, FinishSigns);
	}

	public void ShowSigns(bool now)
	{
		Fade(signs.gameObject, true, now, FinishSigns);
	}

	public void FlashLastSign(int repeats)
	{
		flashesLeft = repeats;
		Flash();
	}

	public void SetPrice(string text)
	{
		price.text = text;
	}

	/// <summary>
	/// Orange for a price the player can pay, red for one he cannot, green once maximized, and
	/// grey for a car he does not own.
	/// </summary>
	public void SetColors(tColors colors)
	{
		price.color = Color.white;
		switch (colors)
		{
		case tColors.Normal:
			price.gradientTop = new Color(1f, 0.85882354f, 0.24313726f);
			price.gradientBottom = new Color(1f, 0.4509804f, 0f);
			break;
		case tColors.NotEnoughtMoney:
			price.gradientTop = new Color(1f, 0.48235294f, 0.48235294f);
			price.gradientBottom = new Color(1f, 0f, 0f);
			break;
		case tColors.Maximized:
			price.gradientTop = new Color(0.7f, 1f, 0.5f);
			price.gradientBottom = new Color(0.2f, 0.75f, 0f);
			break;
		case tColors.NotAvailable:
			price.color = new Color(0.5f, 0.5f, 0.5f);
			price.gradientTop = Color.white;
			price.gradientBottom = Color.white;
			break;
		}
	}

	private void Flash()
	{
		flash.alpha = 1f;
		TweenAlpha tween = TweenAlpha.Begin(flash.gameObject, duration, 0f);
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, FlashDone, true);
	}

	private void FlashDone()
	{
		if (flashesLeft > 0)
		{
			flashesLeft--;
			Flash();
			return;
		}
		RunOnce(ref onFinishedFlashAnimation);
	}


	private void FinishSigns()
	{
		RunOnce(ref onFinishedSignsAnimation);
	}
}
