/*
 * Holds the runner in the idle animation at zero running speed, with the Idle status flag set for
 * as long as the state lasts.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(RunnerStateMachine))]
    public class RunnerStateIdle : RunnerState
    {
        public override bool In()
        {
            Runner.SetRunningAnimationSpeed(0f);
            Runner.PlayAnim(Character.AnimType.Idle, true, 0f, 0f);
            Runner.StatusFlags.SetFlag(RunnerStatus.eStatus.Idle);
            return true;
        }

        public override bool Execute()
        {
            // The single | evaluates both groups every frame, so the ChangeDirectionDone group
            // still runs even when a regular transition already fired.
            if (GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.RegularTransitions)
                | GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.ChangeDirectionDone))
            {
                return true;
            }
            return base.Execute();
        }

        public override void Out()
        {
            Runner.StatusFlags.ClearFlag(RunnerStatus.eStatus.Idle);
        }
    }
}
