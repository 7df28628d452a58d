// Stands in for the Google Play Games plug-in's GoogleLeaderboard: a leaderboard's description as Google reports it.
public class GoogleLeaderboard
{
	readonly string _leaderboardId;
	readonly string _displayName;

	public GoogleLeaderboard(string leaderboardId, string displayName)
	{
		_leaderboardId = leaderboardId;
		_displayName = displayName;
	}

	public string GetLeaderboardId() { return _leaderboardId; }
	public string GetDisplayName() { return _displayName; }
}
