/*
 * Holds one batter's serialized hitting, running and swing tuning values behind read-only
 * properties. It also turns a hit type and hit quality into a probability. It does this by adding
 * a base value from the serialized per-type array to a quality modifier from the hit constants,
 * which it reads from the HitQualityCalculator singleton.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace Game
{
    [Serializable]
    public class BattingStats : BaseStats
    {
        [SerializeField] private int _singles;
        [SerializeField] private int _stolenBases;
        [SerializeField] private int _caughtStealing;
        [SerializeField] private float _power;
        [SerializeField] private float _contact;
        [SerializeField] private float _speed;
        /// <summary>
        /// Indexed by the integer value of eHitType, so it needs an entry at every index that
        /// GetHitTypeProbability is asked for.
        /// </summary>
        [SerializeField] private float[] _hitTypeProbabilities;
        [SerializeField] private float _avgVerticalLaunchAngle;
        [SerializeField] private float _strikeZoneSwingProbability;
        [SerializeField] private float _outsideStrikeZoneSwingProbability;

        public int Singles { get { return _singles; } }
        public int StolenBases { get { return _stolenBases; } }
        public int CaughtStealing { get { return _caughtStealing; } }
        public float Power { get { return _power; } }
        public float Contact { get { return _contact; } }
        public float Speed { get { return _speed; } }
        public float AvgVerticalLaunchAngle { get { return _avgVerticalLaunchAngle; } }
        public float StrikeZoneSwingProbability { get { return _strikeZoneSwingProbability; } }
        public float OutsideStrikeZoneSwingProbability { get { return _outsideStrikeZoneSwingProbability; } }

        public float GetHitTypeProbability(eHitType hitType, HitQuality hitQuality)
        {
            // Bunts return 0 before any lookup, so neither the array nor the hit constants are
            // read for them.
            if (hitType == eHitType.Bunt)
            {
                return 0;
            }

            // The modifier is added, not multiplied. For example, a base of 0.20 with a modifier
            // of 0.05 gives 0.25. Nothing clamps the sum to the 0 to 1 range.
            float hitQualityMagnitude = HitConstants.GetHitTypeConstants(hitType).GetProbabilityModifier(hitQuality);
            return _hitTypeProbabilities[(int)hitType] + hitQualityMagnitude;
        }

        /// <summary>
        /// Resolved through the singleton on every access, so it always reflects the calculator's
        /// current constants.
        /// </summary>
        private HitConstants HitConstants { get { return ManagerSingleton<HitQualityCalculator>.Instance.HitConstants; } }
    }
}
