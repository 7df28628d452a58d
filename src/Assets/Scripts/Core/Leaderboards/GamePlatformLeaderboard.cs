using System.Collections.Generic;

/// <summary>
/// GameCenter Leader board object containing all the data given to the plugin for the 
/// callback upon retrieving.
/// </summary>
public class GamePlatformLeaderboard
{
	/// <summary>
	/// The leaderboard identifier.
	/// </summary>
	public string LeaderboardId;

	/// <summary>
	/// The description of the Leaderboard
	/// </summary>
	public string Title;

	/// <summary>
	/// Not used in this version.
	/// </summary>
	public string Text;

	/// <summary>
	/// The parsed scores obtained from the loadScores call.
	/// </summary>
	public List<GamePlatformScore> Scores = new List<GamePlatformScore>();

	/// <summary>
	/// The parsed scores of your friends obtained from the loadFriendsScores call.
	/// </summary>
	public List<GamePlatformScore> FriendsScore = new List<GamePlatformScore>();

	/// <summary>
	/// Setup a Leaderboard callback package
	/// </summary>
	public GamePlatformLeaderboard()
	{
		// Both constructors go through Init, so the id and title are set in one place. This one
		// leaves them empty rather than null.
		Init(string.Empty, string.Empty);
	}

	/// <summary>
	/// Setup a ScoreLeaderboard callback package
	/// </summary>
	/// <param name="leaderboardId">Leaderboard identifier.</param>
	/// <param name="title">Title of the leaderboard.</param>
	public GamePlatformLeaderboard(string leaderboardId, string title)
	{
		Init(leaderboardId, title);
	}

	/// <summary>
	/// Only sets the id and title; the score lists keep their field initialisers and are never null
	/// after construction.
	/// </summary>
	void Init(string leaderboardId, string title)
	{
		LeaderboardId = leaderboardId;
		Title = title;
	}

	/// <summary>
	/// The score lists are not included in the text.
	/// </summary>
	public override string ToString()
	{
		return string.Format("<Leaderboard> LeaderboardId: {0}, Title: {1}",
			LeaderboardId, Title);
	}
}
