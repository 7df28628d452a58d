/*
 * Works out a bunt's result. The hit type is always Bunt. The quality depends on where along the
 * bat the contact lands. The launch velocity is built from speed, vertical and horizontal angles,
 * each drawn from a normal distribution whose spread depends on that quality. GetHitVelocity takes
 * the quality that GetHitQuality produces and writes what it draws into the given BuntHitInfo.
 * Tuning values are read from HitQualityCalculator's HitConstants, and every sampled value uses
 * two draws from the simulation manager's global random generator.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class BuntHitCalculator : Singleton<BuntHitCalculator>, IHitCalculator
    {
        enum BatPart
        {
            Handle,
            BarrelInnerEdge,
            Barrel,
            BarrelOuterEdge,
            Tip
        }

        public BuntHitCalculator()
        {
        }

        /// <summary>
        /// Both arguments are ignored; a bunt reports the Bunt hit type whatever the stats.
        /// </summary>
        public eHitType GetHitType(BattingStats battingStats, HitQuality hitQuality)
        {
            return eHitType.Bunt;
        }

        /// <summary>
        /// Only the contact point and bat ends are read. The barrel gives Good, either barrel edge
        /// gives Okay, and the handle or tip gives Bad.
        /// </summary>
        public HitQuality GetHitQuality(Baseball ball, Runner runner, Vector2 swingVector, Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd)
        {
            BatPart batPart = GetHitBatPart(contactPoint, batBegin, batEnd);
            HitQuality hitQuality = HitQuality.Bad;
            switch (batPart)
            {
                case BatPart.Handle:
                case BatPart.Tip:
                    hitQuality = HitQuality.Bad;
                    break;
                case BatPart.Barrel:
                    hitQuality = HitQuality.Good;
                    break;
                case BatPart.BarrelInnerEdge:
                case BatPart.BarrelOuterEdge:
                    hitQuality = HitQuality.Okay;
                    break;
            }
            return hitQuality;
        }

        public Vector3 GetHitVelocity(Baseball ball, Runner runner, Vector2 batBegin, Vector2 batEnd, HitQuality hitQuality, eHitType hitType, HitDirection aimedDirection, BatHitInfo batHitInfo)
        {
            // Callers must pass a BuntHitInfo, because the as-cast yields null for any other
            // BatHitInfo and the writes below go through it.
            BuntHitInfo buntHitInfo = batHitInfo as BuntHitInfo;
            Vector3 hitVelocity = Vector3.zero;
            // The speed is sampled in miles per hour and converted before it is stored and used.
            float speed = GetSpeedOfTheBat(hitQuality) * ConversionUtils.kMilesPerHourToMetersPerSecond;
            buntHitInfo.SpeedOffBat = speed;
            float pitch = GetHitVerticalAngle(hitQuality);
            buntHitInfo.VerticalLaunchAngle = pitch * Mathf.Rad2Deg;
            buntHitInfo.HorizontalAiming = aimedDirection;
            float yaw = GetHitHorizontalAngle(hitQuality, aimedDirection);
            buntHitInfo.HorizontalLaunchAngle = yaw * Mathf.Rad2Deg;
            float sinPitch = Mathf.Sin(pitch);
            // The square root gives a non-negative cosine, which equals cos(pitch) while pitch
            // lies between -90 and 90 degrees.
            float cosPitch = Mathf.Sqrt(1.0f - sinPitch * sinPitch);
            Vector3 forwardVector = ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward;
            // Rotates the batter box forward direction in the ground plane by yaw, converted to
            // degrees for VectorTools.Rotate.
            Vector2 forward2dRotated = VectorTools.Rotate(forwardVector.ToVector2XZ(), Mathf.Rad2Deg * yaw);
            // Normalizing gives the horizontal part unit length, so scaling by cosPitch and
            // setting y to sinPitch yields a unit vector.
            hitVelocity = forward2dRotated.ToVector3XZ().normalized;
            hitVelocity *= cosPitch;
            hitVelocity.y = sinPitch;
            // Example: pitch 30 degrees gives a horizontal length of 0.866 and a height of 0.5, so
            // the result has length equal to speed.
            return hitVelocity * speed;
        }

        /// <summary>
        /// Classifies the contact by its straight-line distance from batBegin as a fraction of bat
        /// length. The variable named projection holds that distance, not a projection onto the
        /// bat. Thresholds are checked from the tip inward, so they must rise from inner edge to
        /// tip. For example, with thresholds of 0.3, 0.5, 0.7 and 0.9, a ratio of 0.6 gives Barrel
        /// and 0.2 gives Handle. If both lengths are zero the ratio is NaN, every comparison fails,
        /// and the result is Handle.
        /// </summary>
        BatPart GetHitBatPart(Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd)
        {
            Vector2 batDir = batEnd - batBegin;
            Vector2 toContactPoint = contactPoint - batBegin;
            float projection = toContactPoint.magnitude;
            float batLength = batDir.magnitude;
            float ratio = projection / batLength;
            BatPart batPart = BatPart.Handle;
            if (ratio >= _hitConstants.BuntConstants.TipBeginRatio)
            {
                batPart = BatPart.Tip;
            }
            else if (ratio >= _hitConstants.BuntConstants.BarrelOuterEdgeBeginRatio)
            {
                batPart = BatPart.BarrelOuterEdge;
            }
            else if (ratio >= _hitConstants.BuntConstants.BarrelBeginRatio)
            {
                batPart = BatPart.Barrel;
            }
            else if (ratio >= _hitConstants.BuntConstants.BarrelInnerEdgeBeginRatio)
            {
                batPart = BatPart.BarrelInnerEdge;
            }
            return batPart;
        }

        /// <summary>
        /// Samples around the tuned optimum, in miles per hour, with the deviation for this
        /// quality. ContactQualityFactors is indexed by the HitQuality value, so it needs one entry
        /// per quality. The result is clamped to two deviations. Example: optimum 20 and deviation
        /// 3 keep the result within 14 to 26.
        /// </summary>
        float GetSpeedOfTheBat(HitQuality hitQuality)
        {
            float optimalValue = _hitConstants.BuntConstants.SpeedOfTheBat.OptimalValue;
            float standardDeviation = _hitConstants.BuntConstants.SpeedOfTheBat.ContactQualityFactors[(int)hitQuality];
            float random01 = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            float random02 = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            float speed = MathUtils.BoxMuller(random01, random02, optimalValue, standardDeviation);
            float min = optimalValue - 2 * standardDeviation;
            float max = optimalValue + 2 * standardDeviation;
            return Mathf.Clamp(speed, min, max);
        }

        float GetHitVerticalAngle(HitQuality hitQuality)
        {
            // Tuned values are in degrees and are converted to radians before sampling, so the
            // returned angle is in radians.
            float optimalValue = Mathf.Deg2Rad * _hitConstants.BuntConstants.VerticalAngle.OptimalValue;
            float standardDeviation = Mathf.Deg2Rad * _hitConstants.BuntConstants.VerticalAngle.ContactQualityFactors[(int)hitQuality];
            float random01 = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            float random02 = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            float angle = MathUtils.BoxMuller(random01, random02, optimalValue, standardDeviation);
            float min = optimalValue - 2 * standardDeviation;
            float max = optimalValue + 2 * standardDeviation;
            // The vertical-angle adjustment runs before the clamp, so the clamp to two deviations
            // has the final say on the range.
            angle = BattingSimulation.AvoidCompletelyVerticalAngle(angle);
            return Mathf.Clamp(angle, min, max);
        }

        /// <summary>
        /// Selects the tuned angle set for the aimed direction. For any other direction the optimum
        /// and deviation stay zero, and the clamp range collapses so the angle is 0.
        /// </summary>
        float GetHitHorizontalAngle(HitQuality hitQuality, HitDirection direction)
        {
            float optimalValue = 0f;
            float standardDeviation = 0f;
            switch (direction)
            {
                case HitDirection.Left:
                    optimalValue = _hitConstants.BuntConstants.HorizontalAngleAimedLeft.OptimalValue;
                    standardDeviation = _hitConstants.BuntConstants.HorizontalAngleAimedLeft.ContactQualityFactors[(int)hitQuality];
                    break;
                case HitDirection.Middle:
                    optimalValue = _hitConstants.BuntConstants.HorizontalAngleAimedMiddle.OptimalValue;
                    standardDeviation = _hitConstants.BuntConstants.HorizontalAngleAimedMiddle.ContactQualityFactors[(int)hitQuality];
                    break;
                case HitDirection.Right:
                    optimalValue = _hitConstants.BuntConstants.HorizontalAngleAimedRight.OptimalValue;
                    standardDeviation = _hitConstants.BuntConstants.HorizontalAngleAimedRight.ContactQualityFactors[(int)hitQuality];
                    break;
            }
            // The optimum is negated while converting to radians, so a positive tuned angle
            // rotates the forward vector the other way. The deviation stays positive so min stays
            // below max.
            optimalValue *= -Mathf.Deg2Rad;
            standardDeviation *= Mathf.Deg2Rad;
            float random01 = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            float random02 = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            float angle = MathUtils.BoxMuller(random01, random02, optimalValue, standardDeviation);
            float min = optimalValue - 2 * standardDeviation;
            float max = optimalValue + 2 * standardDeviation;
            return Mathf.Clamp(angle, min, max);
        }

        #region Hit Constants

        /// <summary>
        /// Looked up on each access, so every calculation reads HitQualityCalculator's current
        /// constants.
        /// </summary>
        HitConstants _hitConstants
        {
            get { return ManagerSingleton<HitQualityCalculator>.Instance.HitConstants; }
        }
        #endregion
    }
}
