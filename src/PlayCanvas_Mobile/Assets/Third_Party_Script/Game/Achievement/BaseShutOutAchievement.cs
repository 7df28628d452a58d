/*
 * Shared shutout check: at game over for this team, sums pitching results over the required number
 * of games and awards the team if no runs were allowed.
 */
using UnityEngine;

namespace Game
{
	public class BaseShutOutAchievement : SeasonAchievementTracker
	{
		private int _shutOutNeeded;
		private eTeam _team;

		public BaseShutOutAchievement(eTeam team, int shutOutNeeded)
		{
			_shutOutNeeded = shutOutNeeded;
			_team = team;
		}

		protected override void OnGameOver(TeamSide teamSide)
		{
			base.OnGameOver(teamSide);

			// The + 1 counts the game just finished, so the check waits until enough games exist
			// to fill the window.
			if(teamSide == _teamSide && _season.GamesPlayed + 1 >= _shutOutNeeded)
			{
				PitchingResults pitchingResults = CumulateAllResults<PitchingResults>(_shutOutNeeded);
				if(pitchingResults.Runs <= 0)
					AchievementDone(_team);
			}
		}
	}
}
