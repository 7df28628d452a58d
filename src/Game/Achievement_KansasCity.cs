/*
 * On each run scored, sets a flag if the team trails by four or more. At game over, it reports the
 * KansasCity achievement if the flag is set and the team wins.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_KansasCity : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kDeficitNeeded = 4;

/// <summary>
/// Never cleared in the shown code, so the deficit only has to occur once before the win.
/// </summary>
bool _comebackPossible;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnRunScored ( int qty )
{
	base.OnRunScored( qty );
	
	// A 5-1 deficit gives 4, which meets the threshold.
	if ( _model.Score.GetTotalTeamRuns( _opposingTeamSide ) - _model.Score.GetTotalTeamRuns( _teamSide ) >= _kDeficitNeeded )
	{
		_comebackPossible = true;
	}
}

////////////////////////////////////////////////////////////////////////////////////

protected override void OnGameOver ( TeamSide winner )
{
	base.OnGameOver( winner );
	
	if ( _comebackPossible && winner == _teamSide )
	{
		AchievementDone( eTeam.KansasCity );
	}
}

}



}
