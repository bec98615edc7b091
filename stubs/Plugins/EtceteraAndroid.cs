// Stand-in for the Etcetera Android plug-in: records the immersive-mode request.
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>The mode last asked for.</summary>
	public static bool immersiveMode;
	/// <summary>How many times enableImmersiveMode was called.</summary>
	public static int immersiveModeCalls;

	public static void enableImmersiveMode(bool shouldEnable)
	{
		immersiveMode = shouldEnable;
		immersiveModeCalls++;
		Debug.Log("EtceteraAndroid: immersive mode " + (shouldEnable ? "on" : "off"));
	}
}
