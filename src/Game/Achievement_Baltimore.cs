/*
 * On each homerun, sums that batter's batting results over the current game and recent season
 * history, and reports the Baltimore achievement once the sum holds three homeruns.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Baltimore : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kTargetHomerunCount = 3;

const int _kMaxConsecutiveGames = 3;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	if ( stat == BattingResults.CumulativeStats.Homerun )
	{
		// A count of 3 covers the current game plus history entries Count-1 and Count-2, because
		// CumulateResults starts its history loop at 1.
		BattingResults result = CumulateResults <BattingResults>( _kMaxConsecutiveGames , batterEntry.PlayerData.Id );
		
		if ( result.Homeruns >= _kTargetHomerunCount )
		{
			AchievementDone( eTeam.Baltimore );
		}
	}
}

}



}
