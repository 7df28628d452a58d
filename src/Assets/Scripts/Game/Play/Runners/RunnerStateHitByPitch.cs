/*
 * Plays the hit-by-pitch reaction with the bat shown and reports the hit by pitch to the game
 * model once play time reaches the runner's HitByPitchTime. Leaving the state clears the runner's
 * hit-by-pitch data and animation.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(RunnerStateMachine))]
    public class RunnerStateHitByPitch : RunnerState
    {
        private bool _hitByPitchDone;

        public override bool In()
        {
            base.In();
            _hitByPitchDone = false;
            Runner.EnableBat(true);
            Runner.PlayAnim(Character.AnimType.HitByPitch, true, 0f, 0f);
            return false;
        }

        public override bool Execute()
        {
            if (GetSM().ExecuteTransitions())
            {
                return true;
            }
            float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            // The flag limits the dispatch to one per entry, since the time test stays true on
            // later frames.
            if (!_hitByPitchDone
                && time >= Runner.HitByPitchTime)
            {
                ManagerSingleton<BallGameModel>.Instance.DispatchHitByPitch();
                _hitByPitchDone = true;
            }
            return base.Execute();
        }

        public override void Out()
        {
            Runner.ClearHitByPitch();
            Runner.ClearAnim(Character.AnimType.HitByPitch);
        }
    }
}
