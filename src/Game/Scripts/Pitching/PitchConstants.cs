/*
 * Holds designer-tuned pitching numbers as a Unity asset and exposes them read-only, converting
 * units on the way out. Per-speed values such as speed spread, stamina penalty, speed factor and
 * stamina cost are picked by a switch on PitchSpeedType, and a type outside Slow, Medium and Fast
 * yields zero. MPH values are returned after multiplying by
 * ConversionUtils.kMilesPerHourToMetersPerSecond, and the drop-pitch range is stored in feet but
 * returned after multiplying by ConversionUtils.kFootToMeter. Factors, stamina costs and the
 * auto-aim width are returned as stored.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// All the tweekable values for the pitching mechanic.  Done
    /// generically to cover all pitches
    /// </summary>
    public class PitchConstants : ScriptableObject
    {
        /// <summary>
        /// Amplitude and wavelength pairs for the three wobbling pitch kinds; the getters return
        /// these stored instances.
        /// </summary>
        [SerializeField]
        private PitchWobble _slowPitchWobble;
        [SerializeField]
        private PitchWobble _slowKnuckleballWobble;
        [SerializeField]
        private PitchWobble _mediumKnuckleballWobble;

        /// <summary>
        /// Speed spread per speed type, entered in MPH; GetPitchSpeedStandardDeviation applies the
        /// MPH conversion before returning it.
        /// </summary>
        [SerializeField]
        private float _standardDeviationSlow = 10; //MPH
        [SerializeField]
        private float _standardDeviationMedium = 10; //MPH
        [SerializeField]
        private float _standardDeviationFast = 10; //MPH

        [SerializeField]
        private float _staminaPenaltyCeiling = 20; //n, where n*lateralspeed = MPH ceiling reduction for pitcher.

        /// <summary>
        /// Stamina speed penalty per speed type, entered in MPH and converted by
        /// GetStaminaSpeedPenalty.
        /// </summary>
        [SerializeField]
        private float _staminaPenaltySlow = .65f; //MPH
        [SerializeField]
        private float _staminaPenaltyMedium = 1f; //MPH
        [SerializeField]
        private float _staminaPenaltyFast = 1.3f; //MPH

        /// <summary>
        /// Stamina cost per pitch for each speed type, returned unconverted by GetStaminaCost; by
        /// default slow and fast both cost 1.25 while medium costs 1.0.
        /// </summary>
        [SerializeField]
        private float _staminaCostFast = 1.25f;
        [SerializeField]
        private float _staminaCostMedium = 1.0f;
        [SerializeField]
        private float _staminaCostSlow = 1.25f;

        /// <summary>
        /// Returned as stored by LateralMoveStaminaPenaltyFactor, with no unit conversion.
        /// </summary>
        [SerializeField]
        private float _lateralMoveStaminaPenaltyFactor = .05f;

        [SerializeField]
        private float _pitchSideMaxLateralAccelerationPenaltyPercent = .5f; //Max acceleration will be this percent when moving towards side of plate
        [SerializeField]
        private float _returnToCenterLateralAccelerationFactor = 1f; //Factor of acceleration from center to final position

        /// <summary>
        /// Fractions of the pitcher's top speed, e.g. with the default 0.6 a slow pitch from a
        /// pitcher with a 90 MPH maximum travels at 54 MPH.
        /// </summary>
        [SerializeField]
        private float _slowPitchingSpeedFactor = .6f; //Fraction of max mph
        [SerializeField]
        private float _mediumPitchingSpeedFactor = .8f;
        [SerializeField]
        private float _fastPitchingSpeedFactor = 1f;

        /// <summary>
        /// Negative so the acceleration points downward.
        /// </summary>
        [SerializeField]
        private float _dropPitchDownwardAcceleration = -9.8f; //meters per second per second
        /// <summary>
        /// Entered in feet for editing; DropPitchTargetRangeMin and DropPitchTargetRangeMax apply
        /// the foot-to-meter conversion, so callers receive meters.
        /// </summary>
        [SerializeField]
        private float _dropPitchTargetRangeMin = 54.5f; //In feet to convert to meters
        [SerializeField]
        private float _dropPitchTargetRangeMax = 56.5f;
        [SerializeField]
        private float _dropPitchRestitutionCoefficient = .48f;
        [SerializeField]
        private float _dropPitchForwardSlowdownCoefficient = .4f;

        /// <summary>
        /// Returned unconverted, unlike the speed deviations, which are converted from MPH.
        /// </summary>
        [SerializeField]
        private float _staminaStandardDeviation = 3f;

        [SerializeField]
        private float _pitcherAutoAimWidthInches = 17f; //Auto aim divides the plate into equal horizonate thirds

        public float StaminaPenaltyCeiling
        {
            get { return _staminaPenaltyCeiling; }
        }

        public float LateralMoveStaminaPenaltyFactor
        {
            get { return _lateralMoveStaminaPenaltyFactor; }
        }

        public float PitchSideMaxLateralAccelerationPenaltyPercent
        {
            get { return _pitchSideMaxLateralAccelerationPenaltyPercent; }
        }

        public float ReturnToCenterLateralAccelerationFactor
        {
            get { return _returnToCenterLateralAccelerationFactor; }
        }

        public float DropPitchDownwardAcceleration
        {
            get { return _dropPitchDownwardAcceleration; }
        }

        public float DropPitchTargetRangeMin
        {
            get { return _dropPitchTargetRangeMin * ConversionUtils.kFootToMeter; }
        }

        public float DropPitchTargetRangeMax
        {
            get { return _dropPitchTargetRangeMax * ConversionUtils.kFootToMeter; }
        }

        public float DropPitchRestitutionCoeficient
        {
            get { return _dropPitchRestitutionCoefficient; }
        }

        public float DropPitchForwardSlowdownCoefficient
        {
            get { return _dropPitchForwardSlowdownCoefficient; }
        }

        public float StaminaStandardDeviation
        {
            get { return _staminaStandardDeviation; }
        }

        public PitchWobble SlowPitchWobble
        {
            get { return _slowPitchWobble; }
        }

        public PitchWobble SlowKnuckleballWobble
        {
            get { return _slowKnuckleballWobble; }
        }

        public PitchWobble MediumKnuckleballWobble
        {
            get { return _mediumKnuckleballWobble; }
        }

        public float PitcherAutoAimWidthInches
        {
            get { return _pitcherAutoAimWidthInches; }
        }

        /// <summary>
        /// Picks the MPH spread for the type and applies the MPH conversion; a type not listed
        /// leaves mph at 0, so the result is 0.
        /// </summary>
        public float GetPitchSpeedStandardDeviation(PitchSpeedType speedType)
        {
            float mph = 0;
            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    mph = _standardDeviationSlow;
                    break;
                case PitchSpeedType.Medium:
                    mph = _standardDeviationMedium;
                    break;
                case PitchSpeedType.Fast:
                    mph = _standardDeviationFast;
                    break;
                default:
                    break;
            }

            return mph * ConversionUtils.kMilesPerHourToMetersPerSecond;
        }

        /// <summary>
        /// Returns the stored fraction with no conversion; a type not listed gives 0, which scales
        /// any speed down to nothing.
        /// </summary>
        public float GetPitchSpeedFactor(PitchSpeedType speedType)
        {
            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    return _slowPitchingSpeedFactor;

                case PitchSpeedType.Medium:
                    return _mediumPitchingSpeedFactor;

                case PitchSpeedType.Fast:
                    return _fastPitchingSpeedFactor;

                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetPitchSpeedStandardDeviation: e.g. Fast picks 1.3 MPH by
        /// default and then converts it, while a type not listed returns 0.
        /// </summary>
        public float GetStaminaSpeedPenalty(PitchSpeedType speedType)
        {
            float mph = 0;
            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    mph = _staminaPenaltySlow;
                    break;
                case PitchSpeedType.Medium:
                    mph = _staminaPenaltyMedium;
                    break;
                case PitchSpeedType.Fast:
                    mph = _staminaPenaltyFast;
                    break;
                default:
                    break;
            }

            return mph * ConversionUtils.kMilesPerHourToMetersPerSecond;
        }

        /// <summary>
        /// Returns the stored cost with no conversion; a type not listed costs 0.
        /// </summary>
        public float GetStaminaCost(PitchSpeedType speedType)
        {
            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    return _staminaCostSlow;

                case PitchSpeedType.Medium:
                    return _staminaCostMedium;

                case PitchSpeedType.Fast:
                    return _staminaCostFast;

                default:
                    return 0f;
            }
        }
    }
}
