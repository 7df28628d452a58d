/*
 * After every batting stat update, checks the offense lineup's totals for at least one single,
 * double, triple and homerun, and reports the Houston achievement when all four appear.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Houston : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	BattingResults result = _model.GetOffenseLineup().GetTotalBattingResults();
	
	// Singles are hits minus extra-base hits; 7 hits with 1 homerun, 2 triples and 1 double give 3
	// singles.
	int singleCount = result.Hits - result.Homeruns - result.Triples - result.Doubles;
	
	if ( singleCount > 0 && result.Doubles != 0 && result.Triples != 0 && result.Homeruns != 0 )
	{
		AchievementDone( eTeam.Houston );
	}
}

}



}
