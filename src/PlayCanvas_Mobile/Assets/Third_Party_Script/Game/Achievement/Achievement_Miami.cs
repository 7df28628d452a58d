/*
 * Checks at the end of each half inning whether a single user pitcher has kept the opponent
 * scoreless with at least nine strikeouts late in the game.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Miami : SeasonAchievementTracker
	{
		private const int _kMinInningForStartingPitcher = 7;
		private const int _kTargetStrikeOutCount = 9;

		public Achievement_Miami()
		{
		}

		protected override void OnHalfInningOver()
		{
			base.OnHalfInningOver();

			// Inning is treated as zero-based, so the check runs from the seventh inning on. It
			// requires this team to be on defense and only one pitcher to have been used.
			if(_model.Inning + 1 >= 7 && _model.GetDefenseSide() == _teamSide && _model.MainUserLineupCard.UsedPitchers.Count == 1)
			{
				// Strikeouts come from the lineup card's pitching totals, and runs are the
				// opponent's total.
				bool consideredCompleMatch = _model.MainUserLineupCard.GetTotalPitchingResults().StrikeOuts >= _kTargetStrikeOutCount;
				bool didntGiveUpAnyRun = _model.Score.GetTotalTeamRuns(_opposingTeamSide) <= 0;
				if(consideredCompleMatch && didntGiveUpAnyRun)
					AchievementDone(eTeam.Miami);
			}
		}
	}
}
