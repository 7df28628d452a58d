/*
 * Holds the runner in a random normal idle facing the next base until a regular transition fires.
 */
namespace Game
{
    public class RunnerStateTag : RunnerState
    {
        public override bool In()
        {
            Runner.SetIdleBlendValue(Runner.GetRandomNormalIdleBlend());
            Runner.PlayAnim(Character.AnimType.Idle, true, 0f, 0f);
            Runner.FaceDirection_XZ(Runner.NextBase.GetPosition() - Runner.GetPosition());
            return true;
        }

        public override bool Execute()
        {
            if (GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.RegularTransitions))
            {
                return true;
            }
            return base.Execute();
        }
    }
}
