/*
 * On each hit, counts hits among the last 100 entries of the season's at-bat results and awards
 * the Washington achievement at 30 or more.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Washington : SeasonAchievementTracker
	{
		private const int _kTargetHitCount = 30;
		private const int _kConsecutiveAtBats = 100;

		public Achievement_Washington()
		{
		}

		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			base.OnBattingStatUpdate(batterEntry, stat, qty);
			
			if(stat == BattingResults.CumulativeStats.Hit)
			{
				int hitCount = 0;
				System.Collections.Generic.List<bool> atBatResult = _season.AchievementStats.AtBatsResults;
				// With i running from 1 to 100, Count - i reads from the newest entry backward.
				for(int i = 1; i <= _kConsecutiveAtBats; i++)
				{
					if(atBatResult[atBatResult.Count - i])
						hitCount++;
				}

				if(hitCount >= _kTargetHitCount)
					AchievementDone(eTeam.Washington);
			}
		}
	}
}
