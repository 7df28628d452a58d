/*
 * On each hit, counts the current game plus recent history games where the batter had hits, and
 * reports the Colorado achievement when the count reaches twenty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Colorado : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kMaxConsecutiveGames = 20;

////////////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	if ( stat == BattingResults.CumulativeStats.Hit )
	{
		// Starts at 1 for the current game, which has just recorded a hit.
		int hitConsecutiveGames = 1;
		
		// Scans i from 1 to 19, history indices Count-1 down to Count-19, skipping negative ones;
		// each matching entry with hits adds one, so 5 such earlier games give a count of 6.
		for ( int i = 1 ; i < _kMaxConsecutiveGames; ++i )
		{
			int index = _season.AchievementStats.GameStatsHistory.Count - i;
			
			if ( index >= 0 )
			{
				GameStats gameStat = _season.AchievementStats.GameStatsHistory[index];
				
				foreach ( KeyValuePair<int,BattingResults> keyValuePair in gameStat.BattingResults )
				{
					if ( keyValuePair.Key == batterEntry.PlayerData.Id )
					{
						if ( keyValuePair.Value.Hits > 0 )
						{
							++hitConsecutiveGames;
						}
					}
				}
			}
		}
		
		if ( hitConsecutiveGames >= _kMaxConsecutiveGames )
		{
			AchievementDone( eTeam.Colorado );
		}
	}
}

}



}
