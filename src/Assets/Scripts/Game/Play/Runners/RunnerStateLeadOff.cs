/*
 * Keeps the runner in a ready-to-run idle pose watching the ball, with the LeadOff status flag
 * set. Out only turns looking at the ball off again.
 */
using UnityEngine;

namespace Game
{
    public class RunnerStateLeadOff : RunnerState
    {
        public override bool In()
        {
            Runner.SetIdleBlendValue(Runner.GetIdleAnimBlendValue(Character.IdleType.ReadyToRun));
            Runner.PlayAnim(Character.AnimType.Idle, true, 0f, 0f);
            Runner.StatusFlags.SetFlag(RunnerStatus.eStatus.LeadOff);
            Runner.IsLookingAtBall = true;
            return true;
        }

        public override bool Execute()
        {
            // Both groups are evaluated every frame because | does not short-circuit.
            if (GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.RegularTransitions)
                | GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.ChangeDirectionDone))
            {
                return true;
            }
            return base.Execute();
        }

        public override void Out()
        {
            Runner.IsLookingAtBall = false;
        }
    }
}
