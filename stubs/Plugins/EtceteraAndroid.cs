// Stand-in for the Etcetera Android plug-in: records the immersive-mode request and each image
// handed to the native share, and reports that share done, as the device's share sheet does.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>The mode last asked for.</summary>
	public static bool immersiveMode;
	/// <summary>How many times enableImmersiveMode was called.</summary>
	public static int immersiveModeCalls;
	static List<string> mSharedImages;
	/// <summary>The path of each image shared, in order.</summary>
	public static List<string> sharedImages
	{
		get { return mSharedImages ?? (mSharedImages = new List<string>()); }
	}

	public static void enableImmersiveMode(bool shouldEnable)
	{
		immersiveMode = shouldEnable;
		immersiveModeCalls++;
		Debug.Log("EtceteraAndroid: immersive mode " + (shouldEnable ? "on" : "off"));
	}

	public static void shareImageWithNativeShareIntent(string pathToImage, string chooserText)
	{
		sharedImages.Add(pathToImage);
		Debug.Log("EtceteraAndroid: " + chooserText + " " + pathToImage + ": shared");
	}
}
