// Stands in for the Google Play Games plug-in's GoogleGamesManager: the component that receives the plug-in's
// answers (given by GoogleGamesBinding at once) and raises them as static events.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleGamesManager : MonoBehaviour
{
	/// <summary>Status code of a successful answer (Google's STATUS_OK).</summary>
	public const int StatusOk = 0;

	/// <summary>Status code of an answer given because no player is signed in (Google's SIGN_IN_REQUIRED).</summary>
	public const int StatusNotSignedIn = 4;

	public static event Action<int, List<GoogleAchievement>> OnAchievementsLoaded;
	/// <summary>
	/// Nothing in this stub raises this event, unlike the plug-in, which raises it when leaderboard
	/// metadata loads.
	/// </summary>
	public static event Action<int, List<GoogleLeaderboard>> OnLeaderboardMetadataLoaded;
	public static event Action<int, List<GoogleLeaderboard>, List<GoogleLeaderboardScore>, int> OnLeaderboardScoresLoaded;

	internal static void AchievementsLoaded(int statusCode, List<GoogleAchievement> achievements)
	{
		if (OnAchievementsLoaded != null) OnAchievementsLoaded(statusCode, achievements);
	}

	internal static void LeaderboardScoresLoaded(int statusCode, List<GoogleLeaderboard> leaderboards, List<GoogleLeaderboardScore> scores, int page)
	{
		if (OnLeaderboardScoresLoaded != null) OnLeaderboardScoresLoaded(statusCode, leaderboards, scores, page);
	}
}
