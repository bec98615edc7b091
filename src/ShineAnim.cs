/*
 * A shine on the purchase button (on PurchaseCar): while enabled, the shine sprite (shine, a child
 * of the button, alpha 0 in the view) sweeps across the button from left to right, sweepWidth wide,
 * and then waits. A sweep takes 1 / animSpeed seconds and the wait between sweeps waitingSpeed
 * seconds; the first sweep starts when it is enabled. Disabled, the shine is hidden.
 */
using UnityEngine;

public class ShineAnim : MonoBehaviour
{
	public UIWidget shine;
	public float sweepWidth = 300f;
	public float waitingSpeed = 5f;
	public float animSpeed = 1f;

	private bool shineEnabled = false;
	private bool sweeping = false;
	private float nextSweep;
	private float sweepStart;

	public void SetEnabled(bool enable)
	{
		shineEnabled = enable;
		sweeping = false;
		shine.alpha = 0f;
		nextSweep = Time.time;
	}

	public void SetWaitingSpeed(float seconds)
	{
		waitingSpeed = seconds;
	}

	public void SetAnimSpeed(float speed)
	{
		animSpeed = speed;
	}

	void Update()
	{
		if (!shineEnabled)
			return;

		if (!sweeping)
		{
			if (Time.time < nextSweep)
				return;
			sweeping = true;
			sweepStart = Time.time;
			shine.alpha = 1f;
		}

		float t = (Time.time - sweepStart) * animSpeed;
		Vector3 pos = shine.transform.localPosition;
		shine.transform.localPosition = new Vector3(Mathf.Lerp(-sweepWidth / 2f, sweepWidth / 2f, t), pos.y, pos.z);
		if (t >= 1f)
		{
			sweeping = false;
			shine.alpha = 0f;
			nextSweep = Time.time + waitingSpeed;
		}
	}
}
