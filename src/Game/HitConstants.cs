/*
 * Defines the serialized hit tuning: per-hit-type launch ranges and weights, contact-quality
 * factors, bunt settings, and swing settings with per-difficulty values. HitConstants is the
 * asset; it owns a fixed-order list of HitTypeConstants, plus one BuntConstants and one
 * SwingConstants. Lookups go by enum: GetHitTypeConstants maps a hit type to a list slot,
 * GetProbabilityModifier maps contact quality to a modifier, and GetValue maps a batting
 * difficulty to one of six stored values. These types only store and select values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    #region Classes

    /// <summary>
    /// One bunt output setting: an optimal value plus a set of contact-quality factors.
    /// </summary>
    [Serializable]
    public class BuntHitProperty
    {
        #region Exposed variables

        [SerializeField] private float _optimalValue = 1;
        /// <summary>
        /// The default array has three entries, all 0.
        /// </summary>
        [SerializeField] private float[] _contactQualityFactors = new float[3];

        #endregion

        #region Accessors

        public float OptimalValue
        {
            get
            {
                return _optimalValue;
            }
        }

        public float[] ContactQualityFactors
        {
            get
            {
                // Returns the array itself, not a copy, so a caller writing into it changes this
                // object's data.
                return _contactQualityFactors;
            }
        }

        #endregion
    }

    [Serializable]
    public class BuntConstants
    {
        #region Exposed variables

        /// <summary>
        /// Each property starts as a fresh instance with an optimal value of 1 and three zero
        /// factors, so none is null in a newly constructed object.
        /// </summary>
        [SerializeField] private BuntHitProperty _speedOfTheBat = new BuntHitProperty();
        [SerializeField] private BuntHitProperty _verticalAngle = new BuntHitProperty();
        [SerializeField] private BuntHitProperty _horizontalAngleAimedLeft = new BuntHitProperty();
        [SerializeField] private BuntHitProperty _horizontalAngleAimedMiddle = new BuntHitProperty();
        [SerializeField] private BuntHitProperty _horizontalAngleAimedRight = new BuntHitProperty();

        /// <summary>
        /// The four default start ratios increase in field order: 0.3, 0.4, 0.7 and 0.95.
        /// </summary>
        [SerializeField] private float _barrelInnerEdgeBeginRatio = 0.3f;
        [SerializeField] private float _barrelBeginRatio = 0.4f;
        [SerializeField] private float _barrelOuterEdgeBeginRatio = 0.7f;
        [SerializeField] private float _tipBeginRatio = 0.95f;
        #endregion

        #region Accessors

        public BuntHitProperty SpeedOfTheBat
        {
            get
            {
                return _speedOfTheBat;
            }
        }

        public BuntHitProperty VerticalAngle
        {
            get
            {
                return _verticalAngle;
            }
        }

        public BuntHitProperty HorizontalAngleAimedLeft
        {
            get
            {
                return _horizontalAngleAimedLeft;
            }
        }

        public BuntHitProperty HorizontalAngleAimedMiddle
        {
            get
            {
                return _horizontalAngleAimedMiddle;
            }
        }

        public BuntHitProperty HorizontalAngleAimedRight
        {
            get
            {
                return _horizontalAngleAimedRight;
            }
        }

        public float BarrelInnerEdgeBeginRatio
        {
            get
            {
                return _barrelInnerEdgeBeginRatio;
            }
        }

        public float BarrelBeginRatio
        {
            get
            {
                return _barrelBeginRatio;
            }
        }

        public float BarrelOuterEdgeBeginRatio
        {
            get
            {
                return _barrelOuterEdgeBeginRatio;
            }
        }

        public float TipBeginRatio
        {
            get
            {
                return _tipBeginRatio;
            }
        }
        #endregion
    }

    /// <summary>
    /// Swing tuning: foul-ball correction angles and assistance, distance-quality ratios, a
    /// pinch-hitter power bonus, a stamina factor, and per-difficulty settings.
    /// </summary>
    [Serializable]
    public class SwingConstants
    {
        #region Exposed variables

        [SerializeField] private SwingDifficultySettings _swingDifficultySettings;

        [SerializeField] private float _staminaPenaltyBonusFactor = 1;
        /// <summary>
        /// Both ratios default to 0.5 and are returned unchanged.
        /// </summary>
        [SerializeField] private float _distanceQualityMiddlePositionRatio = 0.5f;
        [SerializeField] private float _distanceQualityToleranceRatio = 0.5f;
        [SerializeField] private float _pinchHitterFirstAtBatPowerBonus = 0.1f;
        /// <summary>
        /// The defaults give a maximum correction angle of 100, a minimum of 45 and a delta of 25.
        /// </summary>
        [SerializeField] private float _maxFoulBallCorrectionAngle = 100;
        [SerializeField] private float _foulAssistanceFactor = 1;
        [SerializeField] private float _minFoulBallCorrectionAngle = 45;
        [SerializeField] private float _deltaCorrectionAngle = 25;

        #endregion

        #region Accessors
        public float StaminaPenaltyBonusFactor
        {
            get { return _staminaPenaltyBonusFactor; }
        }

        public float DistanceQualityMiddlePositionRatio
        {
            get { return _distanceQualityMiddlePositionRatio; }
        }

        public float DistanceQualityToleranceRatio
        {
            get { return _distanceQualityToleranceRatio; }
        }

        public float PinchHitterFirstAtBatPowerBonus
        {
            get { return _pinchHitterFirstAtBatPowerBonus; }
        }

        public float MaxFoulBallCorrectionAngle
        {
            get { return _maxFoulBallCorrectionAngle; }
        }

        public float FoulAssistanceFactor
        {
            get { return _foulAssistanceFactor; }
        }

        public float MinFoulBallCorrectionAngle
        {
            get { return _minFoulBallCorrectionAngle; }
        }

        public float DeltaCorrectionAngle
        {
            get { return _deltaCorrectionAngle; }
        }

        public SwingDifficultySettings SwingDifficultySettings
        {
            get
            {
                return _swingDifficultySettings;
            }
        }
        #endregion
    }

    /// <summary>
    /// Wraps per-difficulty values; the only one here is the contact grace period factor.
    /// </summary>
    [Serializable]
    public class SwingDifficultySettings
    {
        #region Exposed variables

        [SerializeField] private BattingDifficultySettingFloat _contactGracePeriodFactor;

        #endregion

        #region Accessors

        public float GetContactGracePeriodFactor(BattingDifficulty difficulty)
        {
            // Delegates to GetValue, so an unlisted difficulty falls back to the easy value.
            return _contactGracePeriodFactor.GetValue(difficulty);
        }

        #endregion
    }

    /// <summary>
    /// Closes the generic setting over float, giving the serialized field a concrete non-generic
    /// type.
    /// </summary>
    [Serializable]
    public class BattingDifficultySettingFloat : BattingDifficultySetting<float>
    {
    }

    /// <summary>
    /// Holds six values of T, one per batting difficulty: three player tiers and three AI tiers.
    /// </summary>
    [Serializable]
    public class BattingDifficultySetting<T>
    {
        #region Exposed variables

        /// <summary>
        /// Every value defaults to default(T), so for float all six start at 0 until set in the
        /// asset.
        /// </summary>
        [SerializeField] private T _easy = default(T);
        [SerializeField] private T _medium = default(T);
        [SerializeField] private T _hard = default(T);
        [SerializeField] private T _aiEasy = default(T);
        [SerializeField] private T _aiMedium = default(T);
        [SerializeField] private T _aiHard = default(T);

        #endregion

        #region Accessors

        public T Easy
        {
            get { return _easy; }
        }

        public T Medium
        {
            get { return _medium; }
        }

        public T Hard
        {
            get { return _hard; }
        }

        public T AiEasy
        {
            get { return _aiEasy; }
        }

        public T AiMedium
        {
            get { return _aiMedium; }
        }

        public T AiHard
        {
            get { return _aiHard; }
        }

        #endregion

        #region Functions

        public T GetValue(BattingDifficulty battingDifficulty)
        {
            // Starts from the easy value, so a difficulty outside the six listed cases returns
            // _easy instead of failing. For example, AiMedium returns _aiMedium.
            T returnValue = _easy;
            switch (battingDifficulty)
            {
                case BattingDifficulty.Easy:
                    returnValue = _easy;
                    break;
                case BattingDifficulty.Medium:
                    returnValue = _medium;
                    break;
                case BattingDifficulty.Hard:
                    returnValue = _hard;
                    break;
                case BattingDifficulty.AiEasy:
                    returnValue = _aiEasy;
                    break;
                case BattingDifficulty.AiMedium:
                    returnValue = _aiMedium;
                    break;
                case BattingDifficulty.AiHard:
                    returnValue = _aiHard;
                    break;
                default:
                    break;
            }

            return returnValue;
        }

        #endregion
    }

    /// <summary>
    /// One weighted band of launch speed and vertical angle: lower and upper bounds for each, plus
    /// a probability.
    /// </summary>
    [Serializable]
    public class HitRange
    {
        #region Properties
        [SerializeField] private float _speedLowerBound;
        [SerializeField] private float _speedUpperBound;
        [SerializeField] private float _verticalAngleLowerBound;
        [SerializeField] private float _verticalAngleUpperBound;
        [SerializeField] private float _probability;

        #endregion Properties

        #region Ctor

        public HitRange(float speedLowerBound, float speedUpperBound, float verticalAngleLowerBound, float verticalAngleUpperBound, float probability)
        {
            _speedLowerBound = speedLowerBound;
            _speedUpperBound = speedUpperBound;
            _verticalAngleLowerBound = verticalAngleLowerBound;
            _verticalAngleUpperBound = verticalAngleUpperBound;
            _probability = probability;
        }

        #endregion Ctor

        #region Accessors

        public float SpeedLowerBound
        {
            get { return _speedLowerBound; }
        }

        public float SpeedUpperBound
        {
            get { return _speedUpperBound; }
        }

        public float VerticalAngleLowerBound
        {
            get { return _verticalAngleLowerBound; }
        }

        public float VerticalAngleUpperBound
        {
            get { return _verticalAngleUpperBound; }
        }

        public float Probability
        {
            get { return _probability; }
        }

        #endregion Accessors
    }

    /// <summary>
    /// Settings for one hit category: a list of launch ranges, a total weight, and probability
    /// modifiers for good and bad contact.
    /// </summary>
    [Serializable]
    public class HitTypeConstants
    {
        #region Properties

        [SerializeField] List<HitRange> _hitRanges;
        /// <summary>
        /// Stored as given and not derived from the range probabilities here, so editing the ranges
        /// does not change it.
        /// </summary>
        [SerializeField] private float _totalWeight;

        [SerializeField] float _hitGoodContactProbabilityModifier;
        [SerializeField] float _hitBadContactProbabilityModifier;

        #endregion Properties

        #region Constructor
        /// <summary>
        /// Sets only the ranges and the total weight; the two contact modifiers keep their default
        /// of 0.
        /// </summary>
        public HitTypeConstants(List<HitRange> hitRanges, float totalWeight)
        {
            _hitRanges = hitRanges;
            _totalWeight = totalWeight;
        }
        #endregion Constructor

        #region Accessors

        public List<HitRange> HitRanges
        {
            get { return _hitRanges; }
        }

        public float TotalWeight
        {
            get { return _totalWeight; }
        }

        #endregion Accessors

        #region Functions
        public float GetProbabilityModifier(HitQuality hitQuality)
        {
            // Only Bad and Good have modifiers; any other quality returns 0.
            float returnFloat = 0;
            switch (hitQuality)
            {
                case HitQuality.Bad:
                    returnFloat = _hitBadContactProbabilityModifier;
                    break;
                case HitQuality.Good:
                    returnFloat = _hitGoodContactProbabilityModifier;
                    break;
                default:
                    break;
            }

            return returnFloat;
        }
        #endregion Functions
    }

    #endregion Classes

    /// <summary>
    /// The asset that ties the hit settings together.
    /// </summary>
    public class HitConstants : ScriptableObject
    {
        #region Exposed variables
        /// <summary>
        /// The slots are in fixed order, as read by GetHitTypeConstants: 0 slow ground ball and
        /// bunt, 1 fast ground ball, 2 line drive, 3 fly ball, 4 pop-up.
        /// </summary>
        [SerializeField] List<HitTypeConstants> _hitTypeConstants;
        [SerializeField] private float _speedTweakFactor = 1;

        [SerializeField] private float _opppositeHandedContactQualityBonus = 0.1f;
        /// <summary>
        /// The three contact-quality factors all default to 1.
        /// </summary>
        [SerializeField] private float _contactQualityFactorBad = 1;
        [SerializeField] private float _contactQualityFactorOkay = 1;
        [SerializeField] private float _contactQualityFactorGood = 1;

        /// <summary>
        /// Both nested groups start as fresh instances, so they are not null in a newly constructed
        /// object.
        /// </summary>
        [SerializeField] private BuntConstants _buntConstants = new BuntConstants();
        [SerializeField] private SwingConstants _swingConstants = new SwingConstants();

        #endregion

        #region Accessors
        public float SpeedTweakFactor
        {
            get
            {
                return _speedTweakFactor;
            }
        }

        public float OpppositeHandedContactQualityBonus
        {
            get { return _opppositeHandedContactQualityBonus; }
        }

        public float ContactQualityFactorBad
        {
            get { return _contactQualityFactorBad; }
        }

        public float ContactQualityFactorOkay
        {
            get { return _contactQualityFactorOkay; }
        }

        public float ContactQualityFactorGood
        {
            get { return _contactQualityFactorGood; }
        }

        public List<HitTypeConstants> HitTypeConstants
        {
            // Write-only. It replaces the whole list, and the new list must follow the slot order
            // that GetHitTypeConstants expects.
            set { _hitTypeConstants = value; }
        }
        #endregion

        #region Functions
        public HitTypeConstants GetHitTypeConstants(eHitType hitType)
        {
            // Bunts share slot 0 with slow ground balls. With fewer than five entries the indexer
            // throws for the missing slots, and unlisted hit types return null.
            switch (hitType)
            {
                case eHitType.SlowGroundBall:
                case eHitType.Bunt:
                    return _hitTypeConstants[0];
                case eHitType.FastGroundBall:
                    return _hitTypeConstants[1];
                case eHitType.LineDrive:
                    return _hitTypeConstants[2];
                case eHitType.FlyBall:
                    return _hitTypeConstants[3];
                case eHitType.PopUp:
                    return _hitTypeConstants[4];
                default:
                    return null;
            }
        }

        public BuntConstants BuntConstants
        {
            get
            {
                return _buntConstants;
            }
        }

        public SwingConstants SwingConstants
        {
            get
            {
                return _swingConstants;
            }
        }
        #endregion
    }
}
