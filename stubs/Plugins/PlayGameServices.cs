// Stand-in for the Play Game Services Android plug-in: no sign-in service here; records what the game sends.
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	/// <summary>One submitted score.</summary>
	public class SubmittedScore
	{
		public string leaderboardId;
		public long score;
		public string tag;
	}

	/// <summary>The signed-in player's id (also shown as the name); null while signed out.</summary>
	public static string signedInPlayerId;
	public static int authenticateCalls;
	public static int reloadCalls;
	public static int showAchievementsCalls;
	public static int showLeaderboardsCalls;
	static List<SubmittedScore> mSubmittedScores;
	public static List<SubmittedScore> submittedScores
	{
		get { return mSubmittedScores ?? (mSubmittedScores = new List<SubmittedScore>()); }
	}
	static List<string> mUnlockedAchievements;
	public static List<string> unlockedAchievements
	{
		get { return mUnlockedAchievements ?? (mUnlockedAchievements = new List<string>()); }
	}

	/// <summary>No account is available here, so this answers through GPGManager.authenticationFailedEvent
	/// (nothing is raised when a test has already signed the player in).</summary>
	public static void authenticate()
	{
		authenticateCalls++;
		if (isSignedIn()) return;
		GPGManager.authenticationFailed("No Google account is available on this device");
	}

	public static bool isSignedIn()
	{
		return signedInPlayerId != null;
	}

	public static void reloadAchievementAndLeaderboardData()
	{
		reloadCalls++;
	}

	/// <summary>The local player; name and playerId are "" while signed out.</summary>
	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		GPGPlayerInfo info = new GPGPlayerInfo();
		info.name = signedInPlayerId ?? "";
		info.playerId = signedInPlayerId ?? "";
		return info;
	}

	public static void submitScore(string leaderboardId, long score, string tag)
	{
		SubmittedScore s = new SubmittedScore();
		s.leaderboardId = leaderboardId;
		s.score = score;
		s.tag = tag;
		submittedScores.Add(s);
		Debug.Log("PlayGameServices: score " + score + " to " + leaderboardId);
	}

	public static void showAchievements()
	{
		showAchievementsCalls++;
	}

	public static void showLeaderboards()
	{
		showLeaderboardsCalls++;
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		unlockedAchievements.Add(achievementId);
		Debug.Log("PlayGameServices: achievement " + achievementId + " unlocked");
	}

	internal static void SignIn(string userId)
	{
		signedInPlayerId = userId ?? "";
	}
}
