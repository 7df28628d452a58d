/*
 * When the reported side is this team and the current streak plus this game reaches three, sums
 * pitching over three games and awards at 10 or fewer hits and 25 or more strikeouts.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_NewYork_M : SeasonAchievementTracker
	{
		private const int _kConsecutiveGameWonNeeded = 3;
		private const int _kMaxHitAllowed = 10;
		private const int _kMinStrikeOutsCount = 25;

		public Achievement_NewYork_M()
		{
		}
		
		protected override void OnGameOver(TeamSide teamSide)
		{
			base.OnGameOver(teamSide);
			
			// The + 1 counts the game that just ended, which is not yet in the streak.
			if(teamSide == _teamSide &&_season.GetCurrentStreakLength(eTeam.NewYork_M) + 1 >= _kConsecutiveGameWonNeeded)
			{
				PitchingResults pitchingResults = CumulateAllResults<PitchingResults>(_kConsecutiveGameWonNeeded);
				if(pitchingResults.Hits <= _kMaxHitAllowed && pitchingResults.StrikeOuts >= _kMinStrikeOutsCount)
					AchievementDone(eTeam.NewYork_M);
			}
		}
	}
}
