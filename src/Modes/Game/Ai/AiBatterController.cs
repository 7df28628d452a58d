using System;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Used to store AI batter info in editor mode
    /// </summary>
    public class AiBatterInfo
    {
        [DebugMenuInspect("", "")]
        public float PositionOffset { get; set; }

        [DebugMenuInspect("", "")]
        public float SwingTimingOffset { get; set; }

        [DebugMenuInspect("", "")]
        public float AverageVerticalLaunchAngle { get; set; }

        [DebugMenuInspect("", "")]
        public string StrikeZone { get; set; }

        [DebugMenuInspect("", "")]
        public float ZSwingPercent { get; set; }

        [DebugMenuInspect("", "")]
        public float OSwingPercent { get; set; }

        [DebugMenuInspect("", "")]
        public float SwingPercent { get; set; }
    }

    /// <summary>
    /// Computer controlled batter.
    /// </summary>
    public class AiBatterController : BatterController
    {
        /// <summary>
        /// Fraction of the remaining distance covered per second. At 60 fps each frame closes about
        /// 6% of it, an eased approach.
        /// </summary>
        private const float kRecenterSpeed = 3.6f;
        /// <summary>
        /// Seconds of active play before the substitution decision is taken.
        /// </summary>
        private const float kTotalDesicionTimeToSubstitute = 0.2f;

        /// <summary>
        /// Whether the decision to swing was done
        /// </summary>
        private bool _decisionDone = false;

        /// <summary>
        /// The point the batter is currently trying to run to for centering his movement.
        /// </summary>
        private Vector3 _recenterPoint;

        /// <summary>
        /// Whether the decision of whether the batter should be substituted (should listen to pitches again) was done.
        /// </summary>
        private bool _decisionToSubstituteDone = false;

        /// <summary>
        /// Current decision time to substitute the batter
        /// </summary>
        private float _currentDecisionTimeToSubstitute = 0f;

        /// <summary>
        /// Initializes a new instance of the AiBatterController class.
        /// </summary>
        /// <param name="runner">The batter the controller controls.</param>
        public AiBatterController(Runner runner) : base(runner)
        {
            this.Displacement = Vector3.zero;
            this.SetState(BattingState.Idle);
            this.BatterStrategy = new BatterStrategy(this.Batter);
            // Needs CurrentAtBat to be set, since the box side depends on the batter's handedness.
            this._recenterPoint = this.GetBattingBoxCenter();
            runner.RealBatSupported = false;

            // Removed again in Dispose.
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
        }

        /// <summary>
        /// Gets or sets the BatterStrategy class.
        /// </summary>
        private BatterStrategy BatterStrategy { get; set; }

        /// <summary>
        /// Gets AIBatterConstants from BallGameModel.
        /// </summary>
        private AIBatterConstants AIBatterConstants
        {
            get
            {
                return ManagerSingleton<BallGameModel>.Instance.AIBatterConstants;
            }
        }

        /// <summary>
        /// Determines the next course of action of the AI Batter.
        /// </summary>
        /// <param name="deltaTime">he amount of time that has passed since the last frame.</param>
        public override void Execute(float deltaTime)
        {
            // Before the pitch the batter recenters and runs the substitution timer. After it, the
            // strategy drives movement and input.
            if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched)
            {
                if (this.Batter.IsBatting)
                {
                    // Once the ball is caught the strategy stops updating. Displacement and input
                    // keep their last values, while the batting state still updates.
                    if (!ManagerSingleton<BallGameModel>.Instance.Baseball.IsCaught)
                    {
                        this.BatterStrategy.Update(deltaTime);
                        this.Displacement = this.BatterStrategy.BatterDisplacement;
                        this.BattingInput = this.BatterStrategy.BattingInput;
                    }

                    this.UpdateBattingState();
                }
            }
            else
            {
                // Taken at most once per reset, after PlayActive has accumulated 0.2 s.
                if (!_decisionToSubstituteDone && ManagerSingleton<BallGameModel>.Instance.PlayActive)
                {
                    _currentDecisionTimeToSubstitute += deltaTime;

                    if (_currentDecisionTimeToSubstitute >= kTotalDesicionTimeToSubstitute)
                    {
                        // Dispatches only if the flag was already true, then forces it true. A
                        // false flag therefore suppresses just one dispatch.
                        if (BatterReadyToSubstitute)
                        {
                            ManagerSingleton<BallGameModel>.Instance.DispatchAiBatterReadyToListen();
                        }
                        _decisionToSubstituteDone = true;
                        BatterReadyToSubstitute = true;
                    }
                }

                this.Displacement = this.GetRecenterDisplacement(deltaTime);
            }

            // Runs after Displacement is set so the base sees this frame's values.
            base.Execute(deltaTime);
        }

        /// <summary>
        /// Updates the batting state the AI is currently seeking to execute.
        /// </summary>
        private void UpdateBattingState()
        {
            Baseball baseball = ManagerSingleton<BallGameModel>.Instance.Baseball;
            // At most one swing or bunt per pitch; _decisionDone is cleared in Reset. Undetermined
            // and LetPass start nothing, and any other decision besides Swing bunts.
            if (baseball != null &&
                this.Batter.BattingState == BattingState.Idle &&
                !this._decisionDone &&
                (this.BatterStrategy.SwingDecision != BatterStrategy.eSwingDecision.Undetermined && this.BatterStrategy.SwingDecision != BatterStrategy.eSwingDecision.LetPass))
            {
                this._decisionDone = true;
                if (this.BatterStrategy.SwingDecision == BatterStrategy.eSwingDecision.Swing)
                {
                    this.SetState(BattingState.Swinging);
                }
                else
                {
                    this.SetState(BattingState.Bunting);
                }
            }
            else if (this.IsReadyForTransition())
            {
                this.SetState(BattingState.Idle);
            }
        }

        /// <summary>
        /// Computes the displacement to bring the batter towards the center of the batting box.
        /// </summary>
        /// <param name="deltaTime">The amount of time that has passed since the last frame.</param>
        private Vector3 GetRecenterDisplacement(float deltaTime)
        {
            Vector3 direction = this._recenterPoint - this.Batter.transform.position;
            // Proportional and unclamped, so speed shrinks as the batter nears the point.
            return direction * deltaTime * kRecenterSpeed;
        }

        /// <summary>
        /// Selects a new valid point within the batting box so the batter is not always returning to the same point.
        /// </summary>
        private void ResetRecenterPoint()
        {
            Vector3 batterBoxCenter = this.GetBattingBoxCenter();
            // Full 3D distance from the box centre to the batter.
            float height = (batterBoxCenter - this.Batter.transform.position).magnitude;

            // Outside the radius, a random point inside the circle around the centre is taken, on
            // the XZ plane with no height offset. Inside, the batter stays where he is.
            if (height > this.AIBatterConstants.RecenteringCircleRadius)
            {
                Vector2 firstPoint = UnityEngine.Random.insideUnitCircle * this.AIBatterConstants.RecenteringCircleRadius;
                this._recenterPoint = batterBoxCenter + new Vector3(firstPoint.x, 0, firstPoint.y);
            }
            else
            {
                SetRecenterPointToBatter();
            }
        }

        private void SetRecenterPointToBatter()
        {
            _recenterPoint = Batter.transform.position;
        }

        /// <summary>
        /// Called from the StateController whenever a new play is played.
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            // Clears leftover movement so the batter doesn't drift into the new play.
            this.Displacement = Vector3.zero;
        }

        /// <summary>
        /// Resets the controller back to its original state.
        /// </summary>
        public override void Reset()
        {
            // Strategy and recenter point are reset before the flags. base.Reset then returns the
            // state to Idle.
            this.BatterStrategy.Reset();
            this.ResetRecenterPoint();

            this._decisionDone = false;
            this._decisionToSubstituteDone = false;
            this._currentDecisionTimeToSubstitute = 0f;
            base.Reset();
        }

        /// <summary>
        /// Cleans up any resources used by the controller.
        /// </summary>
        public override void Dispose()
        {
            this.BatterStrategy.Dispose();
            // Execute and Reset use the strategy, so they must not run after Dispose.
            this.BatterStrategy = null;

            ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            base.Dispose();
        }
    }
}
