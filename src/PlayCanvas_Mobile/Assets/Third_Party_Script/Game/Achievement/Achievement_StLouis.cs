/*
 * At game over for this team, awards the StLouis achievement if the opponent scored no runs and
 * the user's pitchers recorded 12 or more strikeouts.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_StLouis : SeasonAchievementTracker
	{
		private const int _kStrikeOutsNeeded = 12;

		public Achievement_StLouis()
		{
		}
		
		protected override void OnGameOver(TeamSide teamSide)
		{
			base.OnGameOver(teamSide);
			
			if(teamSide == _teamSide && _model.Score.GetTotalTeamRuns(_opposingTeamSide) <= 0 && _model.MainUserLineupCard.GetTotalPitchingResults().StrikeOuts >= _kStrikeOutsNeeded)
				AchievementDone(eTeam.StLouis);
		}
	}
}
