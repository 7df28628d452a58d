/*
 * Serializable per-pitcher tuning values. Curve is read in meters after conversion from inches,
 * and pitch speeds are read in meters per second after conversion from miles per hour. The
 * serialized arrays are indexed by the integer value of the matching enum, so each array needs an
 * entry at every index that is looked up. GetPitchWobble picks the wobble from the
 * PitchCalculator's constants by speed and knuckleball flag.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class PitchingStats : BaseStats
    {
        /// <summary>
        /// The conversion happens on every read; the stored value stays in inches.
        /// </summary>
        public float Curve { get { return _curve * ConversionUtils.kInchToMeter; } }
        public float Sink { get { return _sink; } }
        public float Stamina { get { return _stamina; } }
        public float StrikeProbability { get { return _strikeProbability; } }

        public bool IsSideArmPitcher { get { return _isSideArmPitcher; } }
        public bool IsKnuckleballPitcher { get { return _isKnuckleballPitcher; } }

        [SerializeField] private float _curve;
        [SerializeField] private float _sink;
        [SerializeField] private float _stamina;

        [SerializeField] private float[] _pitchAvgSpeeds;
        [SerializeField] private float[] _pitchTypeProbabilities;
        [SerializeField] private float[] _hitTypeProbabilities;

        [SerializeField] private float _strikeProbability;
        [SerializeField] private bool _isSideArmPitcher;
        [SerializeField] private bool _isKnuckleballPitcher;

        public float GetPitchAverageSpeed(PitchSpeedType speedType)
        {
            // The stored value stays in miles per hour; the result is that value times
            // kMilesPerHourToMetersPerSecond.
            return _pitchAvgSpeeds[(int)speedType] * ConversionUtils.kMilesPerHourToMetersPerSecond;
        }

        public float GetPitchTypeProbability(eAiPitchType pitchType)
        {
            return _pitchTypeProbabilities[(int)pitchType];
        }

        public float GetHitTypeProbability(eHitType hitType)
        {
            return _hitTypeProbabilities[(int)hitType];
        }

        public PitchWobble GetPitchWobble(PitchSpeedType speedType)
        {
            PitchConstants pitchConstants = ManagerSingleton<PitchCalculator>.Instance.PitchConstants;

            // Slow pitches wobble for every pitcher, using the knuckleball variant when flagged.
            // Medium pitches wobble only for knuckleballers. Fast pitches never wobble. Any other
            // speed type returns null.
            switch(speedType)
            {
                case (PitchSpeedType.Slow): return (!IsKnuckleballPitcher) ? pitchConstants.SlowPitchWobble : pitchConstants.SlowKnuckleballWobble;
                case (PitchSpeedType.Medium): return (IsKnuckleballPitcher) ? pitchConstants.MediumKnuckleballWobble : PitchWobble.NoWobble;
                case (PitchSpeedType.Fast): return PitchWobble.NoWobble;
            }

            return null;
        }
    }
}
