/*
 * Two season achievement variants that differ only in the target count they hand, with the
 * tracker, to the shared base constructor: one for the first and five for the second.
 */
namespace Game
{
	public class ConsoleAchievement01 : BaseConsoleAchievement_SeasonAchievement
	{
		private const int _kTargetAchievementCount = 1;

		public ConsoleAchievement01(ConsoleAchievementTracker tracker)
			: base(tracker, _kTargetAchievementCount)
		{

		}
	}

	public class ConsoleAchievement02 : BaseConsoleAchievement_SeasonAchievement
	{
		private const int _kTargetAchievementCount = 5;

		public ConsoleAchievement02(ConsoleAchievementTracker tracker)
			: base(tracker, _kTargetAchievementCount)
		{

		}
	}
}
