/*
 * After a game that includes a save, walks the game history from newest to oldest and counts
 * relief-pitcher saves. It awards the Oakland achievement at nine saves, counting the current
 * game's save as the first.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Oakland : SeasonAchievementTracker
	{
		private const int _kSaveCountNeeded = 9;
		private const int _kConsecutiveGameCount = 10;

		public Achievement_Oakland()
		{
		}
		
		protected override void OnGameOver(TeamSide teamSide)
		{
			base.OnGameOver(teamSide);
			if(teamSide == _teamSide && _model.MainUserLineupCard.GetTotalPitchingResults().Saves >= 1)
			{
				int lastGameConsecutiveSaveCount = 1;
				int pastGameCount = 1;
				// pastGameCount starts at 1 for the current game and is incremented before the
				// limit check. The 10th history entry pushes it to 11 and returns, so at most nine
				// past games are examined.
				for(int i = _season.AchievementStats.GameStatsHistory.Count - 1; i >= 0; i--)
				{
					pastGameCount++;
					if(pastGameCount > _kConsecutiveGameCount)
						return;

					GameStats stats = _season.AchievementStats.GameStatsHistory[i];
					foreach(System.Collections.Generic.KeyValuePair<int, PitchingResults> kv in stats.PitchingResults)
					{
						// Entries keyed -1 are skipped before the roster lookup.
						if(kv.Key != -1)
						{
							PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(eRosterType.Current).GetPlayer(kv.Key);
							if(player.NaturalPosition == eRBITeamPosition.ReliefPitcher && kv.Value.Saves >= 1)
							{
								// Every relief pitcher with a save adds one, so two such relievers
								// in the same game count twice.
								lastGameConsecutiveSaveCount++;
								if(lastGameConsecutiveSaveCount >= _kSaveCountNeeded)
								{
									AchievementDone(eTeam.Oakland);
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
