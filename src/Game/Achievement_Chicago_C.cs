/*
 * Keeps a running count of runs batted in by players whose natural position is pitcher. The count
 * is seeded at construction from recent season history and raised by live RBI updates, and it
 * reports the Chicago_C achievement at twelve.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Chicago_C : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kTargetRBIByPitcher = 12;

const int _kMaxConsecutiveGames = 30;

////////////////////////////////////////////////////////////////////////////////////////////

int _currentRBIsByPitcher;

////////////////////////////////////////////////////////////////////////////////////

public Achievement_Chicago_C ()
{
	// Runs i from 1 to 30 inclusive, reading history indices Count-1 down to Count-30; with 10
	// entries, indices 9 to 0 are read and the negative ones are skipped.
	for ( int i = 1 ; i <= _kMaxConsecutiveGames ; ++i )
	{
		int index = _season.AchievementStats.GameStatsHistory.Count - i;
		
		if ( index >= 0 )
		{
			GameStats gameStat = _season.AchievementStats.GameStatsHistory[index];
			
			foreach ( KeyValuePair<int,BattingResults> keyValuePair in gameStat.BattingResults )
			{
				if ( keyValuePair.Key > -1 )
				{
					PlayerData playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList( eRosterType.Current ).GetPlayer( keyValuePair.Key );
					
					// Players not found in the current roster list come back null and add nothing.
					if ( playerData != null && playerData.NaturalPosition.IsPitcher() )
					{
						_currentRBIsByPitcher += keyValuePair.Value.RunsBattedIn;
					}
				}
			}
		}
	}
}

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );

	if ( stat == BattingResults.CumulativeStats.RunBattedIn && batterEntry.PlayerData.NaturalPosition.IsPitcher() )
	{
		// Adds qty rather than one, since one update can credit several runs batted in.
		_currentRBIsByPitcher += qty;
		
		if ( _currentRBIsByPitcher >= _kTargetRBIByPitcher )
		{
			AchievementDone( eTeam.Chicago_C );
		}
	}
}

}



}
