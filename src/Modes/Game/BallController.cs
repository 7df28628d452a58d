using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Parent class for ball controller types.
    /// </summary>
    public abstract class BallController : Controller
    {
        #region Protected Methods

        /// <summary>
        /// Gets the current lateral acceleration amount.
        /// </summary>
        /// <param name="deltaTime">The amount of time that has passed since the last frame.</param>
        /// <returns>The amount of lateral acceleration.</returns>
        protected abstract float GetLateralAcceleration(float deltaTime);

        /// <summary>
        /// Gets the baseball in play.
        /// </summary>
        protected Baseball Baseball
        {
            // Always the model's current ball, read fresh on each access.
            get { return ManagerSingleton<BallGameModel>.Instance.Baseball; }
        }

        #endregion

        #region Public/Private methods

        /// <summary>
        /// Computes the actual target for a given rubber ratio. 
        /// </summary>
        /// <param name="rubberRatio">The rubber ratio (between -1 and 1), -1 being entirely left and 1 being entirely right.</param>
        /// <returns>rhe actual target.</returns>
        public static Vector2 GetTargetForRubberRatio(float rubberRatio)
        {
            Transform strikeZone = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform;
            Vector2 center = strikeZone.position.ToVector2XZ();
            Vector2 right = strikeZone.right.ToVector2XZ();
            // The ratio scales half the auto-aim width. With ratio 1 and a width of 20 in, the
            // target is 10 in, or 0.254 m, right of centre.
            return center + right * rubberRatio * ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherAutoAimWidthInches * 0.5f * ConversionUtils.kInchToMeter;
        }

        /// <summary>
        /// Gets gthe rubber Ratio to hit a target.
        /// </summary>
        /// <param name="target">The position we are trying to hit.</param>
        /// <returns></returns>
        public static float GetBestRubberRatioForTarget(Vector2 target)
        {
            var strikeZoneCollider = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider;

            Vector2 center = strikeZoneCollider.transform.position.ToVector2XZ();
            Vector2 right = strikeZoneCollider.transform.right.ToVector2XZ();
            // Half the auto-aim width in metres, the same scale GetTargetForRubberRatio uses.
            float totalWidth = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherAutoAimWidthInches * ConversionUtils.kInchToMeter * 0.5f;
            // Only the right-axis component counts, so depth offset from the centre is ignored.
            float rubberRatio = (target - center).Project(right).magnitude / totalWidth;

            // Mathf.Sign returns 1 for zero, so a target exactly on centre keeps a ratio of +0.
            if (Mathf.Sign(Vector2.Dot(target - center, right)) == -1f)
            {
                rubberRatio = -rubberRatio;
            }

            // Targets beyond half the width map to ±1.
            return Mathf.Clamp(rubberRatio, -1f, 1f);
        }

        /// <summary>
        /// Updates the lateral acceleration the ball will experience.
        /// </summary>
        /// <param name="deltaTime">The amount of time that has passed since the last frame.</param>
        public virtual void Update(float deltaTime)
        {
            // Overwrites the ball's lateral acceleration on every update with the subclass's
            // value.
            Baseball.LateralAcceleration = this.GetLateralAcceleration(deltaTime);
        }

        /// <summary>
        /// Computes the direction from the ball to a target.
        /// </summary>
        /// <param name="target">Where the pitch is trying to go.</param>
        protected Vector3 CalculatePitchDirection(Vector3 target)
        {
            return (target - Baseball.GetPosition()).normalized;
        }

        /// <summary>
        /// Performs any actions necessary when a pitch is pitched.
        /// </summary>
        public virtual void InitiatePitching()
        {
            // no-op for the base class
        }

        #endregion
    }
}
