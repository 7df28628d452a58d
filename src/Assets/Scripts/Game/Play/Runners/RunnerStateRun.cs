/*
 * Moves a runner toward its RunTarget between bases. Each frame Execute first tries the regular,
 * change-direction, exception and slide transitions. Otherwise it checks for a base touch and
 * makes the runner wait if the target base or the runner ahead is too close. It plays the
 * change-direction animation when a turn is requested, moves at RunningSpeed, and on arrival acts
 * by running mode. CanChangeDirection and RemainingTimeToChangeDirection live on the Runner and
 * are set here around the change-direction animation.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunnerStateRun : RunnerState
    {
        /// <summary>
        /// Normalized time at which the change-direction animation counts as done, so its last 5%
        /// is cut off.
        /// </summary>
        private const float _animChangingDirectionProgressionDone = 0.95f;

        private static readonly int kChangeDirectionTagHash = Mecanim.StringToHash("ChangeDirection");
        public static readonly int kRunTagHash = Mecanim.StringToHash("Running");

        [SerializeField]
        private float _distanceForBaseWaiting = 2f;

        /// <summary>
        /// Squared once in Awake so per-frame checks can compare squared lengths; the default 2
        /// gives 4.
        /// </summary>
        private float _sqrDistanceForBaseWaiting;

        private bool _playingChangeDirectionAnim;

        protected override void Awake()
        {
            base.Awake();
            _sqrDistanceForBaseWaiting = _distanceForBaseWaiting * _distanceForBaseWaiting;
        }

        public override bool In()
        {
            Runner.PlayAnim(Runner.RunningAnimation, true, 0f, 0f);
            Runner.SetRun(Runner.RunningSpeed);
            // During a change of direction, facing is left to the turn handling instead of being
            // snapped to the target.
            if (!Runner.IsChangingDirection)
            {
                UpdateDirection(Runner.RunTarget);
            }

            // A runner leaving home plate drops the bat and hides it, with
            // EnableBaseballBatOnReset set to true.
            if (Runner.CurrentBase.BaseType == eBaseType.ke_HomePlate)
            {
                Runner.DropBat();
                Runner.EnableBaseballBatOnReset = true;
                Runner.EnableBat(false);
            }
            return false;
        }

        public override bool Execute()
        {
            // The groups are combined into one mask, so a single call tries all four.
            const RunnerStateMachine.eTransitionGroup groupExecuted = RunnerStateMachine.eTransitionGroup.RegularTransitions
                | RunnerStateMachine.eTransitionGroup.ChangeDirectionDone
                | RunnerStateMachine.eTransitionGroup.Exceptions
                | RunnerStateMachine.eTransitionGroup.SlideTransitions;
            if (GetSM().ExecuteTransitions(groupExecuted))
            {
                return true;
            }

            // Once no turn is requested, none is being played and no ChangeDirection animation
            // runs, the runner may turn again with no turn time left.
            if (!Runner.IsChangingDirection
                && !Runner.CanChangeDirection
                && !_playingChangeDirectionAnim
                && !Runner.IsAnimPlaying(kChangeDirectionTagHash))
            {
                Runner.RemainingTimeToChangeDirection = 0f;
                Runner.CanChangeDirection = true;
            }

            // Base touch is tested before and after the move, so a runner already within touch
            // distance is reported even on frames where it is blocked or does not move.
            TestBaseTouch();

            if (!Runner.IsAtTarget())
            {
                // A blocked runner stands in idle without moving and drops any turn in progress.
                // Running resumes on a later frame once the block clears.
                Runner.IsBlocked = IsBlocked();
                if (!Runner.IsBlocked)
                {
                    // The turn animation starts only from a Running-tagged animation and only
                    // once. While it plays, the runner does not move.
                    if (!_playingChangeDirectionAnim
                        && Runner.IsChangingDirection
                        && Runner.IsAnimPlaying(kRunTagHash))
                    {
                        PlayChangingDirectionAnimation();
                    }
                    if (_playingChangeDirectionAnim)
                    {
                        UpdateChangingDirectionAnimation();
                    }
                    else
                    {
                        // Coming back from idle or a finished turn restarts the running animation
                        // at running speed.
                        if (!Runner.IsAnimPlaying(Runner.RunningAnimation))
                        {
                            Runner.PlayAnim(Runner.RunningAnimation, true, 0f, 0f);
                            Runner.SetRunningAnimationSpeed(Runner.RunningSpeed);
                        }
                        Runner.MoveToward(Runner.RunTarget, Runner.RunningSpeed * GetSM().DeltaTime);
                        TestBaseTouch();
                        if (Runner.IsAtTarget())
                        {
                            OnTargetReached();
                        }
                        else if (!IsTargetBaseBlocked() && Runner.ShouldSlide(GetSM().DeltaTime))
                        {
                            Runner.SlideAtNextBase(Random.value <= 0.5f ? Runner.eSlideType.HeadFirst : Runner.eSlideType.FeetFirst);
                        }
                    }
                }
                else
                {
                    if (_playingChangeDirectionAnim)
                    {
                        StopDirectionChange();
                    }
                    Runner.StatusFlags.ClearFlag(RunnerStatus.eStatus.ChangingDirection);
                    if (!Runner.IsAnimPlaying(Character.AnimType.Idle))
                    {
                        Runner.PlayAnim(Character.AnimType.Idle, true, 0f, 0f);
                        Runner.SetRunningAnimationSpeed(0f);
                    }
                }
            }
            else
            {
                OnTargetReached();
            }
            return base.Execute();
        }

        /// <summary>
        /// Walk, NextBase and ReturningToPreviousBase report standing at the base. Tag reports it
        /// and then tries the tag transitions. WaitForCatch only tries the fly-out catch
        /// transitions, and other modes do nothing.
        /// </summary>
        private void OnTargetReached()
        {
            switch (Runner.RunningMode)
            {
                case global::Game.Runner.eRunningMode.Walk:
                case global::Game.Runner.eRunningMode.NextBase:
                case global::Game.Runner.eRunningMode.ReturningToPreviousBase:
                    Runner.DispatchStandingAtCurrentBase();
                    break;
                case global::Game.Runner.eRunningMode.Tag:
                    Runner.DispatchStandingAtCurrentBase();
                    GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.TagTransitions);
                    break;
                case global::Game.Runner.eRunningMode.WaitForCatch:
                    GetSM().ExecuteTransitions(RunnerStateMachine.eTransitionGroup.FlyoutCatchTransitions);
                    break;
            }
        }

        /// <summary>
        /// Reports a touch of TargetBase when the XZ distance to RunTarget is within
        /// TouchBaseDistance. Example: a distance of 0.5 squares to 0.25, and an offset of (0.3,
        /// 0.4) has squared length 0.25, so it counts. Nothing is sent while TargetBase is null or
        /// the runner already touches its current base.
        /// </summary>
        private void TestBaseTouch()
        {
            if (Runner.TargetBase != null && !Runner.IsTouchingCurrentBase)
            {
                RunningConstants runningConstants = ManagerSingleton<BallGameModel>.Instance.RunningConstants;
                float sqrTouchBaseDistance = runningConstants.TouchBaseDistance * runningConstants.TouchBaseDistance;
                if ((Runner.RunTarget - Runner.GetPosition()).ToVector2XZ().sqrMagnitude <= sqrTouchBaseDistance)
                {
                    Runner.DispatchBaseTouched(Runner.TargetBase);
                }
            }
        }

        /// <summary>
        /// On exit the turn state is reset so CanChangeDirection is true again. The runner faces
        /// the next base unless it is turning or sliding.
        /// </summary>
        public override void Out()
        {
            _playingChangeDirectionAnim = false;
            Runner.CanChangeDirection = true;
            Runner.SetRunningAnimationSpeed(0f);
            if (!Runner.IsChangingDirection
                && Runner.SlideType == Runner.eSlideType.None)
            {
                UpdateDirection(Runner.NextBase.transform.position);
            }
        }

        private void UpdateDirection(Vector3 target)
        {
            _playingChangeDirectionAnim = false;
            Runner.FaceDirection_XZ(target - Runner.GetPosition());
        }

        /// <summary>
        /// Asks the dispatcher whether the next or the previous base is open, depending on which
        /// one is the target.
        /// </summary>
        private bool TargetBaseOpen()
        {
            bool targetBaseOpen;
            if (Runner.TargetBase == Runner.NextBase)
            {
                targetBaseOpen = ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.IsNextBaseOpen(Runner);
            }
            else
            {
                targetBaseOpen = ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.IsPreviousBaseOpen(Runner);
            }
            return targetBaseOpen;
        }

        /// <summary>
        /// The target base is taken when another active runner stands on it touching it, or heads
        /// to the same base while sliding or while closer to it by squared distance.
        /// </summary>
        private bool IsTargetedBaseAvailable()
        {
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
            {
                if (runner != Runner)
                {
                    if (runner.CurrentBase == Runner.TargetBase && runner.IsTouchingCurrentBase)
                    {
                        return false;
                    }
                    if (runner.TargetBase == Runner.TargetBase)
                    {
                        float targetDist = (Runner.GetPosition() - Runner.TargetBase.GetPosition()).sqrMagnitude;
                        float dist = (runner.GetPosition() - runner.TargetBase.GetPosition()).sqrMagnitude;
                        if (runner.IsSliding || dist < targetDist)
                        {
                            return false;
                        }
                    }
                    else if (runner.IsSliding)
                    {
                        bool slidingLeadTarget = runner.TargetBase == Runner.TargetBase;
                        if (slidingLeadTarget)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Blocked when within the waiting distance of RunTarget (measured in 3D) with the target
        /// base taken, or when the runner ahead is within that distance in XZ. With the default 2,
        /// a runner 1.5 units from a taken base waits and one 2.5 units away does not.
        /// </summary>
        private bool IsBlocked()
        {
            float sqrDist = (Runner.GetPosition() - Runner.RunTarget).sqrMagnitude;
            return (sqrDist <= _sqrDistanceForBaseWaiting && IsTargetBaseBlocked()) || IsBlockedByRunnerInFront();
        }

        private bool IsTargetBaseBlocked()
        {
            if (Runner.TargetBase != null)
            {
                bool blocked = !IsTargetedBaseAvailable();
                // Home plate is also held when sacrifice mode is on with a forced base type set,
                // or when a fly-out is still possible outside sacrifice mode with fewer than two
                // outs.
                if (Runner.TargetBase.BaseType == eBaseType.ke_HomePlate)
                {
                    bool sacrificeModeOut = ManagerSingleton<BallGameModel>.Instance.SacrificeMode
                                     && Runner.ForcedBaseType != eBaseType.ke_None;
                    bool flyoutPossible = ManagerSingleton<BallGameModel>.Instance.IsFlyOutPossible
                                       && !ManagerSingleton<BallGameModel>.Instance.SacrificeMode
                                       && ManagerSingleton<BallGameModel>.Instance.Outs < 2;
                    blocked |= sacrificeModeOut || flyoutPossible;
                }
                return blocked;
            }
            return false;
        }

        private bool IsBlockedByRunnerInFront()
        {
            Runner runnerInFront = GetRunnerInFront();
            return runnerInFront != null && (runnerInFront.GetXZPosition() - Runner.GetXZPosition()).sqrMagnitude <= _sqrDistanceForBaseWaiting;
        }

        /// <summary>
        /// The runner ahead is the next active runner when heading to NextBase, otherwise the
        /// previous one. A null result counts as not blocked.
        /// </summary>
        private Runner GetRunnerInFront()
        {
            RunnerCollection runnerCollection = ManagerSingleton<BallGameModel>.Instance.RunnerCollection;
            Runner nextRunner;
            if (Runner.TargetBase == Runner.NextBase)
            {
                nextRunner = runnerCollection.GetNextActiveRunner(Runner);
            }
            else
            {
                nextRunner = runnerCollection.GetPreviousActiveRunner(Runner);
            }
            return nextRunner;
        }

        private void PlayChangingDirectionAnimation()
        {
            _playingChangeDirectionAnim = true;
            // CanChangeDirection stays false until the turn ends and Execute allows turning again.
            Runner.CanChangeDirection = false;
            Runner.PlayAnim(Character.AnimType.ChangeDirection, true, 0f, 0f);
        }

        private void UpdateChangingDirectionAnimation()
        {
            // Nothing is updated until the animator has actually entered the
            // ChangeDirection-tagged state.
            AnimatorStateInfo animState = Runner.Mecanim.Animator.GetCurrentAnimatorStateInfo(0);
            if (Runner.IsAnimPlaying(kChangeDirectionTagHash))
            {
                if (animState.normalizedTime >= _animChangingDirectionProgressionDone)
                {
                    StopDirectionChange();
                }
                else
                {
                    // Remaining time is the gap from the current normalized time to 95%, in
                    // seconds. A 1.2 s animation at 0.5 gives 0.54 s.
                    float goal = _animChangingDirectionProgressionDone * animState.length;
                    float current = animState.normalizedTime * animState.length;
                    Runner.RemainingTimeToChangeDirection = goal - current;
                }
            }
        }

        private void StopDirectionChange()
        {
            // Ends a turn. It clears the status flag, copies the animated model's transform onto
            // the runner, orients it toward RunTarget with a 0.25 value, and resets the turn timer
            // and current animation.
            Runner.StatusFlags.ClearFlag(RunnerStatus.eStatus.ChangingDirection);
            Runner.SetTransform(Runner.Mecanim.gameObject.transform);
            Runner.MechanicsHandler.GetMechanicMoveToPositionAndOrientation().
                      ProccessOrientationAction(Runner.transform.forward, Runner.RunTarget - Runner.GetPosition(), 0.25f, false);
            _playingChangeDirectionAnim = false;
            Runner.RemainingTimeToChangeDirection = 0f;
            Runner.ClearCurrentAnim();
        }
    }
}
