/*
 * Awards the LosAngeles_D achievement when this team hits a home run with at least three runners
 * on base.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_LosAngeles_D : SeasonAchievementTracker
	{
		public Achievement_LosAngeles_D()
		{
		}

		protected override void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
			base.OnOffenseEvent(offenseEvent, runner, runnersOnBase);

			if(_model.GetOffenseSide() == _teamSide && offenseEvent == eOffenseEvent.HomeRun && runnersOnBase >= 3)
			{
				// The runner who started at home plate is the batter, so the award only goes
				// through if the batter is among the runners batted in.
				foreach(Runner runnerInList in _model.RunnerCollection.BattedInRunners)
				{
					if(runnerInList.StartBase.BaseType == eBaseType.ke_HomePlate)
						AchievementDone(eTeam.LosAngeles_D);
				}
			}
		}
	}
}
