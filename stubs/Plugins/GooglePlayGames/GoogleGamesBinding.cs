// Stands in for the Google Play Games plug-in's GoogleGamesBinding: no Google account here, so nobody is ever
// signed in; sign-in attempts fail and queries answer through GoogleGamesManager's events with a failure status.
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

	public static bool GetIsSignedIn()
	{
		return false;
	}

	/// <summary>The signed-in player's ID: none.</summary>
	public static string GetCurrentPlayerId()
	{
		return null;
	}

	/// <summary>The signed-in player's name: none.</summary>
	public static string GetCurrentPlayerDisplayName()
	{
		return null;
	}

	public static void DoSignIn()
	{
		GoogleGamesManager.SignInFailed();
	}

	public static void DoLoadAchievements()
	{
		GoogleGamesManager.AchievementsLoaded(GoogleGamesManager.StatusNotSignedIn, new System.Collections.Generic.List<GoogleAchievement>());
	}

	public static void DoLoadTopScores(string leaderboardId, TimeSpan timeSpan, LeaderboardCollection collection, int maxResults, bool forceReload)
	{
		GoogleGamesManager.LeaderboardScoresLoaded(GoogleGamesManager.StatusNotSignedIn, new System.Collections.Generic.List<GoogleLeaderboard>(), new System.Collections.Generic.List<GoogleLeaderboardScore>(), 0);
	}

	/// <summary>Not signed in: the score is not submitted.</summary>
	public static void DoSubmitScore(string leaderboardId, long score)
	{
	}

	/// <summary>Not signed in: no progress is recorded.</summary>
	public static void DoIncrementAchievement(string achievementId, int numSteps)
	{
	}

	/// <summary>Not signed in: nothing is unlocked.</summary>
	public static void DoUnlockAchievement(string achievementId)
	{
	}

	/// <summary>Not signed in: no leaderboard screen opens.</summary>
	public static void DoShowSingleLeaderboard(string leaderboardId)
	{
	}

	/// <summary>Not signed in: no leaderboard screen opens.</summary>
	public static void DoShowAllLeaderboards()
	{
	}
}
