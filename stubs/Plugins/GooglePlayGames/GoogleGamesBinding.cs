// Stands in for the Google Play Games plug-in's GoogleGamesBinding: a sign-in signs in the local player (the
// machine's user); what the game sends (scores, unlocked and incremented achievements) is kept for the run and
// written to the log, and the queries answer through GoogleGamesManager's events from what was kept. The game's
// achievements, as Google would hold them, are the ids the game's data registers (GamePlatformServicesData).
using System.Collections.Generic;
using UnityEngine;

public static class GoogleGamesBinding
{
	public enum TimeSpan
	{
		Daily,
		Weekly,
		AllTime,
	}

	public enum LeaderboardCollection
	{
		Public,
		Social,
	}

	// The game's achievements on Google: id, name, description, total steps (-1: a standard achievement).
	static readonly string[][] _kAchievements =
	{
		new[] { "achievement_console_achievement_01", "Console Achievement 01", "Reach the season achievement of a team.", "-1" },
		new[] { "achievement_console_achievement_02", "Console Achievement 02", "Reach the season achievements of 5 teams.", "-1" },
	};

	static bool _signedIn;
	static readonly Dictionary<string, int> _achievementSteps = new Dictionary<string, int>();
	static readonly Dictionary<string, long> _achievementTimes = new Dictionary<string, long>();
	static readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
	static readonly Dictionary<string, long> _scoreTimes = new Dictionary<string, long>();

	public static bool GetIsSignedIn()
	{
		return _signedIn;
	}

	/// <summary>The signed-in player's ID (the machine's user), null when nobody is signed in.</summary>
	public static string GetCurrentPlayerId()
	{
		return _signedIn ? "local:" + System.Environment.UserName : null;
	}

	/// <summary>The signed-in player's name (the machine's user), null when nobody is signed in.</summary>
	public static string GetCurrentPlayerDisplayName()
	{
		return _signedIn ? System.Environment.UserName : null;
	}

	public static void DoSignIn()
	{
		if (!_signedIn)
		{
			_signedIn = true;
			Debug.Log("Google Play Games: signed in as " + GetCurrentPlayerDisplayName());
		}
	}

	public static void DoLoadAchievements()
	{
		if (!_signedIn)
		{
			GoogleGamesManager.AchievementsLoaded(GoogleGamesManager.StatusNotSignedIn, new List<GoogleAchievement>());
			return;
		}
		List<GoogleAchievement> achievements = new List<GoogleAchievement>();
		foreach (string[] a in _kAchievements)
		{
			int totalSteps = int.Parse(a[3]);
			int steps;
			_achievementSteps.TryGetValue(a[0], out steps);
			long time;
			bool unlocked = _achievementTimes.TryGetValue(a[0], out time) && (totalSteps < 0 || steps >= totalSteps);
			achievements.Add(new GoogleAchievement(a[0], a[1], a[2], totalSteps < 0 ? 0 : 1, steps, totalSteps, unlocked, false, _achievementTimes.ContainsKey(a[0]) ? time : -1));
		}
		GoogleGamesManager.AchievementsLoaded(GoogleGamesManager.StatusOk, achievements);
	}

	/// <summary>The leaderboard with the local player's score on it, if one was submitted.</summary>
	public static void DoLoadTopScores(string leaderboardId, TimeSpan timeSpan, LeaderboardCollection collection, int maxResults, bool forceReload)
	{
		if (!_signedIn)
		{
			GoogleGamesManager.LeaderboardScoresLoaded(GoogleGamesManager.StatusNotSignedIn, new List<GoogleLeaderboard>(), new List<GoogleLeaderboardScore>(), 0);
			return;
		}
		List<GoogleLeaderboardScore> scores = new List<GoogleLeaderboardScore>();
		long score;
		if (_scores.TryGetValue(leaderboardId, out score) && maxResults > 0)
		{
			scores.Add(new GoogleLeaderboardScore(score.ToString(), score, _scoreTimes[leaderboardId], 1, new GooglePlayer(GetCurrentPlayerId(), GetCurrentPlayerDisplayName())));
		}
		GoogleGamesManager.LeaderboardScoresLoaded(GoogleGamesManager.StatusOk, new List<GoogleLeaderboard> { new GoogleLeaderboard(leaderboardId, leaderboardId) }, scores, 0);
	}

	/// <summary>Keeps the player's score of the leaderboard (the game sends its running totals).</summary>
	public static void DoSubmitScore(string leaderboardId, long score)
	{
		_scores[leaderboardId] = score;
		_scoreTimes[leaderboardId] = Now();
		Debug.Log("Google Play Games: score " + score + " submitted to " + leaderboardId);
	}

	public static void DoIncrementAchievement(string achievementId, int numSteps)
	{
		int steps;
		_achievementSteps.TryGetValue(achievementId, out steps);
		_achievementSteps[achievementId] = steps + numSteps;
		_achievementTimes[achievementId] = Now();
		Debug.Log("Google Play Games: achievement " + achievementId + " incremented by " + numSteps + " to " + (steps + numSteps));
	}

	public static void DoUnlockAchievement(string achievementId)
	{
		_achievementTimes[achievementId] = Now();
		Debug.Log("Google Play Games: achievement " + achievementId + " unlocked");
	}

	/// <summary>Google's leaderboard screen: the leaderboard's kept score goes to the log.</summary>
	public static void DoShowSingleLeaderboard(string leaderboardId)
	{
		long score;
		Debug.Log("Google Play Games: leaderboard " + leaderboardId + ": " + (_scores.TryGetValue(leaderboardId, out score) ? score.ToString() : "no score"));
	}

	/// <summary>Google's leaderboards screen: the kept scores go to the log.</summary>
	public static void DoShowAllLeaderboards()
	{
		foreach (KeyValuePair<string, long> pair in _scores)
		{
			DoShowSingleLeaderboard(pair.Key);
		}
	}

	// Milliseconds since year 1, as the game reads Google's timestamps (GamePlatformServicesManager).
	static long Now()
	{
		return System.DateTime.Now.Ticks / 10000;
	}
}
