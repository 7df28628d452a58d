/*
 * Drives a fielder who is standing still. In picks an alert or relaxed stance and a ready or idle
 * animation, and re-rolls the idle blend only on first entry or after an exit that came once the
 * ball was hit. Execute keeps writing that starting blend until the animator reports it, then
 * every 7 to 13 seconds fades the idle blend to its mirror value over one second to vary the pose.
 * It also turns toward a batted ball it doesn't hold and tries the Run, ThrowBall, CatchBall and
 * Tag transitions.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Basic fielder state.
    /// </summary>
    public class FielderStateIdle : FielderState
    {
        // Idle animation frequency variation constants
        const float _randomTimerZoneToUpdateIdleAnim = 3.0f;
        /// <summary>
        /// Base wait between idle variations; In adds a random offset of up to three seconds either
        /// way, so each wait falls between 7 and 13 seconds.
        /// </summary>
        const float _baseTimeToUpdateIdleAnim = 10.0f;
        const float _timeToBlend = 1.0f;

        // Idle animation frequency variation vars
        float _timeToUpdateIdleAnim;
        float _currentTimeToUpdateIdleAnim;
        bool _startBlendingIdle = false;
        float _currentInterpolationTime;
        float _idleBlendFactorToReach;
        float _initialIdleBlendFactor;
        bool _initialIdleBlendFactorSet;

        /// <summary>
        /// Starts true so the first entry always sets up the blend; afterwards Out sets it from
        /// WasBallHit.
        /// </summary>
        bool _needToUpdateIdleBlendFactor = true;

        public FielderStateIdle()
            : base()
        { }

        public override bool In()
        {
            base.In();

            // Re-rolled on every entry, even when the blend state below is kept.
            _timeToUpdateIdleAnim = _baseTimeToUpdateIdleAnim + UnityEngine.Random.Range(-_randomTimerZoneToUpdateIdleAnim, _randomTimerZoneToUpdateIdleAnim);

            if (_needToUpdateIdleBlendFactor)
            {
                //Defense idle animation frequency and timer init
                _startBlendingIdle = false;

                _idleBlendFactorToReach = 0.0f;
                _currentTimeToUpdateIdleAnim = 0.0f;
                _currentInterpolationTime = 0.0f;
                _initialIdleBlendFactorSet = false;

                _needToUpdateIdleBlendFactor = false;

                _initialIdleBlendFactor = GetIdleBlendFactor();
                _fielder.SetIdleBlendValue(_initialIdleBlendFactor);
            }

            // Alert when holding the ball, or for the pitcher before any hit; relaxed otherwise.
            _fielder.SetFielderReadyBlendValue((_fielder.HasBall || (_fielder.IsPitcher() && !BallGameModel.Instance.WasBallHit))
                                ? Fielder.eReadyType.Alert
                                : Fielder.eReadyType.Relaxed);

            _fielder.SetRunningAnimationSpeed(0.0f);

            // A hit, pickoff or steal uses FielderReady; otherwise the fielder's own
            // IdleAnimation, which FielderStatePitch switches to FielderReady after a pitch.
            _fielder.PlayAnim((BallGameModel.Instance.WasBallHit || BallGameModel.Instance.DuringPickOffPlay || BallGameModel.Instance.StealAttemptOngoing) ? Character.AnimType.FielderReady : _fielder.IdleAnimation, true, 0.0f, 0.0f);

            return false;
        }

        public override bool Execute()
        {
            bool done = base.Execute();

            //Since values for the ideal blends are set during the postCatch state and blended to later, 
            //we have to initialize the next idle blend with the previous animation's blend value
            if (!_initialIdleBlendFactorSet)
            {
                // The value may not be taken on the first write, so it is compared and rewritten
                // each frame until the animator reads back exactly the chosen factor.
                if (_initialIdleBlendFactor == _fielder.GetCurrentIdleBlendValue())
                {
                    _initialIdleBlendFactorSet = true;
                }
                else if (_initialIdleBlendFactor != _fielder.GetCurrentIdleBlendValue())
                {
                    _fielder.SetIdleBlendValue(_initialIdleBlendFactor);

                    if (_fielder.GetCurrentIdleBlendValue() == _initialIdleBlendFactor)
                    {
                        _initialIdleBlendFactorSet = true;
                    }
                }
            }

            //Restart idle animation timer
            _currentTimeToUpdateIdleAnim += Time.deltaTime;

            if (!_startBlendingIdle && _currentTimeToUpdateIdleAnim >= _timeToUpdateIdleAnim)
            {//Start blending into a different idle version
                // The wait timer restarts when a fade begins and keeps counting during it, so the
                // next fade is scheduled from this fade's start.
                _currentTimeToUpdateIdleAnim = 0;
                _currentInterpolationTime = 0;

                _startBlendingIdle = true;

                // Target is the mirror of the current blend: a current value of 0.3 gives 0.7.
                _idleBlendFactorToReach = 1.0f - _fielder.GetCurrentIdleBlendValue();
            }

            if (_startBlendingIdle)
            {
                float lerpIdleValue = 0;

                _currentInterpolationTime += Time.deltaTime;

                // After one second the target is written directly, ending the fade even if the
                // lerp had not reached it.
                if (_currentInterpolationTime >= _timeToBlend)
                {
                    _startBlendingIdle = false;
                    lerpIdleValue = _idleBlendFactorToReach;
                }
                else
                {
                    // The lerp starts from the value already moved toward the target, so it closes
                    // in faster than linear: from 0.3 toward 0.7 with deltaTime 0.25, the frames
                    // give 0.4, 0.55 and 0.6625, then the fourth snaps to 0.7.
                    lerpIdleValue = Mathf.Lerp(_fielder.GetCurrentIdleBlendValue(), _idleBlendFactorToReach, Mathf.Clamp01(_currentInterpolationTime / _timeToBlend));
                }

                _fielder.SetIdleBlendValue(lerpIdleValue);
            }

            if (BallGameModel.Instance.WasBallHit && !_fielder.HasBall)
            {
                _fielder.FaceTarget(BallGameModel.Instance.Baseball);
            }

            if (GetSM().ExecuteTransitions((int)(FielderStateMachine.eTransitions.Run | FielderStateMachine.eTransitions.ThrowBall | FielderStateMachine.eTransitions.CatchBall | FielderStateMachine.eTransitions.Tag)))
            {
                return true;
            }

            return done;
        }

        public override void Out()
        {
            base.Out();
            // Only a hit leaves the flag set, so returning to idle after a pitch that wasn't hit
            // keeps the current blend, timers and target.
            _needToUpdateIdleBlendFactor = BallGameModel.Instance.WasBallHit;
        }

        /// <summary>
        /// The second baseman takes one of the two infielder blends at random, since Range(0, 2)
        /// yields 0 or 1.
        /// </summary>
        private float GetIdleBlendFactor()
        {
            if (_fielder.DefensivePosition == eDefensePosition.ke_SecondBase)
            {
                int rnd = UnityEngine.Random.Range(0, 2);

                switch (rnd)
                {
                    case 0: return _fielder.GetFirstInfielderIdleBlend();
                    default: return _fielder.GetSecondInfielderIdleBlend();
                }
            }
            else if (_fielder.DefensivePosition == eDefensePosition.ke_Shortstop)
            {
                // The shortstop's choice follows the second baseman's current blend: above the
                // threshold gives the first infielder blend, otherwise the second. Every other
                // position takes a random fielder blend.
                if (BallGameModel.Instance.FielderCollection.Get(eDefensePosition.ke_SecondBase).GetCurrentIdleBlendValue() > _fielder.GetShortStopIdleBlendValuesThreshold())
                {
                    return _fielder.GetFirstInfielderIdleBlend();
                }
                else
                {
                    return _fielder.GetSecondInfielderIdleBlend();
                }
            }

            return _fielder.GetRandomFielderIdleBlend();
        }
    }
}
