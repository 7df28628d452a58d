// @file    GamePlatformAchievement.cs

using System; // DateTime

/// <summary>
/// Plain data for one platform achievement. Nothing here keeps CompletionRatio, the step counts and
/// IsUnlocked consistent; each is set separately by whoever fills it.
/// </summary>
public class GamePlatformAchievement
{
	public string       Identifier;
	public string       Title;
	public string       UnachievedDescription;
	public string       AchievedDescription;
	public double       CompletionRatio;     // The completion ratio of the achievement:
	                                         // 0-0.9999... for incomplete,
	                                         // 1.0 for complete.
	public int          CompletionSteps;     // Number of steps taken towards completing the achievement
	public int          CompletionStepsTotal;// Total number of steps required to complete the achievement
	public bool         IsUnlocked;          // true if successfully unlocked
	public bool         IsHidden;
	public DateTime     LastReportedDate;
	public DateTime     UnlockedDate;        // Unlocked dateTime of the achievement.
	public int          PointValue;          // Point value of the achievement.

	public override string ToString ()
	{
		// Only the identifier, ratio, hidden flag and last report date are printed. Title, steps
		// and unlock state are left out.
		return string.Format ("<Achievement> identifier: {0}, percentComplete: {1}, hidden: {2}, lastReported: {3}",
			Identifier, CompletionRatio, IsHidden, LastReportedDate);
	}
}
