/*
 * When a batter reaches two homeruns in the game, counts past season games where that player also
 * had two or more homeruns. It reports the Detroit achievement once the current game plus those
 * games make three.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Achievement_Detroit : SeasonAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////

const int _kTargetCount = 3;

const int _kHomerunNeeded = 2;

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	if ( stat == BattingResults.CumulativeStats.Homerun )
	{
		if ( batterEntry.BattingResults.Homeruns >= _kHomerunNeeded )
		{
			// Starts at 1 for the current game. The scan covers the whole history from newest to
			// oldest and returns as soon as two qualifying past games are found.
			int homeRunGame = 1;
			
			for ( int i = _season.AchievementStats.GameStatsHistory.Count - 1 ; i >= 0 ; --i )
			{
				GameStats gameStats = _season.AchievementStats.GameStatsHistory[i];
				
				foreach ( KeyValuePair<int,BattingResults> keyValuePair in gameStats.BattingResults )
				{
					if ( keyValuePair.Key == batterEntry.PlayerData.Id && keyValuePair.Value.Homeruns >= _kHomerunNeeded )
					{
						++homeRunGame;
						
						if ( homeRunGame >= _kTargetCount )
						{
							AchievementDone( eTeam.Detroit );
							
							return;
						}
					}
				}
			}
		}
	}
}

}



}
