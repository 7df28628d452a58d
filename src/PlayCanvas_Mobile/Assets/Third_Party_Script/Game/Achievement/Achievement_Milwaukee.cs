/*
 * Awards the Milwaukee achievement for a late walk-off-style comeback. A run that leaves this team
 * four or more behind arms a flag, and a later home run in the final regulation inning or beyond,
 * in a bottom half that leaves the home team ahead, completes it.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Milwaukee : SeasonAchievementTracker
	{
		private const int _kDeficitNeeded = 4;
		/// <summary>
		/// Set once a four-run deficit is seen; it is never cleared in this class.
		/// </summary>
		private bool _comebackPossible;

		public Achievement_Milwaukee()
		{
		}
		
		protected override void OnRunScored(int qty)
		{
			base.OnRunScored(qty);

			if(_model.Score.GetTotalTeamRuns(_opposingTeamSide) - _model.Score.GetTotalTeamRuns(_teamSide) >= _kDeficitNeeded)
				_comebackPossible = true;
		}
		
		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			base.OnBattingStatUpdate(batterEntry, stat, qty);

			if(stat == BattingResults.CumulativeStats.Homerun && _model.Inning + 1 >= ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings)
			{
				// The lead is checked for the home side specifically, during a bottom half.
				bool totalScoreIsMilwaukee = _model.InningSide == InningSide.Bottom && _model.Score.GetTotalTeamRuns(TeamSide.Home) > _model.Score.GetTotalTeamRuns(TeamSide.Away); 
				if(totalScoreIsMilwaukee && _comebackPossible)
					AchievementDone(eTeam.Milwaukee);
			}
		}
	}
}
