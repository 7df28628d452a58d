/*
 * On each homerun, totals the main user's lineup card batting results and reports the Cincinnati
 * achievement once that total holds four homeruns.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Cincinnati : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kTargetHomerunCount = 4;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	if ( stat == BattingResults.CumulativeStats.Homerun )
	{
		// The total comes from MainUserLineupCard whichever lineup batterEntry belongs to.
		BattingResults result = _model.MainUserLineupCard.GetTotalBattingResults();
		
		if ( result.Homeruns >= _kTargetHomerunCount )
		{
			AchievementDone( eTeam.Cincinnati );
		}
	}
}

}



}
