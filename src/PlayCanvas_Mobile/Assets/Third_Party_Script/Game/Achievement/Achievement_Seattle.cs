/*
 * After each run in extra innings, awards the Seattle achievement when this team's runs in the
 * current zero-based inning reach four.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Seattle : SeasonAchievementTracker
	{
		private const int _kRunInExtraInningNeeded = 4;

		public Achievement_Seattle()
		{
		}
		
		protected override void OnRunScored(int qty)
		{
			base.OnRunScored(qty);
			
			if(_model.Inning + 1 > ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings && _model.Score.GetDetailedTeamRuns(_teamSide)[(int)_model.Inning] >= _kRunInExtraInningNeeded)
				AchievementDone(eTeam.Seattle);
		}
	}
}
