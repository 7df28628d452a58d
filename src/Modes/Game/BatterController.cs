using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base class for all batter controllers.
    /// </summary>
    public abstract class BatterController : Controller
    {
        /// <summary>
        /// A swing returns to Idle 0.9 s after it starts.
        /// </summary>
        private static readonly float _kNormalSwingDuration = 0.9f;
        /// <summary>
        /// A swing can be aborted only during its first 0.1 s.
        /// </summary>
        private static readonly float _kNormalSwingAbortLimit = 0.1f;
        /// <summary>
        /// Starts as a no-op so Invoke never meets a null delegate.
        /// </summary>
        public System.Action<BattingState> OnSetState = (_) => { };
        private bool _batterReadyToSubstitute = true;

        /// <summary>
        /// Initializes a new instance of the BatterController class.
        /// </summary>
        /// <param name="runner">The batter the controller is controlling.</param>
        public BatterController(Runner runner)
        {
            this.Batter = runner;

            // Removed again in Dispose.
            ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
        }

        /// <summary>
        /// Gets the batter we are controlling.
        /// </summary>
        public Runner Batter { get; private set; }

        /// <summary>
        /// Gets or sets the time since the last state switch
        /// </summary>
        protected float StateStartTime { get; private set; }

        /// <summary>
        /// Gets or sets the batter input for the current frame.
        /// </summary>
        public Vector2 BattingInput { get; set; }

        /// <summary>
        /// Gets the batter displacement for the current frame.
        /// </summary>
        public Vector3 Displacement { get; protected set; }

        /// <summary>
        /// Gets or sets whether the next ball dead should be considered a foul ball.
        /// </summary>
        protected bool IsFoulBall { get; set; }

        /// <summary>
        /// Gets or sets whether the batter is ready for its substitution (ready to listen to next pitch again)
        /// </summary>
        public bool BatterReadyToSubstitute
        {
            set
            {
                _batterReadyToSubstitute = value;
            }

            get
            {
                return _batterReadyToSubstitute;
            }
        }

        /// <summary>
        /// Cleans up the controller.
        /// </summary>
        public override void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
            base.Dispose();
        }

        /// <summary>
        /// Determides the next course of action of the batter.
        /// </summary>
        /// <param name="deltaTime">he amount of time that has passed since the last frame.</param>
        public virtual void Execute(float deltaTime)
        {
            // Idle is always abortable, so Swung is set only once a swing is past 0.1 s or a
            // bunt's ball has reached the batter, and only after the pitch.
            if (!this.IsAbortable())
            {
                if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched)
                {
                    if (!this.Batter.Swung)
                    {
                        // The first time the player swings we let the pitcher know.
                        this.Batter.Swung = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the current batter's state to the given state.
        /// </summary>
        /// <param name="state">The state into which to change to.</param>
        protected void SetState(BattingState state)
        {
            bool isBatting = (state == BattingState.Swinging || state == BattingState.Bunting);
            // Fires before the checks below, so listeners are told even when the change is
            // rejected.
            this.OnSetState.Invoke(state);

            if (isBatting)
            {
                // Swing or bunt is rejected in fielding mode or once the ball is caught, and the
                // old state and start time are kept. Outside fielding mode the ball must exist
                // here.
                if (ManagerSingleton<BallGameModel>.Instance.FieldingMode || ManagerSingleton<BallGameModel>.Instance.Baseball.IsCaught)
                {
                    return;
                }
            }

            this.Batter.BattingState = state;
            // Swing timing in IsReadyForTransition and IsAbortable is measured from this time.
            this.StateStartTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
        }

        /// <summary>
        /// Determines whether the batter should transition back to the idle state.
        /// </summary>
        /// <returns>Whether the batter should transition back to Idle.</returns>
        protected bool IsReadyForTransition()
        {
            switch (this.Batter.BattingState)
            {
                case BattingState.Swinging:
                    var currentPlayTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    // Only a swing ends on a timer; every other state reports false.
                    return currentPlayTime >= this.StateStartTime + _kNormalSwingDuration;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the batter's swing can no longer be aborted.
        /// </summary>
        /// <returns>Whether the swing is the point of no return.</returns>
        public bool IsAbortable()
        {
            switch (this.Batter.BattingState)
            {
                case BattingState.Swinging:
                    var currentPlayTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    // A swing started at t = 2.0 is abortable until t = 2.1.
                    return currentPlayTime < this.StateStartTime + _kNormalSwingAbortLimit;
                case BattingState.Bunting:
                    Vector3 diff = ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition() - this.Batter.GetPosition();
                    // A bunt is abortable while the ball is still ahead of the batter along the
                    // box's forward axis. Exactly level counts as not abortable.
                    return Vector3.Dot(diff, ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward) > 0f;
            }
            return true;
        }

        public override void Reset()
        {
            base.Reset();

            if (this.IsFoulBall)
            {
                // After a foul, the batter is put back in the batting position for his handedness.
                Batter.SetBattingPosition(Batter.BattingRighHanded);
            }

            this.Batter.Swung = false;
            this.IsFoulBall = false;
            // Idle is not a batting state, so this change is never rejected.
            this.SetState(BattingState.Idle);
        }
        #region Private methods

        /// <summary>
        /// Listener for when a ball is ruled dead.
        /// </summary>
        /// <param name="deadBallType">The dead ball type that triggered the event.</param>
        private void OnBallDead(eDeadBallType deadBallType)
        {
            // Only the most recent dead ball counts; any non-foul clears the flag.
            if (deadBallType == eDeadBallType.Foul)
            {
                this.IsFoulBall = true;
            }
            else
            {
                this.IsFoulBall = false;
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the position at the center of the batters box.
        /// </summary>
        protected Vector3 GetBattingBoxCenter()
        {
            BatterBoxes boxes = ManagerSingleton<BallGameModel>.Instance.BatterBoxes;

            // Needs CurrentAtBat set. A right-handed batter maps to LeftBoxPosition.
            return ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded ? boxes.LeftBoxPosition : boxes.RightBoxPosition;
        }
        #endregion
    }
}
