/*
 * Sets a flag when a homerun comes while both teams' run totals are equal. A later homerun in the
 * final innings reports the Arizona achievement, but only if that flag is set and the team,
 * batting in the bottom half, leads.
 */
using UnityEngine;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Arizona : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

public bool _gameTyingHomerunHit;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	BattingResults result = _model.GetOffenseLineup().GetTotalBattingResults();
	
	if ( stat == BattingResults.CumulativeStats.Homerun )
	{
		if ( _model.Score.GetTotalTeamRuns( _teamSide ) == _model.Score.GetTotalTeamRuns( _opposingTeamSide ) )
		{
			_gameTyingHomerunHit = true;
		}
		else if ( _model.Inning + 1 >= GlobalData.Instance.GameSetup.NbInnings )
		{
			bool gameWon = _model.InningSide == InningSide.Bottom && _model.Score.GetTotalTeamRuns( _teamSide ) > _model.Score.GetTotalTeamRuns( _opposingTeamSide );
			
			if ( gameWon && _gameTyingHomerunHit )
			{
				AchievementDone( eTeam.Arizona );
			}
		}
	}
}

}



}
