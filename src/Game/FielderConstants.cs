/*
 * Editor-set fielding tuning read by fielder logic: catch radii and heights, post-catch durations,
 * reaction delays, throw release distances, zone angles and tag radii. Most members return a
 * serialized value directly. Catch heights, release distances and the reception height are instead
 * multiplied by the camera's FieldingViewScale on every read, so CameraManager's instance must
 * exist at call time. Diving catches split the band between the running and diving radii into
 * subdivisions, described by two parallel arrays that the count, max-distance and probability
 * methods read by the same index. IsInOutfielderZone combines the zone angles with foul-line
 * directions taken from FoulDetector.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class FielderConstants : ScriptableObject
    {
        #region Exposed variables

        [SerializeField] private float _errorIconDisplayTime;

        [SerializeField] private float _aiMaxRunnerLeadForOutAttempt;
        [SerializeField] private float _aiMaxRunnerLeadForEasyOut;
        [SerializeField] private float _standingCatchRadius;
        [SerializeField] private float _runningCatchRadius;
        [SerializeField] private float _divingCatchRadius;
        /// <summary>
        /// Each entry is a fraction of the band from the running radius to the diving radius. If
        /// the entries sum to 1, the last subdivision ends exactly at the diving radius.
        /// </summary>
        [SerializeField] private float[] _divingCatchRangeSizes;
        /// <summary>
        /// Holds the success chance for each subdivision, indexed in step with the range sizes, so
        /// it needs at least as many entries as that array.
        /// </summary>
        [SerializeField] private float[] _divingCatchRangeProbabilities;

        [SerializeField] private float _minFlyOutProbabilityForDivingCatch;
        [SerializeField] private float _minTimeImprovementForHarderCatch;

        /// <summary>
        /// These are the minimum durations returned by GetPostCatchMinDuration, one per catch type.
        /// </summary>
        [SerializeField] private float _postStandingCatchDuration;
        [SerializeField] private float _postRunningCatchDuration;
        [SerializeField] private float _postDivingCatchDuration;
        [SerializeField] private float _postJumpingCatchDuration;
        [SerializeField] private float _movingCatchMaxAngle;

        [SerializeField] private float _postErrorTime;
        [SerializeField] private float _aiErrorStunTime;
        [SerializeField] private float _userGracePeriod;
        [SerializeField] private float _userCatchBackupReactionDelay;
        [SerializeField] private float _aiCatchReactionDelay;
        [SerializeField] private float _pitcherPostPitchReactionDelay;

        [SerializeField] private float _userCatchBackupFieldingSpeedFactor;

        [SerializeField] private float _backupAvoidRadius;
        [SerializeField] private float _backupAvoidRadiusThreshold;

        /// <summary>
        /// The corner angle is measured from the foul line. The center angle is a full wedge width,
        /// split evenly on both sides of midfield.
        /// </summary>
        [SerializeField] private float _cornerOutfielderZoneAngle;
        [SerializeField] private float _centerFielderZoneAngle;

        [SerializeField] private float _coverEnterRadius;
        [SerializeField] private float _coverExitRadius;
        [SerializeField] private float _touchBaseRadius;
        [SerializeField] private float _rundownMaxRunnerLeadAllowed;

        [SerializeField] private float _tagRadius;
        [SerializeField] private float _slideTagRadius;
        [SerializeField] private float _aiTagDetectionRadius;

        /// <summary>
        /// These are raw heights; GetMaxCatchHeight and GetMinCatchHeight return them multiplied by
        /// the fielding view scale.
        /// </summary>
        [SerializeField] private float _maxDivingCatchHeight;
        [SerializeField] private float _maxLowCatchHeight;
        [SerializeField] private float _maxMediumCatchHeight;
        [SerializeField] private float _maxHighCatchHeight;
        [SerializeField] private float _maxJumpingCatchHeight;

        /// <summary>
        /// These are raw distances; GetThrowReleaseDistance multiplies them by the fielding view
        /// scale.
        /// </summary>
        [SerializeField] private float _shortThrowReleaseDistance;
        [SerializeField] private float _mediumThrowReleaseDistance;
        [SerializeField] private float _longThrowReleaseDistance;
        [SerializeField] private float _throwReceptionHeight;

        [SerializeField] private float _maxShortThrowDistance;
        [SerializeField] private float _maxMediumThrowDistance;

        [SerializeField] private float _minSpeedForCatchError;

        [SerializeField] private float _userInputFastThrowFlickTime = 0.1f;
        [SerializeField] private float _pitcherMaxMoveDistance = 0.4f;
        [SerializeField] private float _pitcherMovementSpeed = 1f;

        [SerializeField] private float _globalFieldingSpeedFactor = 1;
        [SerializeField] private float _globalThrowSpeedFactor = 1;

        [SerializeField] private Color _haloColorAiControlled = Color.yellow;
        [SerializeField] private Color _haloColorUserControlled = Color.green;

        #endregion Exposed variables

        #region Accessors

        public float UserInputFastThrowFlickTime
        {
            get { return _userInputFastThrowFlickTime; }
        }

        public float PitcherMaxMoveDistance
        {
            get { return _pitcherMaxMoveDistance; }
        }

        public float PitcherMovementSpeed
        {
            get { return _pitcherMovementSpeed; }
        }

        public float GlobalFieldingSpeedFactor
        {
            get { return _globalFieldingSpeedFactor; }
        }

        public float GlobalThrowSpeedFactor
        {
            get { return _globalThrowSpeedFactor; }
        }

        public Color HaloColorAiControlled
        {
            get { return _haloColorAiControlled; }
        }

        public Color HaloColorUserControlled
        {
            get { return _haloColorUserControlled; }
        }

        public float ErrorIconDisplayTime
        {
            get { return _errorIconDisplayTime; }
        }


        public float AiMaxRunnerLeadForOutAttempt
        {
            get { return _aiMaxRunnerLeadForOutAttempt; }
        }

        public float AiMaxRunnerLeadForEasyOut
        {
            get { return _aiMaxRunnerLeadForEasyOut; }
        }

        public float MinFlyOutProbabilityForDivingCatch
        {
            get { return _minFlyOutProbabilityForDivingCatch; }
        }

        public float MinTimeImprovementForHarderCatch
        {
            get { return _minTimeImprovementForHarderCatch; }
        }

        public float MovingCatchMaxAngle
        {
            get { return _movingCatchMaxAngle; }
        }

        public float PostErrorTime
        {
            get { return _postErrorTime; }
        }

        public float AIErrorStunTime
        {
            get { return _aiErrorStunTime; }
        }

        public float UserGracePeriod
        {
            get { return _userGracePeriod; }
        }

        public float UserCatchBackupReactionDelay
        {
            get { return _userCatchBackupReactionDelay; }
        }

        public float AiCatchReactionDelay
        {
            get { return _aiCatchReactionDelay; }
        }

        public float PitcherPostPitchReactionDelay
        {
            get { return _pitcherPostPitchReactionDelay; }
        }

        public float UserCatchBackupFieldingSpeedFactor
        {
            get { return _userCatchBackupFieldingSpeedFactor; }
        }

        public float BackupAvoidRadius
        {
            get { return _backupAvoidRadius; }
        }

        public float BackupAvoidRadiusThreshold
        {
            get { return _backupAvoidRadiusThreshold; }
        }

        public float CoverEnterRadius
        {
            get { return _coverEnterRadius; }
        }

        public float CoverExitRadius
        {
            get { return _coverExitRadius; }
        }

        public float TouchBaseRadius
        {
            get { return _touchBaseRadius; }
        }

        public float RundownMaxRunnerLeadAllowed
        {
            get { return _rundownMaxRunnerLeadAllowed; }
        }

        public float TagRadius
        {
            get { return _tagRadius; }
        }

        public float SlideTagRadius
        {
            get { return _slideTagRadius; }
        }

        public float AiTagDetectionRadius
        {
            get { return _aiTagDetectionRadius; }
        }

        public float ThrowReceptionHeight
        {
            // Scaled on every read, so a change to the camera's FieldingViewScale takes effect
            // without touching this asset. The radius getters do not apply this scale.
            get { return _throwReceptionHeight * ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale; }
        }

        public float MaxShortThrowDistance
        {
            get { return _maxShortThrowDistance; }
        }

        public float MaxMediumThrowDistance
        {
            get { return _maxMediumThrowDistance; }
        }

        public float MinSpeedForCatchError
        {
            get { return _minSpeedForCatchError; }
        }

        #endregion Accessors

        #region Methods and Functions
        void Awake()
        {
            float totalRange = 0;
            foreach (float divingCatchRangeSize in _divingCatchRangeSizes)
            {
                totalRange += divingCatchRangeSize;
            }
        }

        public float GetCatchRadius(eCatchType catchType)
        {
            switch (catchType)
            {
                // Jumping catches reuse the standing radius; any other catch type gets 0.
                case eCatchType.Standing:
                case eCatchType.Jumping:
                    return _standingCatchRadius;
                case eCatchType.Running:
                    return _runningCatchRadius;
                case eCatchType.Diving:
                    return _divingCatchRadius;
                default:
                    return 0;
            }
        }

        public int GetDivingCatchSubdivisionCount()
        {
            // The count comes from the sizes array alone. Valid indices for the other diving
            // methods run from 0 to this count minus one.
            return _divingCatchRangeSizes.Length;
        }

        public float GetDivingCatchSubdivisionMaxDistance(int subdivisionIndex)
        {
            // This is the width of the band that the size fractions are taken from.
            float divingCatchRange = _divingCatchRadius - _runningCatchRadius;

            //Start at the running catch radius, add the range sizes up to the subdivision
            float maxDistance = _runningCatchRadius;
            // The loop includes subdivisionIndex, so index 0 already adds the first slice.
            // Example: with running 2, diving 6 and sizes {0.25, 0.75}, index 0 gives 2 + 4*0.25 =
            // 3 and index 1 gives 3 + 4*0.75 = 6. An index at or past the array length throws.
            for (int i = 0; i <= subdivisionIndex; ++i)
            {
                maxDistance += divingCatchRange * _divingCatchRangeSizes[i];
            }

            return maxDistance;
        }

        public float GetDivingCatchSuccessProbability(int subdivisionIndex)
        {
            // Uses the same index as GetDivingCatchSubdivisionMaxDistance and returns the stored
            // value unscaled.
            return _divingCatchRangeProbabilities[subdivisionIndex];
        }

        public float GetPostCatchMinDuration(eCatchType catchType)
        {
            // Each catch type has its own duration here, unlike GetCatchRadius, where jumping
            // reuses the standing value. Unknown types give 0.
            switch (catchType)
            {
                case eCatchType.Standing:
                    return _postStandingCatchDuration;
                case eCatchType.Running:
                    return _postRunningCatchDuration;
                case eCatchType.Diving:
                    return _postDivingCatchDuration;
                case eCatchType.Jumping:
                    return _postJumpingCatchDuration;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Tests position as a direction from the same origin as FoulDetector's base lines, using
        /// angles between vectors.
        /// </summary>
        public bool IsInOutfielderZone(eDefensePosition outfielder, Vector2 position)
        {
            //Default to treating true, since that's the fielder's actual zone
            bool zoneIsValid = true;

            //Treat foul lines as zone boundaries.
            Vector2 midfieldLocation = (FoulDetector.GetBaseLine(eBaseLine.FirstBase) + FoulDetector.GetBaseLine(eBaseLine.ThirdBase)).normalized;

            // Midfield is the normalized sum of the first-base and third-base line vectors.
            // Non-corner fielders get a wedge of _centerFielderZoneAngle centred on it: with an
            // angle of 60, a position up to 30 degrees either side of midfield is inside.
            if (!outfielder.IsCornerFielder())
            {
                //Center zone has a set angle
                zoneIsValid = Vector2.Angle(midfieldLocation, position) <= _centerFielderZoneAngle * 0.5f;
            }
            else
            {
                //Get the reference foul line
                Vector2 foulLineLocation = FoulDetector.GetBaseLine(outfielder.GetBaseLine());

                //If position is in the same "field half" as the foul line, compare the angle
                if (Mathf.Sign(position.Cross(foulLineLocation)) == Mathf.Sign(midfieldLocation.Cross(foulLineLocation)))
                {
                    // This runs only when Cross gives the position and midfield the same sign
                    // against the foul line. The position then must lie within
                    // _cornerOutfielderZoneAngle of the line. Positions with the opposite sign
                    // keep the default of true.
                    zoneIsValid = Vector2.Angle(position, foulLineLocation) <= _cornerOutfielderZoneAngle;
                }
            }

            return zoneIsValid;
        }

        /// <summary>
        /// Picks the raw height for the catch-height band and scales it; for example, a high limit
        /// of 2 with a scale of 1.5 returns 3. Unknown bands give 0.
        /// </summary>
        public float GetMaxCatchHeight(Fielder.CatchHeight catchHeight)
        {
            float maxCatchHeight;
            switch (catchHeight)
            {
                case Fielder.CatchHeight.Low:
                    maxCatchHeight = _maxLowCatchHeight;
                    break;
                case Fielder.CatchHeight.Medium:
                    maxCatchHeight = _maxMediumCatchHeight;
                    break;
                case Fielder.CatchHeight.High:
                    maxCatchHeight = _maxHighCatchHeight;
                    break;
                case Fielder.CatchHeight.Jump:
                    maxCatchHeight = _maxJumpingCatchHeight;
                    break;
                default:
                    maxCatchHeight = 0;
                    break;
            }

            float camScale = ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale;
            return maxCatchHeight * camScale;
        }

        /// <summary>
        /// Maps catch zones onto the same raw heights: Normal uses the high-catch limit, while Dive
        /// and Jump use their own limits. The result is scaled the same way, and unknown zones give
        /// 0.
        /// </summary>
        public float GetMaxCatchHeight(eCatchZoneType catchZoneType)
        {
            float maxCatchHeight;
            switch (catchZoneType)
            {
                case eCatchZoneType.Dive:
                    maxCatchHeight = _maxDivingCatchHeight;
                    break;
                case eCatchZoneType.Normal:
                    maxCatchHeight = _maxHighCatchHeight;
                    break;
                case eCatchZoneType.Jump:
                    maxCatchHeight = _maxJumpingCatchHeight;
                    break;
                default:
                    maxCatchHeight = 0;
                    break;
            }

            float camScale = ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale;
            return maxCatchHeight * camScale;
        }

        public float GetMinCatchHeight(eCatchZoneType catchZoneType)
        {
            switch (catchZoneType)
            {
                case eCatchZoneType.Dive:
                case eCatchZoneType.Normal:
                    return 0;
                case eCatchZoneType.Jump:
                    // The jump zone starts where the normal zone ends. That value is already
                    // scaled, so it is not multiplied again here. Dive and Normal zones start at
                    // 0.
                    return GetMaxCatchHeight(eCatchZoneType.Normal);
                default:
                    return 0;
            }
        }

        public float GetThrowReleaseDistance(Fielder.eThrowDistance distanceType)
        {
            float throwDistance;
            switch (distanceType)
            {
                case Fielder.eThrowDistance.Short:
                    throwDistance = _shortThrowReleaseDistance;
                    break;
                case Fielder.eThrowDistance.Medium:
                    throwDistance = _mediumThrowReleaseDistance;
                    break;
                case Fielder.eThrowDistance.Long:
                    throwDistance = _longThrowReleaseDistance;
                    break;
                default:
                    throwDistance = 0;
                    break;
            }

            // Scaled like the catch heights, so release distances follow the fielding view scale.
            float camScale = ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale;
            return throwDistance * camScale;
        }


        #endregion Methods and Functions
    }
}
