/*
 * Passes at-bat and hit updates on to the season's AchievementStats and tracks whether the team
 * scored first. It also gives subclasses AchievementDone and two helpers that sum results over the
 * current game and the latest season history entries. The subclasses shown call base first, so
 * this bookkeeping runs before their own checks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class SeasonAchievementTracker : BaseAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////////////

bool _scoredFirst;

////////////////////////////////////////////////////////////////////////////////////

protected Season _season { get { return _mainUser.GameProgress.Season ;} }

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	// Only AtBat and Hit updates reach the season stats; other stat kinds are left to subclasses.
	if ( stat == BattingResults.CumulativeStats.AtBat )
	{
		_season.AchievementStats.AddAtBat();
	}
	else if ( stat == BattingResults.CumulativeStats.Hit )
	{
		_season.AchievementStats.SetHitOnAtBat();
	}
}

////////////////////////////////////////////////////////////////////////////////////

protected override void OnRunScored ( int qty )
{
	base.OnRunScored( qty );
	
	CheckScoredFirst();
}

////////////////////////////////////////////////////////////////////////////////////

protected void AchievementDone ( eTeam team )
{
	_mainUser.GameProgress.AchievementReached( team );
	
	Dispose();
}

////////////////////////////////////////////////////////////////////////////////////

void CheckScoredFirst ()
{
	// Scoring first means the team has runs while the opponent has none, and the flag blocks a
	// repeat at 2-0. With the team at zero and the opponent ahead, the streak resets instead.
	if ( !_scoredFirst
		&& _model.Score.GetTotalTeamRuns( _teamSide ) > 0 
		&& _model.Score.GetTotalTeamRuns( _opposingTeamSide ) == 0 )
	{
		_scoredFirst = true;
		
		_season.AchievementStats.AddConsecutiveScoredFirst();
	}
	else if ( _model.Score.GetTotalTeamRuns( _teamSide ) == 0
		&& _model.Score.GetTotalTeamRuns( _opposingTeamSide ) > 0 )
	{
		_season.AchievementStats.ResetConsecutiveScoredFirst();
	}
}

////////////////////////////////////////////////////////////////////////////////////

protected T CumulateResults <T> ( int gameHistoryCount , int playerId ) where T : SimulationResults <T>
{
	// The empty T only picks the branch: pitching types read pitching results for playerId, and
	// every other type reads batting results, cast with as.
	T result = System.Activator.CreateInstance<T>();
	
	if ( result is PitchingResults )
	{
		result.Add( _model.MainUserLineupCard.GetPitchingResultsFromPlayerId( playerId ) as T );
	}
	else
	{
		result.Add( _model.MainUserLineupCard.GetBattingResultsFromPlayerId( playerId ) as T );
	}
	
	// history
	
	for ( int i = 1 ; i < gameHistoryCount ; ++i )
	{
		int index = _season.AchievementStats.GameStatsHistory.Count - i;
		
		if ( index >= 0 )
		{
			GameStats gameStat = _season.AchievementStats.GameStatsHistory[index];
			
			List<KeyValuePair<int,T>> resultList = gameStat.GetResult <T>();
			
			foreach ( KeyValuePair<int,T> keyValuePair in resultList )
			{
				if ( keyValuePair.Key == playerId )
				{
					result.Add( keyValuePair.Value );
					
					break;
				}
			}
		}
	}
	
	return result;
}

////////////////////////////////////////////////////////////////////////////////////

protected T CumulateAllResults <T> ( int gameHistoryCount ) where T : SimulationResults <T>
{
	T result = System.Activator.CreateInstance<T>();
	
	// The empty instance only chooses the branch and is then replaced by the lineup total; history
	// adds every player's results, not one player's.
	if ( result is PitchingResults )
	{
		result = _model.MainUserLineupCard.GetTotalPitchingResults() as T;
	}
	else
	{
		result = _model.MainUserLineupCard.GetTotalBattingResults() as T;
	}
	
	// history
	
	for ( int i = 1 ; i < gameHistoryCount ; ++i )
	{
		int index = _season.AchievementStats.GameStatsHistory.Count - i;
		
		if ( index >= 0 )
		{
			GameStats gameStat = _season.AchievementStats.GameStatsHistory[index];
			
			List<KeyValuePair<int,T>> resultList = gameStat.GetResult <T>();
			
			foreach ( KeyValuePair<int,T> keyValuePair in resultList )
			{
				result.Add( keyValuePair.Value );
			}
		}
	}
	
	return result;
}

}



}
