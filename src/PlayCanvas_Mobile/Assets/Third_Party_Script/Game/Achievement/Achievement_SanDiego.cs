/*
 * On each home run or RBI update, sums the batter's results over a 25-game window. It awards the
 * SanDiego achievement once both 20 RBIs and 7 home runs are reached.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_SanDiego : SeasonAchievementTracker
	{
		private const int _kMaxConsecutiveGames = 25;
		private const int _kTargetRBICount = 20;
		private const int _kTargetHomerunCount = 7;

		public Achievement_SanDiego()
		{
		}
		
		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			base.OnBattingStatUpdate(batterEntry, stat, qty);

			// Both stats trigger the check, since either one can complete the pair of thresholds.
			if(stat == BattingResults.CumulativeStats.Homerun || stat == BattingResults.CumulativeStats.RunBattedIn)
			{
				BattingResults battingResults = CumulateResults<BattingResults>(_kMaxConsecutiveGames, batterEntry.PlayerData.Id);
				if(battingResults.RunsBattedIn >= _kTargetRBICount && battingResults.Homeruns >= _kTargetHomerunCount)
					AchievementDone(eTeam.SanDiego);
			}
		}
	}
}
