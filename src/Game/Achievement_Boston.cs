/*
 * Reports the Boston achievement when one batter's own stolen base total reaches four, checked on
 * each stolen base update.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Boston : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kStolenBaseNeeded = 4;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	if ( stat == BattingResults.CumulativeStats.StolenBase )
	{
		// Compares with >=, so a total that passes four in one update, as from 3 to 5, still
		// qualifies.
		if ( batterEntry.BattingResults.StolenBases >= _kStolenBaseNeeded )
		{
			AchievementDone( eTeam.Boston );
		}
	}
}

}



}
