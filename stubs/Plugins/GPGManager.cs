// Stand-in for the Play Game Services plug-in's event hub: the native side's callbacks raise its events.
using System;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	/// <summary>Signs the player in with userId (also the local player's name) and raises authenticationSucceededEvent.</summary>
	public static void authenticationSucceeded(string userId)
	{
		PlayGameServices.SignIn(userId);
		Action<string> handler = authenticationSucceededEvent;
		if (handler != null) handler(userId);
	}

	public static void authenticationFailed(string error)
	{
		Action<string> handler = authenticationFailedEvent;
		if (handler != null) handler(error);
	}
}
