/*
 * Plays a head-first or feet-first slide into the target base. The runner moves at full speed,
 * slows linearly to a stop while reporting the base touch once, and is forced to idle when the
 * slide animation ends. Leaving the state makes an active runner report standing at the base and
 * turns the runner toward the next base.
 */
using UnityEngine;

namespace Game
{
    public class RunnerStateSlide : RunnerState
    {
        private bool _touchedBase;

        protected override void Awake()
        {
            base.Awake();
        }

        public override bool In()
        {
            Runner.PlayAnim(GetSlideAnim(Runner.SlideType), true, 0f, 0f);
            Runner.StatusFlags.SetFlag(RunnerStatus.eStatus.Sliding);
            _touchedBase = false;
            return true;
        }

        private Character.AnimType GetSlideAnim(Runner.eSlideType slideType)
        {
            // Any slide type other than the two kinds maps to AnimType.None.
            switch (slideType)
            {
                case Runner.eSlideType.HeadFirst:
                    return Character.AnimType.HeadFirstSlide;
                case Runner.eSlideType.FeetFirst:
                    return Character.AnimType.FeetFirstSlide;
                default:
                    return Character.AnimType.None;
            }
        }

        public override bool Execute()
        {
            if (GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.SlideTransitions))
            {
                return true;
            }
            float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            if (time < Runner.SlideSlowDownStartTime) // original speed
            {
                Runner.MoveToward(Runner.RunTarget, GetSM().DeltaTime * Runner.RunningSpeed);
                Runner.SetRunningAnimationSpeed(Runner.RunningSpeed);
            }
            else if (time < Runner.SlideSlowDownEndTime) // decelerating
            {
                // Speed falls linearly from RunningSpeed to zero: with start 2, end 3 and time
                // 2.25, slowdown is 0.25 and speed is 75% of RunningSpeed.
                float slowdown = (time - Runner.SlideSlowDownStartTime) / (Runner.SlideSlowDownEndTime - Runner.SlideSlowDownStartTime);
                float speed = Runner.RunningSpeed * (1f - slowdown);
                Runner.MoveToward(Runner.RunTarget, GetSM().DeltaTime * speed);
                Runner.SetRunningAnimationSpeed(speed);
                // The touch is checked only inside the slowdown window, is sent once per slide,
                // and is not sent at all for retired runners.
                if (!_touchedBase && time >= Runner.SlideTouchBaseTime)
                {
                    _touchedBase = true;
                    if (Runner.ActiveState != global::Game.Runner.eActiveState.Retired)
                    {
                        Runner.DispatchBaseTouched(Runner.TargetBase);
                    }
                }
            }
            else if (time >= Runner.SlideAnimEndTime)
            {
                // After the slowdown the runner no longer moves; once SlideAnimEndTime passes it
                // is forced to idle.
                Runner.ForceIdle();
            }
            return base.Execute();
        }

        public override void Out()
        {
            // Only an Active runner reports standing at its current base.
            if (Runner.ActiveState == global::Game.Runner.eActiveState.Active)
            {
                Runner.DispatchStandingAtCurrentBase();
            }
            Runner.StatusFlags.ClearFlag(RunnerStatus.eStatus.Sliding);
            Runner.ResetSlide();
            Runner.FaceDirection_XZ(Runner.NextBase.GetPosition() - Runner.GetPosition());
        }
    }
}
