using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// state when the fielder catches the ball
    /// 
    /// will manage the remaining time
    /// </summary>
    public class FielderStateCatchBall : FielderState
    {
        private CatchErrorConstants CatchErrorConstants
        {
            get { return _catchErrorConstants; }
        }

        public FielderStateCatchBall()
            : base()
        { }

        #region Inherited Methods

        public override bool In()
        {
            base.In();

            // Out clears this reference, so it is valid only between In and Out.
            _catchInfo = _fielder.Catch;

            // freeze animation : too slow to complete the blend
            _fielder.Mecanim.applyRootMotion = false;

            // calculate catch animation to play
            Character.AnimType catchAnim = GetCatchAnim();

            // set catch animation parameters
            _fielder.SetCatch(_catchInfo.CatchHeight, _catchInfo.CatchSide);

            // stop running motion blend
            _fielder.SetRunningAnimationSpeed(0.0f);

            // let other states properly interpret the transition ( which transition on next frame )
            _catchInfo.CatchStarted = true;

            // calculate initial catching normalized time depending on significant initial velocity
            float catch_anim_length = (SimulationManager.Instance.CurrentPlayTime - _catchInfo.CatchStartTime) / (_catchInfo.CatchTime - _catchInfo.CatchStartTime);
            // The first factor is the fraction of the pre-catch window already gone. With start
            // 1.0, catch 2.0 and now 1.5, it is 0.5, and the animation starts halfway through its
            // pre-catch time.
            float catch_normalized_time = Fielder.GetPreCatchAnimationTime(true, _catchInfo.CatchType, _catchInfo.CatchHeight, _catchInfo.CatchSide, _fielder.PlayerData.ThrowSide) * catch_anim_length;
            _fielder.PlayAnim(catchAnim, false, 0.1f, catch_normalized_time);

            // get ball position at catch time
            Vector3 position = Baseball.Trajectory.GetPosition(_catchInfo.CatchTime);

            // player is now looking at the ball
            _fielder.FaceDirection_XZ(position - _fielder.GetPosition());
            _fielder.IsLookingAtBall = true;

            // if something went wrong, we compensate by running in the direction of the catch
            _runningDir = (position - _fielder.GetPosition()).WithY(0);

            return true;
        }

        public override bool Execute()
        {
            bool done = base.Execute();

            // during the beginning of the animation, if the fielder misses the ball,
            // he is allowed to continue to run a bit along his catching direction (from begining of the animation until _catchRunEndTime
            if (_catchInfo.CatchRunEndTime != float.PositiveInfinity && SimulationManager.Instance.CurrentPlayTime < _catchInfo.CatchRunEndTime)
            { //Run a little bit in catch direction, if lost catch
                // _runningDir is not normalized, so the target scales with the distance to the
                // ball. MoveToward still caps each step at MaxMovingSpeed * DeltaTime.
                _fielder.MoveToward(_fielder.GetPosition() + _runningDir * _fielder.MaxMovingSpeed * GetSM().DeltaTime, _fielder.MaxMovingSpeed * GetSM().DeltaTime);
            }

            float current_time = SimulationManager.Instance.CurrentPlayTime;

            // The catch is tested once, on the first frame at or past CatchTime. Interruption
            // waits until both that test and CatchInterruptionTime are past.
            if (_catchTested && current_time >= _catchInfo.CatchInterruptionTime)
            {//can be interrupted at _catchInfo.CatchInterruptionTime by a Move, a Tag or a Throw
                // When a transition is taken, the state returns at once and DispatchCatchEnded is
                // not sent this frame.
                if (GetSM().ExecuteTransitions((int)(FielderStateMachine.eTransitions.Run | FielderStateMachine.eTransitions.Tag | FielderStateMachine.eTransitions.ThrowBall)))
                {
                    return true;
                }

                // This is sent on every frame after the animation ends until a transition is
                // taken.
                if (!_fielder.PlayingCatchAnim)
                {
                    // even when we complete the catch,
                    // we have to send the notification when animation is over so the fielder can transition to the next thing
                    BallGameModel.Instance.DispatchCatchEnded(_fielder);
                }
            }
            else if (!_catchTested && current_time >= _catchInfo.CatchTime)
            {
                // a catch can be made
                _catchTested = true;

                // we can only receive the ball if we don't already have the ball
                if (Baseball.Owner == null)
                {
                    // do we fumble the ball?
                    if (!ShouldMakeError())
                    {
                        // do we fail the catch?
                        if (ShouldFailCatch(_catchInfo.CatchTypeSubdividionIndex))
                        {
                            // The error roll comes before the diving roll, so a fumble skips the
                            // diving check. When someone already owns the ball, nothing is
                            // dispatched.
                            BallGameModel.Instance.DispatchCatchFailed(_fielder, false, false);
                        }
                        else
                        {
                            _fielder.SetFielderReadyBlendValue(Fielder.eReadyType.Relaxed);
                            BallGameModel.Instance.DispatchBallCaught(_fielder, _catchInfo.CatchTime);
                        }
                    }
                    else
                    {
                        // The error sound plays for drops and for balls let roll alike.
                        AudioScripts.Instance.Error.Play();

                        // did we drop the ball or did we catch it and let it roll?
                        bool dropped = ShouldDropBall();

                        BallGameModel.Instance.DispatchCatchFailed(_fielder, dropped, _catchInfo.CatchType.AllowsStatisticalError());
                    }
                }

                // The animation is cleared in every case, even when another player already had the
                // ball.
                _fielder.ClearCurrentAnim();
            }

            return done;
        }

        public override void Out()
        {
            _fielder.IsLookingAtBall = false;
            base.Out();

            _catchInfo = null;
            // The reset lets the next entry test its catch again.
            _catchTested = false;
        }

        #endregion

        // Getting the catch animation to play
        private Character.AnimType GetCatchAnim()
        {
            // Count is a placeholder that every branch below overwrites.
            catchAnim = Character.AnimType.Count;
            if (_catchInfo.CatchType == eCatchType.Diving)
            {
                catchAnim = Character.AnimType.DivingCatch;
            }
            else if (_catchInfo.CatchType == eCatchType.Jumping)
            {
                catchAnim = Character.AnimType.JumpingCatch;
            }
            else if (_catchInfo.CatchType == eCatchType.Running)
            {
                catchAnim = Character.AnimType.RunningCatch;
            }
            else
            {
                catchAnim = Character.AnimType.Catch;
            }

            return catchAnim;
        }

        /// <summary>
        /// An error happens when the roll is above the catch probability. With a probability of
        /// 0.9, a roll above 0.9 is an error.
        /// </summary>
        private bool ShouldMakeError()
        {
            // can the catch be botched?
            return ErrorPossible() && SimulationManager.Instance.RandomGenerator.NextFloat() > _fielder.GetCatchProbability(_fielder.Catch.CatchType);
        }

        private bool ShouldDropBall()
        {
            // The roll is scaled by 100 to match the percentages in CatchErrorConstants. For a fly
            // ball at 75, a scaled roll of 75 or below drops the ball.
            return SimulationManager.Instance.RandomGenerator.NextFloat() * 100f <= CatchErrorConstants.GetDroppedProbability(BallGameModel.Instance.HitType);
        }

        private bool ShouldFailCatch(int subdivisionIndex)
        {
            switch (_catchInfo.CatchType)
            {
                // Only diving catches can fail. A success probability of 0.8 with an AI factor of
                // 0.5 fails when the roll is above 0.4.
                case eCatchType.Diving: return SimulationManager.Instance.RandomGenerator.NextFloat() > _fielder.FielderConstants.GetDivingCatchSuccessProbability(subdivisionIndex) * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiDivingCatchFactor);
                default: return false;
            }
        }

        private bool ErrorPossible()
        {
            float currentTime = SimulationManager.Instance.CurrentPlayTime;
            Baseball baseball = BallGameModel.Instance.Baseball;

            // Without a trajectory, or below MinSpeedForCatchError, no error is possible.
            bool baseballShouldHaveMomentum = baseball.Trajectory != null && baseball.Trajectory.GetTangentialVelocity(currentTime).magnitude >= _fielder.FielderConstants.MinSpeedForCatchError;
            // Even a fast ball can be botched only when it was hit, the dispatcher allows errors
            // and the ball is live.
            return baseballShouldHaveMomentum && BallGameModel.Instance.Baseball.IsHit && BallGameModel.Instance.FielderDispatcher.CatchErrorAllowed && !BallGameModel.Instance.IsBallDead;
        }

        #region Members

        [SerializeField]
        CatchErrorConstants _catchErrorConstants;

        bool _catchTested;
        CatchInfo _catchInfo;

        Character.AnimType catchAnim;
        Vector3 _runningDir;

        #endregion
    }
}
