/*
 * Mirrors the platform's native achievement list into local records and reports awards back to the
 * platform. StartRetrieveAchievementProgress clears the local list and rebuilds it from
 * GamePlatformServicesManager.Achievements, one record per native entry, with Id set to that
 * entry's list index. StartAwardAchievement takes the same index, looks up the native achievement,
 * turns its identifier into a name and a counter, then reports and sends them. An award therefore
 * depends on the native list keeping the same order between retrieve and award. Both completion
 * hooks are empty.
 */
using System;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
	public class Achievement : ManagerSingleton<Achievement>
    {
        public class AchievementParams
        {
			public int Id;
			public string Name;
			public string Description;
			public bool Unlocked;
        }

        private List<AchievementParams> _achievements = new List<AchievementParams>();
        private ConsoleAchievement _consoleAchievement { get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ConsoleAchievement; } }

		// CALLS
		public void StartRetrieveAchievementProgress()
		{
			_achievements.Clear();
			RetrieveAchievementProgress();
		}

        public void OnAchievementProgressRetrieved()
        {
        }

        public void StartAwardAchievement(int achievementIndex)
		{
            AwardAchievement(achievementIndex);
        }

        private void OnAwardAchievementCompleted(int achievementIndex, bool succeeded)
        {
        }

		List<GamePlatformAchievement> NativeAchievements  
		{
			get
			{
				return GamePlatformServicesManager.Instance.Achievements;
			}
		}

		private void RetrieveAchievementProgress ()
		{
			// With no native list or an empty one, the method returns before building anything, so
			// the list stays as cleared by the caller and OnAchievementProgressRetrieved is not
			// called.
			if(NativeAchievements == null || NativeAchievements.Count == 0)
				return;
			
			_achievements = new List<AchievementParams>();
			for(int i = 0; i < NativeAchievements.Count; ++i)
			{
				_achievements.Add(new AchievementParams());
				_achievements[i].Id = i;
				_achievements[i].Name = NativeAchievements[i].Title;
				_achievements[i].Description = NativeAchievements[i].AchievedDescription;
				_achievements[i].Unlocked = NativeAchievements[i].IsUnlocked;
			}
			
			OnAchievementProgressRetrieved();

        }

		private void AwardAchievement (int achievementId)
		{
			if(achievementId >= NativeAchievements.Count)
				return;
			
			GamePlatformAchievement targetAchievement = NativeAchievements[achievementId];
			
			System.String aa;
			int aDb;
			// The identifier is resolved into a name and a counter value through out parameters;
			// both are passed straight to ReportAchievementCounter.
			GamePlatformServicesManager.Instance.GetAchievementInfoFromId(targetAchievement.Identifier,out aa, out aDb);

			GamePlatformServicesManager.Instance.ReportAchievementCounter(aa,aDb);

			// Sending comes after the report so the counter just set is included.
			GamePlatformServicesManager.Instance.SendAchievements();
			
			// The result is always reported as succeeded; nothing here checks the outcome of the
			// platform calls.
			OnAwardAchievementCompleted(achievementId, true);
		}

		//Manager
		protected override void Awake()
        {
            base.Awake();
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();
        }
	}
}
