using System;
using Game.debug;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Decisions of the computer controlled batter during a pitch: where to stand so the ball meets the sweet spot
    /// of the bat, whether to swing, when to start the swing and how to aim it vertically.
    /// </summary>
    public class BatterStrategy : IDisposable
    {
        /// <summary>
        /// What the batter does with the current pitch.
        /// </summary>
        public enum eSwingDecision
        {
            Undetermined,
            LetPass,
            Swing
        }

        /// <summary>
        /// How far off the sweet spot (along the bat, in meters) the batter places himself for this pitch.
        /// </summary>
        private float _positionOffset;

        /// <summary>
        /// How early (positive) or late (negative) the batter starts his swing for this pitch, in seconds.
        /// </summary>
        private float _swingTimingOffset;

        /// <summary>
        /// Play time at which the batter first saw the pitched ball.
        /// </summary>
        private float _pitchSeenTime;

        /// <summary>
        /// Initializes a new instance of the BatterStrategy class.
        /// </summary>
        /// <param name="batter">The batter the strategy decides for.</param>
        public BatterStrategy(Runner batter)
        {
            this.Batter = batter;
            this.Reset();

            ManagerSingleton<BallGameModel>.Instance.OnPitch += this.OnPitch;
        }

        /// <summary>
        /// Gets the batter the strategy decides for.
        /// </summary>
        public Runner Batter { get; private set; }

        /// <summary>
        /// Gets the displacement of the batter for the current frame.
        /// </summary>
        public Vector3 BatterDisplacement { get; private set; }

        /// <summary>
        /// Gets the batting input (the vertical component aims the swing up or down).
        /// </summary>
        public Vector2 BattingInput { get; private set; }

        /// <summary>
        /// Gets the decision taken for the current pitch.
        /// </summary>
        public eSwingDecision SwingDecision { get; private set; }

        private BallGameModel Model
        {
            get { return ManagerSingleton<BallGameModel>.Instance; }
        }

        private AIBatterConstants Constants
        {
            get { return this.Model.AIBatterConstants; }
        }

        private BatConstants BatConstants
        {
            get { return this.Model.BatConstants; }
        }

        private SimulationRandom RandomGenerator
        {
            get { return ManagerSingleton<SimulationManager>.Instance.RandomGenerator; }
        }

        /// <summary>
        /// Follows the pitch: moves the batter toward the spot where the ball will meet the sweet spot of the bat and
        /// decides, when the time comes to start the swing, whether to swing.
        /// </summary>
        /// <param name="deltaTime">The amount of time that has passed since the last frame.</param>
        public void Update(float deltaTime)
        {
            this.BatterDisplacement = Vector3.zero;

            if (this._pitchSeenTime < 0.0f)
            {
                this._pitchSeenTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            }

            Baseball baseball = this.Model.Baseball;
            if (baseball == null || this.SwingDecision == eSwingDecision.LetPass)
            {
                return;
            }

            Vector2 sweetSpotDirection = this.GetSweetSpotDirection();
            Vector2 ballPosition = baseball.GetXZPosition();
            Vector2 ballVelocity = (baseball.PitchVelocity + baseball.LateralSpeed * baseball.PitchRight).ToVector2XZ();

            // Where and when the ball crosses the line the bat sweeps through at its sweet spot angle.
            Vector2 contactPoint;
            float timeToContact;
            float distanceAlongBat;
            if (!VectorTools.LinesIntersect(ballPosition, ballVelocity, this.Batter.GetXZPosition(), sweetSpotDirection, out contactPoint, out timeToContact, out distanceAlongBat))
            {
                return;
            }

            // Stand so that the ball meets the bat at the sweet spot (plus this pitch's offset).
            float correction = distanceAlongBat - (this.GetSweetSpotDistance() + this._positionOffset);
            float maxStep = this.Batter.BatterLateralMovementSpeed * deltaTime;
            this.BatterDisplacement = (sweetSpotDirection * Mathf.Clamp(correction, -maxStep, maxStep)).ToVector3XZ();

            if (this.SwingDecision == eSwingDecision.Undetermined)
            {
                if (timeToContact < 0.0f)
                {
                    this.SwingDecision = eSwingDecision.LetPass;
                }
                else if (timeToContact <= this.GetTimeToSweetSpot() + this._swingTimingOffset)
                {
                    this.DecideSwing(baseball, ballPosition, ballVelocity, timeToContact);
                }
            }
        }

        /// <summary>
        /// Gets ready for a new pitch.
        /// </summary>
        public void Reset()
        {
            this.SwingDecision = eSwingDecision.Undetermined;
            this.BatterDisplacement = Vector3.zero;
            this.BattingInput = Vector2.zero;
            this._positionOffset = 0.0f;
            this._swingTimingOffset = 0.0f;
            this._pitchSeenTime = -1.0f;
        }

        /// <summary>
        /// Stops listening to the pitches.
        /// </summary>
        public void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnPitch -= this.OnPitch;
            this.Batter = null;
        }

        /// <summary>
        /// Rolls how well the batter will place himself and time his swing on the pitch being thrown.
        /// </summary>
        private void OnPitch(PitchData pitch)
        {
            if (this.Constants.DisableOffsets)
            {
                this._positionOffset = 0.0f;
                this._swingTimingOffset = 0.0f;
                return;
            }

            // The batter's contact (out of 100) narrows how far off the sweet spot he meets the ball.
            float contactFactor = 1.0f - this.Batter.PlayerData.BattingStats.Contact * 0.01f;
            float positionDeviation = this.Constants.ContactSkillStandardDeviation * contactFactor * this.Model.GetAiDifficultyValue(eDifficultyConstantType.ePositioningOffsetStandardDeviation);
            this._positionOffset = MathUtils.BoxMuller(this.RandomGenerator.NextGlobalFloat(), this.RandomGenerator.NextGlobalFloat(), 0.0f, positionDeviation);

            // The timing deviation is a percent of the time the bat takes to reach its sweet spot.
            float timingDeviation = this.Constants.TimingStandardDeviation * 0.01f * this.GetTimeToSweetSpot() * contactFactor * this.Model.GetAiDifficultyValue(eDifficultyConstantType.eSwingTimingOffsetStandardDeviation);
            this._swingTimingOffset = MathUtils.BoxMuller(this.RandomGenerator.NextGlobalFloat(), this.RandomGenerator.NextGlobalFloat(), 0.0f, timingDeviation);
        }

        /// <summary>
        /// Time has come to start the swing: swings or lets the pitch pass, with the batter's swing probability for
        /// where the pitch crosses the plate, and aims the swing.
        /// </summary>
        private void DecideSwing(Baseball baseball, Vector2 ballPosition, Vector2 ballVelocity, float timeToContact)
        {
            BattingStats battingStats = this.Batter.PlayerData.BattingStats;
            float zSwing = battingStats.StrikeZoneSwingProbability * this.Model.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiZSwingFactor);
            float oSwing = battingStats.OutsideStrikeZoneSwingProbability * this.Model.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiOSwingFactor);

            // The count: with two strikes the batter protects the plate; before his first strike or with three balls
            // he lets balls go by.
            if (this.Model.CurrentAtBat.Strikes == AtBat.kMaxStrikeCount - 1)
            {
                zSwing = Mathf.Min(1.0f, zSwing * this.Constants.ZProbabilityFactor);
                oSwing = Mathf.Min(1.0f, oSwing * this.Constants.ZProbabilityFactor);
            }
            else if (this.Model.CurrentAtBat.Strikes == 0 || this.Model.CurrentAtBat.Balls == AtBat.kMaxBallCount - 1)
            {
                oSwing = 0.0f;
            }

            bool inStrikeZone;
            float distanceFromPlateCenter = this.GetDistanceFromPlateCenter(baseball, ballPosition, ballVelocity, out inStrikeZone);
            float swingProbability = this.GetSwingProbability(distanceFromPlateCenter, zSwing, oSwing);

            bool swing = this.RandomGenerator.NextGlobalFloat() < swingProbability;
            this.SwingDecision = swing ? eSwingDecision.Swing : eSwingDecision.LetPass;

            float averageLaunchAngle = battingStats.AvgVerticalLaunchAngle != 0.0f ? battingStats.AvgVerticalLaunchAngle : this.Constants.VerticalMovementAverageAngle;
            if (swing)
            {
                this.BattingInput = new Vector2(0.0f, this.GetVerticalInput(baseball, timeToContact, averageLaunchAngle));
            }

            DebugInfo.Instance.BattingInfo.AiBatterInfo = new AiBatterInfo
            {
                PositionOffset = this._positionOffset,
                SwingTimingOffset = this._swingTimingOffset,
                AverageVerticalLaunchAngle = averageLaunchAngle,
                StrikeZone = inStrikeZone ? "Z" : "O",
                ZSwingPercent = zSwing * 100.0f,
                OSwingPercent = oSwing * 100.0f,
                SwingPercent = swingProbability * 100.0f
            };
        }

        /// <summary>
        /// Lateral distance from the center of the plate at which the pitch crosses the front of the strike zone.
        /// A dropping pitch ends under the zone: it counts as outside, at least at the outside-zone distance.
        /// </summary>
        private float GetDistanceFromPlateCenter(Baseball baseball, Vector2 ballPosition, Vector2 ballVelocity, out bool inStrikeZone)
        {
            BoxCollider strikeZone = this.Model.StrikeZoneCollider;
            Vector2 zoneOrigin = strikeZone.transform.position.ToVector2XZ() + (strikeZone.transform.forward.ToVector2XZ() * strikeZone.size.z * 0.5f);
            Vector2 zoneRight = strikeZone.transform.right.ToVector2XZ().normalized;

            Vector2 crossing;
            float ballTime;
            float zoneDistance;
            float distance = VectorTools.LinesIntersect(ballPosition, ballVelocity, zoneOrigin, zoneRight, out crossing, out ballTime, out zoneDistance)
                ? Mathf.Abs(Vector2.Dot(crossing - zoneOrigin, zoneRight))
                : float.PositiveInfinity;

            // A computer's pitch breaks late, to its target: that is where it crosses, as the batter's rates count it.
            AiPitchData aiPitch = baseball.PitchData as AiPitchData;
            if (aiPitch != null)
            {
                distance = Mathf.Abs(Vector2.Dot(aiPitch.PitchTarget - zoneOrigin, zoneRight));
            }

            bool dropping = baseball.PitchData != null && baseball.PitchData.DropBall;
            inStrikeZone = !dropping && distance <= strikeZone.size.x * 0.5f + baseball.BattingViewRadius;

            if (dropping)
            {
                distance = Mathf.Max(distance, this.Constants.OSwingDistance * ConversionUtils.kInchToMeter);
            }

            return distance;
        }

        /// <summary>
        /// Swing probability by distance from the plate center: the Z-swing probability boosted at the center,
        /// the Z-swing probability at the Z swing distance, the O-swing probability at the O swing distance and
        /// none beyond the out of range distance, linear in between.
        /// </summary>
        private float GetSwingProbability(float distance, float zSwing, float oSwing)
        {
            float zDistance = this.Constants.ZSwingDistance * ConversionUtils.kInchToMeter;
            float oDistance = this.Constants.OSwingDistance * ConversionUtils.kInchToMeter;
            float outOfRangeDistance = this.Constants.OutOfRangeSwingDistance * ConversionUtils.kInchToMeter;
            float centerSwing = Mathf.Min(1.0f, zSwing * this.Constants.ZProbabilityFactor);

            if (distance <= zDistance)
            {
                return Mathf.Lerp(centerSwing, zSwing, distance / zDistance);
            }

            if (distance <= oDistance)
            {
                return Mathf.Lerp(zSwing, oSwing, (distance - zDistance) / (oDistance - zDistance));
            }

            if (distance <= outOfRangeDistance)
            {
                return Mathf.Lerp(oSwing, 0.0f, (distance - oDistance) / (outOfRangeDistance - oDistance));
            }

            return 0.0f;
        }

        /// <summary>
        /// Vertical stick input of the swing (up lowers the launch angle, down raises it). Against a pitch that is
        /// dropping when the bat arrives, the stick goes down; otherwise it leans toward the batter's average launch
        /// angle, the further from the neutral angle the more.
        /// </summary>
        private float GetVerticalInput(Baseball baseball, float timeToContact, float averageLaunchAngle)
        {
            PitchData pitchData = baseball.PitchData;
            float contactTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - this._pitchSeenTime + timeToContact + this.Constants.VerticalMovementTimeDelay;
            bool droppingAtContact = pitchData != null && pitchData.DropBall && contactTime >= pitchData.StartDropTime;

            if (droppingAtContact)
            {
                return -0.01f * Mathf.Lerp(this.Constants.VerticalMovementDownwardDefaultMinPercent, this.Constants.VerticalMovementDownwardMaxPercent, this.RandomGenerator.NextGlobalFloat());
            }

            float neutralAngle = this.Constants.VerticalMovementAverageAngle;
            float tendency = Mathf.Clamp((averageLaunchAngle - neutralAngle) / neutralAngle, -1.0f, 1.0f);
            float percent = Mathf.Lerp(this.Constants.VerticalMovementNoVertMinPercent, this.Constants.VerticalMovementNoVertBaseMaxPercent, Mathf.Abs(tendency));

            return -Mathf.Sign(tendency) * percent * 0.01f;
        }

        /// <summary>
        /// Direction the bat points to at its sweet spot angle (the hit calculator's sweet spot).
        /// </summary>
        private Vector2 GetSweetSpotDirection()
        {
            Vector3 boxRight = this.Model.BatterBoxes.Right;
            return (this.Batter.BattingRighHanded ? boxRight : -boxRight).ToVector2XZ().normalized;
        }

        /// <summary>
        /// Distance from the batter to the sweet spot of the bat.
        /// </summary>
        private float GetSweetSpotDistance()
        {
            float sweetSpotRatio = ManagerSingleton<HitQualityCalculator>.Instance.HitConstants.SwingConstants.DistanceQualityMiddlePositionRatio;
            return this.BatConstants.GetArmRadius(BatConstants.SwingType.Swing) + this.BatConstants.BatLength * sweetSpotRatio;
        }

        /// <summary>
        /// Time the bat takes from the start of the swing to its sweet spot angle, rotating as the batting
        /// simulation rotates it (counterclockwise for a right-handed batter, clockwise for a left-handed one).
        /// </summary>
        private float GetTimeToSweetSpot()
        {
            Vector2 initialSwingVector = this.Batter.transform.forward.ToVector2XZ();
            float startAngle = this.BatConstants.GetStartAngle(BatConstants.SwingType.Swing);
            if (this.Batter.BattingRighHanded)
            {
                startAngle = -startAngle - 90;
            }
            initialSwingVector = VectorTools.Rotate(initialSwingVector, -startAngle);

            float initialAngle = VectorTools.GetAbsoluteAngle(initialSwingVector);
            float sweetSpotAngle = VectorTools.GetAbsoluteAngle(this.GetSweetSpotDirection());
            float sweptAngle = this.Batter.BattingRighHanded
                ? VectorTools.ClampAngle_0_360(sweetSpotAngle - initialAngle)
                : VectorTools.ClampAngle_0_360(initialAngle - sweetSpotAngle);

            return sweptAngle / this.BatConstants.AngularVelocity;
        }
    }
}
