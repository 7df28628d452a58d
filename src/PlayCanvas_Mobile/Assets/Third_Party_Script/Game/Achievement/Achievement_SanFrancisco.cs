/*
 * On each hit, awards the SanFrancisco achievement if every lineup slot's first batter has at
 * least one hit.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_SanFrancisco : SeasonAchievementTracker
	{
		public Achievement_SanFrancisco()
		{
		}
		
		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			base.OnBattingStatUpdate(batterEntry, stat, qty);

			if(stat == BattingResults.CumulativeStats.Hit)
			{
				bool allBatterHitOnce = true;
				// Each UsedBatters entry is a list per slot, and only its first batter is checked.
				// If there are no slots, the flag stays true.
				foreach(System.Collections.Generic.List<LineupCard.BatterEntry> usedBatter in _model.MainUserLineupCard.UsedBatters)
				{
					if(usedBatter[0].BattingResults.Hits <= 0)
					{
						allBatterHitOnce = false;
						break;
					}
				}

				if(allBatterHitOnce)
					AchievementDone(eTeam.SanFrancisco);
			}
		}
	}
}
