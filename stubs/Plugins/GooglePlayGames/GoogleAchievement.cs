// Stands in for the Google Play Games plug-in's GoogleAchievement: one achievement as Google reports it
// (GoogleGamesBinding reports the game's achievements with what the game unlocked).
public class GoogleAchievement
{
	readonly string _achievementId;
	readonly string _name;
	readonly string _description;
	readonly int _achievementType;
	readonly int _currentSteps;
	readonly int _totalSteps;
	readonly bool _unlocked;
	readonly bool _hidden;
	readonly long _lastUpdatedTimestamp;

	public GoogleAchievement(string achievementId, string name, string description, int achievementType, int currentSteps, int totalSteps, bool unlocked, bool hidden, long lastUpdatedTimestamp)
	{
		_achievementId = achievementId;
		_name = name;
		_description = description;
		_achievementType = achievementType;
		_currentSteps = currentSteps;
		_totalSteps = totalSteps;
		_unlocked = unlocked;
		_hidden = hidden;
		_lastUpdatedTimestamp = lastUpdatedTimestamp;
	}

	public string GetAchievementId() { return _achievementId; }
	public string GetName() { return _name; }
	public string GetDescription() { return _description; }

	/// <summary>0 for a standard achievement, 1 for an incremental one.</summary>
	public int GetAchievementType() { return _achievementType; }

	public int GetCurrentSteps() { return _currentSteps; }
	public int GetTotalSteps() { return _totalSteps; }
	public bool IsUnlocked() { return _unlocked; }
	public bool IsHidden() { return _hidden; }

	/// <summary>Milliseconds of the last update, -1 if never.</summary>
	public long GetLastUpdatedTimestamp() { return _lastUpdatedTimestamp; }
}
