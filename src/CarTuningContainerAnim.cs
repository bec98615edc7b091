/*
 * Animates the tuning page's container (CarTuningContainer, which needs a UIWidget): ComeIn fades
 * it up from transparent, over duration or at once when now is true.
 */
using UnityEngine;

public class CarTuningContainerAnim : FadeAnimation
{
	public void ComeIn(bool now)
	{
		Fade(gameObject, true, now, FinishAnim);
	}
}
