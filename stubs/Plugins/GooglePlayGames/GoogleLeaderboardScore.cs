// Stands in for the Google Play Games plug-in's GoogleLeaderboardScore (and GooglePlayer, the holder of a score):
// one score of a leaderboard as Google reports it.
public class GoogleLeaderboardScore
{
	readonly string _displayScore;
	readonly long _rawScore;
	readonly long _timestampMillis;
	readonly long _rank;
	readonly GooglePlayer _scoreHolder;

	public GoogleLeaderboardScore(string displayScore, long rawScore, long timestampMillis, long rank, GooglePlayer scoreHolder)
	{
		_displayScore = displayScore;
		_rawScore = rawScore;
		_timestampMillis = timestampMillis;
		_rank = rank;
		_scoreHolder = scoreHolder;
	}

	public string GetDisplayScore() { return _displayScore; }
	public long GetRawScore() { return _rawScore; }
	public long GetTimestampMillis() { return _timestampMillis; }
	public long GetRank() { return _rank; }
	public GooglePlayer GetScoreHolder() { return _scoreHolder; }
	public string GetScoreHolderDisplayName() { return _scoreHolder != null ? _scoreHolder.GetDisplayName() : null; }
}

public class GooglePlayer
{
	readonly string _playerId;
	readonly string _displayName;

	public GooglePlayer(string playerId, string displayName)
	{
		_playerId = playerId;
		_displayName = displayName;
	}

	public string GetPlayerId() { return _playerId; }
	public string GetDisplayName() { return _displayName; }
}
