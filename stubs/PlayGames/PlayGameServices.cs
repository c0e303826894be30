// Stand-in for the Google Play games plug-in (PlayGameServices, GPGManager): sign-in answers on a
// later frame; leaderboard and achievement calls print and the achievements are kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope { Unknown, Today, ThisWeek, AllTime }

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void Succeeded(string user) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(user); }
	internal static void Failed(string error) { if (authenticationFailedEvent != null) authenticationFailedEvent(error); }
}

public static class PlayGameServices
{
	/// <summary>Whether the next sign-in fails (a test's setting).</summary>
	public static bool FailSignIn;
	private static bool signedIn;
	public static readonly Dictionary<string, int> Achievements = new Dictionary<string, int>();

	public static void authenticate()
	{
		Debug.Log("playgames: authenticate");
		Host.Later(() =>
		{
			signedIn = !FailSignIn;
			if (signedIn) GPGManager.Succeeded("player"); else GPGManager.Failed("sign-in refused");
		});
	}

	public static bool isSignedIn() { return signedIn; }

	public static void signOut()
	{
		Debug.Log("playgames: signOut");
		signedIn = false;
	}

	/// <summary>
	/// Prints only and shows no screen, while the plug-in opens the native Play Games leaderboard
	/// view for that id and time scope.
	/// </summary>
	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Debug.Log("playgames: showLeaderboard(" + leaderboardId + ", " + timeScope + ")");
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Debug.Log("playgames: unlockAchievement(" + achievementId + ")");
		Achievements[achievementId] = 1;
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Debug.Log("playgames: incrementAchievement(" + achievementId + ", " + numSteps + ")");
		int n;
		Achievements.TryGetValue(achievementId, out n);
		Achievements[achievementId] = n + numSteps;
	}
}
