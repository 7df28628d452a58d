/*
 * When an RBI update brings a batter to four RBIs or more, confirms the total against that
 * player's entry in the newest game history record.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_NewYork_Y : SeasonAchievementTracker
	{
		private const int _kRBIsNeeded = 4;

		public Achievement_NewYork_Y()
		{
		}
		
		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			base.OnBattingStatUpdate(batterEntry, stat, qty);

			if(stat == BattingResults.CumulativeStats.RunBattedIn && batterEntry.BattingResults.RunsBattedIn >= _kRBIsNeeded)
			{
				// Takes the last history entry, so the history must hold at least one game.
				GameStats stats = _season.AchievementStats.GameStatsHistory[_season.AchievementStats.GameStatsHistory.Count - 1];
				foreach(System.Collections.Generic.KeyValuePair<int, BattingResults> kv in stats.BattingResults)
				{
					// Pitching keys are player ids, matched against the batter's PlayerData.Id.
					if(kv.Key == batterEntry.PlayerData.Id && kv.Value.RunsBattedIn >= _kRBIsNeeded)
						AchievementDone(eTeam.NewYork_Y);
				}
			}
		}

	}
}
