/*
 * Animates the paint page's container (CarPaintContainer, which needs a UIWidget): ComeIn fades it
 * up from transparent. onFinishedAnimation runs once when the fade ends (at once when now is true)
 * and is then emptied.
 */
using UnityEngine;

public class CarPaintContainerAnim : FadeAnimation
{
	public void ComeIn(bool now)
	{
		Fade(gameObject, true, now, FinishAnim);
	}
}
