/*
 * Drives a computer pitcher through a timed sequence: StartMovement arms a wait, Execute counts it
 * down, and CalculatePitcherDisplacement walks the pitcher toward PitcherDestination before a
 * second countdown runs. CurrentPitchingState links these calls. Execute only advances from the
 * two waiting states, and the displacement method only moves the pitcher while MovingToPosition,
 * switching to WaitingBeforePitching on arrival. When the second wait ends, OnReadyToPitch is
 * raised. Pitch, when called, issues the pitch with data from the PitcherStrategy. Reset returns
 * to StartPitching and has the strategy prepare its next pitch.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// AI Pitcher Controller.
    /// Control the motion and behavior of the AI pitcher. 
    /// </summary>
    public class AiPitcherController : PitcherController
    {
        #region Private members
        private PitchingStates _pitchingState;
        /// <summary>
        /// Created once with a reference back to this controller; it supplies the pitch data and is
        /// reset, primed and disposed along with this controller.
        /// </summary>
        private PitcherStrategy _pitcherStrategy;
        #endregion

        #region Events
        public delegate void ReadyToPitch();
        public event ReadyToPitch OnReadyToPitch;
        #endregion

        #region Constructors
        public AiPitcherController(Fielder fielder) : base(fielder)
        {
            _pitcherStrategy = new PitcherStrategy(this);
        }
        #endregion

        #region Properties

        public float WaitTimeBeforeMove { get; private set; }
        public float WaitTimeBeforePitch { get; private set; }
        public enum PitchingStates 
        {
            StartPitching,
            WaitingForMovement,
            MovingToPosition,
            WaitingBeforePitching,
            ReadyToPitch,
            Pitching,
            Count
        }
        public PitchingStates CurrentPitchingState
        {
            get { return _pitchingState; }
            private set { _pitchingState = value; }
        }

        /// <summary>
        /// Invoked when the pre-move wait runs out, just before the state becomes MovingToPosition;
        /// it starts as an empty delegate so it can be called without a null check.
        /// </summary>
        public Action OnReadyToSwitch = delegate { };

        public Vector3 PitcherDestination { get; set; }

        #endregion

        #region Private functions
        protected override PitchData CreatePitchData()
        {
            return _pitcherStrategy.AiPitchData;
        }
        #endregion

        #region Public methods
        public void StartMovement(Vector3 pitcherDestination, float delayBeforeMove, float delayBeforePitch)
        {
            WaitTimeBeforeMove = delayBeforeMove;
            WaitTimeBeforePitch = delayBeforePitch;
            PitcherDestination = pitcherDestination;
            // Setting the state last arms the countdown in Execute; the delays are in the same
            // units as the deltaTime passed to Execute.
            CurrentPitchingState = PitchingStates.WaitingForMovement;
        }

        public void Pitch()
        {
            CurrentPitchingState = PitchingStates.Pitching;

            // The pitch is issued by whichever fielder the game model holds at the pitcher
            // position, looked up at call time rather than taken from the Pitcher property.
            Fielder pitcher = ManagerSingleton<BallGameModel>.Instance.GetFielder(Game.eDefensePosition.ke_Pitcher);
            pitcher.Pitch(CreatePitchData());
        }
        #endregion

        #region Implementation of the interface Controller

        public override void Execute(float deltaTime)
        {
            if (CurrentPitchingState == PitchingStates.WaitingForMovement)
            {
                // Each call subtracts deltaTime; a 1.5 delay with 0.5 frames reaches 0 on the
                // third call, which fires OnReadyToSwitch and starts the move.
                WaitTimeBeforeMove -= deltaTime;
                if (WaitTimeBeforeMove <= 0)
                {
                    OnReadyToSwitch();
                    CurrentPitchingState = PitchingStates.MovingToPosition;
                }
            }
            else if (CurrentPitchingState == PitchingStates.WaitingBeforePitching)
            {
                WaitTimeBeforePitch -= deltaTime;
                if (WaitTimeBeforePitch <= 0)
                {
                    CurrentPitchingState = PitchingStates.ReadyToPitch;
                    // The event has no default handler, so it is only raised when something has
                    // subscribed.
                    if (OnReadyToPitch != null)
                        OnReadyToPitch();
                }
            }

            // The base Execute runs after the state checks, whatever the state.
            base.Execute(deltaTime);
        }

        public override void Reset()
        {
            base.Reset();
            CurrentPitchingState = PitchingStates.StartPitching;
            _pitcherStrategy.Reset();
            _pitcherStrategy.PrePitch();
        }
        
        public override void Dispose()
        {
			base.Dispose();
            _pitcherStrategy.Dispose();
        }

        public override Vector2 CalculatePitcherDisplacement(float deltaTime)
        {
            if (CurrentPitchingState != PitchingStates.MovingToPosition)
                return Vector3.zero;

            // Movement is computed on the XZ ground plane, ignoring height.
            Vector2 pitcherPosition = Pitcher.GetPosition().ToVector2XZ();
            Vector2 fromTo = PitcherDestination.ToVector2XZ() - pitcherPosition;
            Vector2 displacement = fromTo.normalized * Pitcher.PitcherMovementSpeed * deltaTime;
            // Arrival test: if this frame's step is at least as long as the remaining distance
            // (within 0.001 squared units), the remaining vector is returned so the pitcher lands
            // exactly on the destination. With 0.3 left, speed 5 and deltaTime 0.1 the step is
            // 0.5, so 0.25 - 0.09 >= -0.001 and the state becomes WaitingBeforePitching.
            if (displacement.sqrMagnitude - fromTo.sqrMagnitude >= -0.001f)
            {
                CurrentPitchingState = PitchingStates.WaitingBeforePitching;
                return fromTo;
            }
            return displacement;
        }
        #endregion
    }
}
