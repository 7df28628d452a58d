/*
 * Reports the Chicago_W achievement when one batter entry's hit total reaches five, checked on
 * every hit update.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Chicago_W : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kTargetHitCount = 5;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	if ( stat == BattingResults.CumulativeStats.Hit )
	{
		// Reads the batter's own Hits, not team totals; a batter at 5 or more qualifies on any
		// further hit.
		if ( batterEntry.BattingResults.Hits >= _kTargetHitCount )
		{
			AchievementDone( eTeam.Chicago_W );
		}
	}
}

}



}
