/*
 * Reports the Atlanta achievement when two homerun updates arrive with the same _model.Inning
 * value, keeping the inning of the last homerun seen.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Atlanta : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

private int _lastHomerunInning = -1;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	if ( stat == BattingResults.CumulativeStats.Homerun )
	{
		if ( _lastHomerunInning == _model.Inning )
		{
			AchievementDone( eTeam.Atlanta );
		}
		
		// Stored after the comparison, so each homerun is compared with the previous one; homeruns
		// in innings 3 then 3 qualify, 3 then 4 do not.
		_lastHomerunInning = (int)_model.Inning;
	}
}

}



}
