using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Controller that determines curves.
    /// </summary>
    public class AiBallController : BallController
    {
        #region Curve Trigger

        /// <summary>
        /// Holds information as to when and how hard the pitch should curve.
        /// </summary>
        public struct CurveTrigger
        {
            /// <summary>
            /// Initializes a new instance of the CurveTrigger struct.
            /// </summary>
            public CurveTrigger(float startTime, float endTime, float acceleration)
            {
                StartTime = startTime;
                EndTime = endTime;
                Acceleration = acceleration;
            }

            /// <summary>
            /// Gets the startTime at which the pitch should start curving.
            /// </summary>
            public float StartTime { get; private set; }

            /// <summary>
            /// Gets the endTime at which the pitch should stop curving.
            /// </summary>
            public float EndTime { get; private set; }

            /// <summary>
            /// Gets the acceleration at which the pitch curves.
            /// </summary>
            public float Acceleration { get; private set; }
        }

        #endregion

        #region Public/Private methods

        /// <summary>
        /// Curve information.
        /// </summary>
        private CurveTrigger _curveTrigger;

        /// <summary>
        /// Determines lateral acceleration based on CurveTrigger for the given pitch.
        /// </summary>
        /// <param name="deltaTime">The amount of time that has passed since the last frame.</param>
        protected override float GetLateralAcceleration(float deltaTime)
        {
            var currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

            // The window is half-open, [StartTime, EndTime). A default trigger has 0..0, which is
            // empty, so it gives no curve until InitiatePitching has run.
            if (currentTime >= _curveTrigger.StartTime && currentTime < _curveTrigger.EndTime)
            {
                return _curveTrigger.Acceleration;
            }

            return 0f;
        }

        public override void InitiatePitching()
        {
            AiPitchData pitchData = Baseball.PitchData as AiPitchData;

            var targetPosition = pitchData.PitchTarget;

            Vector2 rubberTargetPosition = GetTargetForRubberRatio(Baseball.PitchRubberRatio);
            Vector2 difference = targetPosition - rubberTargetPosition;

            // Only the miss along the pitcher's right axis has to be closed by curving. Any depth
            // component is dropped.
            float distanceToCurve = difference.Project(Baseball.PitchRight.ToVector2XZ()).magnitude;

            // Flight time assumes constant horizontal speed from release to the rubber target.
            float timeToTarget = (Baseball.PitchReleasePoint.ToVector2XZ() - rubberTargetPosition).magnitude / Baseball.PitchVelocity.ToVector2XZ().magnitude;
            bool curvesTowardsGlove = difference.Cross(Baseball.PitchVelocity.ToVector2XZ()) < 0f;
            float lateralAcceleration = pitchData.GetLateralAcceleration(curvesTowardsGlove, false, ManagerSingleton<PitchCalculator>.Instance.PitchConstants);
            float curveTime;

            if (lateralAcceleration > 0f)
            {
                // From d = a·t²/2, t = sqrt(2d/a). For example, d = 0.5 m and a = 4 m/s² give t =
                // 0.5 s of curving, timed to end on arrival.
                curveTime = Mathf.Sqrt(2.0f * distanceToCurve / lateralAcceleration);
                if (!curvesTowardsGlove)
                {
                    // The magnitude is computed positive. The sign then picks the side away from
                    // the glove.
                    lateralAcceleration = -lateralAcceleration;
                }
            }
            else
            {
                // A curve time of zero makes StartTime equal EndTime, so the window is empty and
                // no lateral acceleration is applied.
                curveTime = 0f;
            }

            // Uses the same clock as GetLateralAcceleration, so the trigger window and the
            // per-frame check compare like values.
            var currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            // If curveTime exceeds timeToTarget, StartTime is already in the past and curving
            // starts at once.
            _curveTrigger = new CurveTrigger(currentTime + timeToTarget - curveTime, currentTime + timeToTarget, lateralAcceleration);
        }
        #endregion
    }
}
