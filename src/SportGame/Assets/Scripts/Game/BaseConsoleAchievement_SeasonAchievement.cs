using System;

namespace Game
{
	// A console achievement reached once the main user has reached a number of team season achievements:
	// counted each time one more is reached during a game.
	public class BaseConsoleAchievement_SeasonAchievement : IDisposable
	{
		private ConsoleAchievementTracker _tracker;
		private int _targetAchievementCount;
		private BallGameModel _model;

		public BaseConsoleAchievement_SeasonAchievement(ConsoleAchievementTracker tracker, int targetAchievementCount)
		{
			_tracker = tracker;
			_targetAchievementCount = targetAchievementCount;

			_model = ManagerSingleton<BallGameModel>.Instance;
			_model.OnSeasonAchievementReached += OnSeasonAchievementReached;
		}

		public void Dispose()
		{
			_model.OnSeasonAchievementReached -= OnSeasonAchievementReached;
		}

		private void OnSeasonAchievementReached(eTeam team)
		{
			bool[] seasonAchievementProgress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.SeasonAchievementProgress;

			int reachedCount = 0;
			foreach(bool reached in seasonAchievementProgress)
			{
				if(reached)
					reachedCount++;
			}

			if(reachedCount >= _targetAchievementCount)
				_tracker.AchievementDone(this);
		}
	}
}
