/*
 * On each home run, sums the batter's results over a ten-game window and awards the Pittsburgh
 * achievement at 15 or more RBIs.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Pittsburgh : SeasonAchievementTracker
	{
		private const int _kMaxConsecutiveGames = 10;
		private const int _kTargetRBICount = 15;

		public Achievement_Pittsburgh()
		{
		}
		
		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			base.OnBattingStatUpdate(batterEntry, stat, qty);

			if(stat == BattingResults.CumulativeStats.Homerun)
			{
				// The window is limited to the batter's own id.
				BattingResults battingResults = CumulateResults<BattingResults>(_kMaxConsecutiveGames, batterEntry.PlayerData.Id);
				if(battingResults.RunsBattedIn >= _kTargetRBICount)
					AchievementDone(eTeam.Pittsburgh);
			}
		}
	}
}
