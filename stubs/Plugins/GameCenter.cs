// Stand-in for the Game Center binding plug-in, a sign-in service that is not rebuilt: Game Center
// is never available and no player signs in. Calls that would show or report something only log.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sign-in attempt reports its failure at once, inside authenticateLocalPlayer, where the real
/// binding answers later from the device, so a handler added after the call never hears it; the
/// achievement events are never raised here.
/// </summary>
public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public class GameCenterAchievement
{
	public string identifier;
	public float percentComplete;
}

public class GameCenterAchievementMetadata
{
	public string identifier, description;
}

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;
	public static event Action<List<GameCenterAchievementMetadata>> achievementMetadataLoaded;

	internal static void Fail(string error)
	{
		if (playerFailedToAuthenticate != null) playerFailedToAuthenticate(error);
	}
}

public static class GameCenterBinding
{
	public static bool isGameCenterAvailable() { return false; }
	public static bool isPlayerAuthenticated() { return false; }
	public static void authenticateLocalPlayer()
	{
		Debug.Log("GameCenter: unavailable, no player signed in");
		GameCenterManager.Fail("Game Center is not available");
	}
	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope scope) { Debug.Log("GameCenter: leaderboard " + scope + " not shown"); }
	public static void showAchievements() { Debug.Log("GameCenter: achievements not shown"); }
	public static void reportScore(long score, string leaderboard) { Debug.Log("GameCenter: score " + score + " for " + leaderboard + " not reported"); }
	public static void reportAchievement(string id, float percent) { Debug.Log("GameCenter: achievement " + id + " not reported"); }
	public static void getAchievements() { Debug.Log("GameCenter: no achievements"); }
	public static void retrieveAchievementMetadata() { Debug.Log("GameCenter: no achievement metadata"); }
}
