/*
 * Ball state that moves the ball along its current trajectory using simulation play time. On entry
 * it resets the spinner and, for a hit ball, asks the infield fly detector whether the rule could
 * apply. Each tick then places the ball, runs bounce detection over the span since the previous
 * tick, rechecks the infield fly call and spins the ball.
 */
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(BaseballStateMachine))]
	public class BaseballStateFollowTrajectory : State
	{
		private Baseball _baseball;
		private float _previousTime = 0;
		[SerializeField]
		private InfieldFlyDetector _infieldFlyDetector;
		private bool _infieldFlyRuleApplies = false;
		private InfieldFlyDetector.eInfieldFlyCall _infieldFlyCall = InfieldFlyDetector.eInfieldFlyCall.Never;

		public void Awake()
		{
			_baseball = (GetSM() as BaseballStateMachine).Baseball;
		}

		public override bool In()
		{
			bool ret = base.In();
			_baseball.BallSpinner.Reset();

			if(_baseball.IsHit)
			{
				bool infieldFlyRuleApplies = _infieldFlyDetector.InfieldFlyRuleApplies(ManagerSingleton<BallGameModel>.Instance);
				_infieldFlyCall = infieldFlyRuleApplies ? InfieldFlyDetector.eInfieldFlyCall.Maybe : InfieldFlyDetector.eInfieldFlyCall.Never;
			}

			if((_baseball.Trajectory != null))
			{
				_previousTime = _baseball.Trajectory.StartTime;
			}

			return ret;
		}

		public override bool Execute()
		{
			bool ret = base.Execute();
			if(GetSM().ExecuteTransitions())
			{
				return true;
			}

			// Clamping both times to the trajectory start stops the ball being sampled before its
			// trajectory begins. It also keeps the bounce window from reaching earlier than that
			// start.
			float time = Mathf.Max(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, _baseball.Trajectory.StartTime);
			_previousTime = Mathf.Max(_previousTime, _baseball.Trajectory.StartTime);

			_baseball.SetPosition(_baseball.Trajectory.GetPosition(time));

			_baseball.BounceDetector.Execute(_previousTime, time);
			InfieldFlyRuleCheck();
			_baseball.BallSpinner.Execute(time);
			_previousTime = time;

			return ret;
		}

		private void InfieldFlyRuleCheck()
		{
			// Only a Maybe verdict is checked again, so once the detector returns another value
			// the check stops until the next entry. A Now verdict dispatches the rule event.
			if(_baseball.IsHit && !ManagerSingleton<BallGameModel>.Instance.IsBallDead && (_infieldFlyCall == InfieldFlyDetector.eInfieldFlyCall.Maybe))
			{
				_infieldFlyCall = _infieldFlyDetector.CheckInfieldFlyCall(ManagerSingleton<BallGameModel>.Instance, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
				if(_infieldFlyCall == InfieldFlyDetector.eInfieldFlyCall.Now)
				{
					ManagerSingleton<BallGameModel>.Instance.DispatchInfieldFlyRule();
				}
			}
		}
	}
}
