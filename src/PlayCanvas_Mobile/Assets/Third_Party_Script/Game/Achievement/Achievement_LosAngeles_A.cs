/*
 * Awards the LosAngeles_A achievement when a batter's doubles, triples and home runs add up to
 * three or more.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_LosAngeles_A : SeasonAchievementTracker
	{
		private const int _kExtraBaseHitNeeded = 3;

		public Achievement_LosAngeles_A()
		{
		}
		
		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			base.OnBattingStatUpdate(batterEntry, stat, qty);

			// Only extra-base stat updates trigger the check.
			if(stat == BattingResults.CumulativeStats.Double ||
			   stat == BattingResults.CumulativeStats.Triple ||
			   stat == BattingResults.CumulativeStats.Homerun)
			{
				// For example, one double plus two home runs gives 3, which meets the requirement.
				int totalExtraBaseHit = batterEntry.BattingResults.Doubles + batterEntry.BattingResults.Triples + batterEntry.BattingResults.Homeruns;
				if(totalExtraBaseHit >= _kExtraBaseHitNeeded)
					AchievementDone(eTeam.LosAngeles_A);
			}
		}
	}
}
