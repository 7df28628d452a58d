/*
 * Turns a swing into a batted-ball outcome. GetHitQuality grades the swing's timing and the
 * contact point's place along the bat, each as Near, Middle or Far, and combines the two grades.
 * GetHitType rolls a hit type from the batter's probabilities for that quality. GetHitVelocity
 * picks a weighted hit range for the type, builds a unit launch direction and scales it by power
 * and speed. All tuning comes from HitQualityCalculator's HitConstants, and the steps record
 * intermediate values in the SwingHitInfo passed in.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using GameFramework.debug;

namespace Game
{
	public class SwingHitCalculator : Singleton<SwingHitCalculator>, IHitCalculator
	{
		
		#region IHitCalculator implementation

		/// <summary>
		/// Draws a fresh roll on every call, so identical arguments can return different types.
		/// </summary>
		public eHitType GetHitType (BattingStats battingStats, HitQuality hitQuality)
		{
			return GetRandomHitType(battingStats, hitQuality);
		}

		public HitQuality GetHitQuality (Baseball ball, Runner runner, Vector2 swingVector, 
		                                 Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd)
		{
			HitComponentQuality timingQuality = GetTimingQuality(ball, runner, swingVector);
			HitComponentQuality distanceQuality = GetDistanceQuality(contactPoint, batBegin, batEnd);

			// Both grades Middle gives Good. Both off-middle gives Bad. Exactly one Middle gives
			// Okay, e.g. Middle timing with Far contact.
			if(timingQuality == HitComponentQuality.Middle && distanceQuality == HitComponentQuality.Middle)
			{
				return HitQuality.Good;
			}
			else if(((timingQuality == HitComponentQuality.Near || timingQuality == HitComponentQuality.Far) 
			    && distanceQuality != HitComponentQuality.Middle) || 
			        (timingQuality == HitComponentQuality.Far && distanceQuality != HitComponentQuality.Middle))
			{
				return HitQuality.Bad;
			}
			else
			{
				return HitQuality.Okay;
			}
		}

		/// <summary>
		/// batHitInfo must be a SwingHitInfo, because the as-cast yields null otherwise and the
		/// writes to it below throw. The returned length is the off-bat speed converted from miles
		/// per hour to meters per second.
		/// </summary>
		public Vector3 GetHitVelocity (Baseball ball, Runner runner, Vector2 batBegin, Vector2 batEnd, HitQuality hitQuality, 
		                               eHitType hitType, HitDirection aimedDirection, BatHitInfo batHitInfo)
		{
			SwingHitInfo swingHitInfo = batHitInfo as SwingHitInfo;
			float qualityFactorVariable = 1.0f;
			switch(hitQuality)
			{
			case HitQuality.Bad:
				qualityFactorVariable = _hitConstants.ContactQualityFactorBad;
				break;
			case HitQuality.Okay:
				qualityFactorVariable = _hitConstants.ContactQualityFactorOkay;
				break;
			case HitQuality.Good:
				qualityFactorVariable = _hitConstants.ContactQualityFactorGood;
				break;
			// A quality outside the three graded values returns a zero velocity before any random
			// draw or any write to swingHitInfo.
			default:
				return new Vector3(0f, 0f, 0f);
			}
			HitTypeConstants hitTypeConstants = _hitConstants.GetHitTypeConstants(hitType);
			HitRange hitRange = GetRandomHitRange(hitTypeConstants.HitRanges, hitTypeConstants.TotalWeight);

			Vector3 hitDirection = GetHitDirection(ball, runner, hitRange, batBegin, batEnd, swingHitInfo);

			// Example: Power 80, an Okay factor of 0.8 and a tweak of 0.01 give 0.64, and a
			// pinch-hitter bonus of 0.25 raises it to 0.8.
			float battingPowerVariable = runner.PlayerData.BattingStats.Power * qualityFactorVariable * _hitConstants.SpeedTweakFactor;
			
			if(runner.IsPinchHitter)
			{
				battingPowerVariable *= 1.0f + _hitConstants.SwingConstants.PinchHitterFirstAtBatPowerBonus;
			}
			
			float hitSpeed = GetRandomHitSpeed(hitRange);
			float speed = hitSpeed * battingPowerVariable;

			// BaseSpeedOffBat keeps the raw range speed before power and AI scaling, while
			// SpeedOffBat keeps the final miles-per-hour value.
			swingHitInfo.BaseSpeedOffBat = hitSpeed;
			speed *= ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiSpeedOffBatFactor);
			swingHitInfo.SpeedOffBat = speed;
			// hitDirection is normally unit length from GetHitDirection, so this sets its length
			// to the speed in meters per second.
			hitDirection *= speed * ConversionUtils.kMilesPerHourToMetersPerSecond;
			return hitDirection;
		} 
		#endregion
		
		/// <summary>
		/// Grade of one swing component: Middle lies inside the tolerance window, and Near and Far
		/// name the side it missed on.
		/// </summary>
		private enum HitComponentQuality
		{
			Near,
			Middle,
			Far
		}

		/// <summary>
		/// Compares the swing's angle with the angle of the batter box's right axis, mirrored for
		/// left-handed batters, and grades Middle when the gap is within a window built from the
		/// batter's Contact.
		/// </summary>
		private HitComponentQuality GetTimingQuality(Baseball ball, Runner runner, Vector2 swingVector)
		{
			HitComponentQuality timingQuality;
			float swingAngle = VectorTools.GetAbsoluteAngle(swingVector);
			BatterBoxes boxes = ManagerSingleton<BallGameModel>.Instance.BatterBoxes;
			Vector3 boxRight = runner.BattingRighHanded ? boxes.Right : -boxes.Right;
			float psweetSpotAngle = VectorTools.GetAbsoluteAngle_XZ(boxRight);
			
			float angle = VectorTools.GetAngleBetween(swingAngle, psweetSpotAngle);
			
			Fielder fielder = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
			float staminaPenaltyBonus =  GetLowStaminaBonus();
			
			// Example: Contact 20 and a stamina bonus of 1.2 give 12, and against an
			// opposite-handed pitcher with a bonus of 0.1 the window becomes 13.2.
			float currentTimingThreshold = runner.PlayerData.BattingStats.Contact * staminaPenaltyBonus * 0.5f;
			
			if(fielder.RightHanded != runner.BattingRighHanded)
			{
				currentTimingThreshold *= 1.0f + _hitConstants.OpppositeHandedContactQualityBonus; 
			}
			
			if(angle <= currentTimingThreshold)
			{
				timingQuality = HitComponentQuality.Middle;
			}
			else
			{
				// Outside the window, a swing with a positive component along the box's forward
				// axis is Far, and any other swing, including a perpendicular one, is Near.
				float dot = Vector2.Dot(ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward.ToVector2XZ(), swingVector);
				timingQuality = dot > 0.0f ? HitComponentQuality.Far : HitComponentQuality.Near;
			}
			
			return timingQuality;
		}
		
		private HitComponentQuality GetDistanceQuality(Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd)
		{
			HitComponentQuality distanceQuality;
			Vector2 batLine = batEnd - batBegin;
			// The sweet spot sits at a fixed ratio from batBegin, e.g. 0.7 on a bat from (0,0) to
			// (1,0) puts it at (0.7,0).
			Vector2 sweetSpotPosition = batBegin + batLine * _hitConstants.SwingConstants.DistanceQualityMiddlePositionRatio;
			Vector2 relativeContactPoint = contactPoint - sweetSpotPosition;
			
			float distanceFromSweetSpot = Vector2.Distance(contactPoint, sweetSpotPosition);
			
			float batLength = batLine.magnitude;
			
			float contactPointRatio = distanceFromSweetSpot / batLength;
			
			float staminaPenaltyBonus = GetLowStaminaBonus();
			
			// The distance is a fraction of bat length, compared with half the stamina-scaled
			// tolerance capped at 0.5. Example: tolerance 0.3, bonus 1 and contact 0.1 from the
			// sweet spot on a bat of length 1 gives 0.1 <= 0.15, so Middle. A zero-length bat
			// gives an infinite or NaN ratio, which fails this test.
			if(contactPointRatio <= Mathf.Min(1.0f, _hitConstants.SwingConstants.DistanceQualityToleranceRatio * staminaPenaltyBonus)/2.0f)
			{
				distanceQuality = HitComponentQuality.Middle;
			}
			else
			{
				Vector2 diff = batEnd - sweetSpotPosition;
				float dot = Vector2.Dot(relativeContactPoint, diff);
				// A positive dot means the contact lies toward batEnd. Mathf.Sign returns 1 for
				// zero, so a purely sideways offset counts as Far.
				distanceQuality = Mathf.Sign(dot) > 0.0f ? HitComponentQuality.Far : HitComponentQuality.Near;
			}
			
			return distanceQuality;
		}
		
		/// <summary>
		/// Returns 1 unless the pitcher's stamina state comes before Tired in the enum. In that
		/// case it grows as stamina falls below the ceiling, e.g. stamina 30, ceiling 60 and factor
		/// 0.5 give 1.25. Stamina above the ceiling gives a value below 1.
		/// </summary>
		private float GetLowStaminaBonus()
		{
			Fielder  fielder = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
			Fielder.ePitchingStaminaState pitcherStaminaState = fielder.GetPitcherStaminaState();
			if(pitcherStaminaState < Fielder.ePitchingStaminaState.Tired)
			{
				float normalizedStamina = fielder.GamePlayerData.Stamina / ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaPenaltyCeiling;
				return 1.0f + (1.0f - normalizedStamina) * _hitConstants.SwingConstants.StaminaPenaltyBonusFactor;
			}
			return 1.0f;
		}
		
		
		private eHitType GetRandomHitType(BattingStats battingStats, HitQuality hitQuality)
		{
			float roll = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
			
			// Subtracts each type's probability in enum order from SlowGroundBall until the roll
			// falls within 0.001 of zero. Example: roll 0.5 with probabilities 0.3 and 0.4 leaves
			// 0.2, then -0.2, which picks the second type.
			for(eHitType hitType = eHitType.SlowGroundBall; hitType < eHitType.Count; ++hitType)
			{
				roll -= battingStats.GetHitTypeProbability(hitType, hitQuality);
				
				if(roll <= 0.001f)
				{
					return hitType;
				}
			}
			
			// Reached only when the summed probabilities stay more than 0.001 below the roll.
			return eHitType.None;
		}

		private HitRange GetRandomHitRange(List<HitRange> ranges, float totalWeight)
		{
			// The roll is scaled to the total weight, and positive weights are subtracted in list
			// order. Example: weights 2, 0 and 3 with total 5 and a draw of 0.5 give 2.5, then
			// 0.5, and the third range is chosen. Ranges with zero or negative weight are never
			// chosen.
			float roll = totalWeight * ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
			HitRange result = null, lastNonZeroRange = null;
			foreach(HitRange range in ranges)
			{
				float weight = range.Probability;
				if(weight > 0f)
				{
					lastNonZeroRange = range;
					roll -= weight;
					if(roll <= 0f)
					{
						result = range;
						break;
					}
				}
			}

			// Safety failsafe
			if(result == null)
			{
				// Covers a roll still above zero when totalWeight exceeds the sum of positive
				// weights. With an empty list or no positive weight, the result stays null.
				result = lastNonZeroRange;
			}

			return result;
		}

		/// <summary>
		/// Builds a unit launch vector. The horizontal part comes from the bat reflection, and the
		/// elevation comes from the hit range plus any stick input.
		/// </summary>
		private Vector3 GetHitDirection(Baseball ball, Runner runner, HitRange hitRange, Vector2 batBegin, Vector2 batEnd, 
		                                SwingHitInfo info)
		{
			Vector3 hitHorizontal = GetHitHorizontalComponent(ball, batBegin, batEnd);

			// Measure angle from middle of foul lines
			Vector3 referenceVector = new Vector3(Mathf.Cos(Mathf.PI / 4.0f), 0f, Mathf.Sin(Mathf.PI / 4.0f));
			// Vector3.Angle is unsigned, from 0 to 180 degrees, so the cross term is what tells
			// one side of the diagonal from the other.
			info.HorizontalLaunchAngle = Vector3.Angle(referenceVector, hitHorizontal) 
				* GameFramework.Vector2Ext.Cross(referenceVector.ToVector2XZ(), hitHorizontal.ToVector2XZ());

			float verticalAngle = GetRandomHitVerticalAngle(hitRange);

			// Launch angles are stored in degrees for inspection, while the math below stays in
			// radians.
			info.VerticalLaunchAngle = verticalAngle * Mathf.Rad2Deg;

			float verticalModification = GetVerticalModification(runner);

			info.VerticalLaunchAngleModifier = verticalModification * Mathf.Rad2Deg;
			
			verticalAngle += verticalModification;

			verticalAngle = BattingSimulation.AvoidCompletelyVerticalAngle(verticalAngle);
			
			Vector3 result = new Vector3();
			result.y = Mathf.Sin(verticalAngle);
			// With hitHorizontal at unit length, scaling it by the cosine of the elevation keeps
			// the whole vector unit length, e.g. 30 degrees gives y 0.5 and horizontal 0.866.
			hitHorizontal *= Mathf.Sqrt(1.0f - result.y * result.y);
			result.x = hitHorizontal.x;
			result.z = hitHorizontal.z;
			return result;
		}

		/// <summary>
		/// Mirrors the flattened pitch direction, lateral movement included, across the bat line:
		/// subtracting twice its projection on the bat's normal reverses only the component that
		/// goes into the bat.
		/// </summary>
		private Vector3 GetHitHorizontalComponent(Baseball ball, Vector2 batBegin, Vector2 batEnd)
		{
			Vector3 pitchDirection = ball.PitchVelocity;
			pitchDirection += ball.LateralSpeed * ball.PitchRight;
			pitchDirection.y = 0f;
			Vector3 batDir = batEnd.ToVector3XZ() - batBegin.ToVector3XZ();
			Vector3 right = new Vector3(0.0f, 1.0f, 0.0f);
			Vector3 perpendicular = Vector3.Cross(right, batDir);
			Vector3 pitchOnPerp = Vector3.Project(pitchDirection, perpendicular);
			Vector3 result = (pitchOnPerp * -2.0f + pitchDirection);
			result.Normalize();

			Vector3 forward = ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward;
			float angle = Vector3.Angle(forward, result);
			// Directions whose angle from forward lies strictly between the two limits are rotated
			// back toward forward, keeping a random remaining angle drawn from UnityEngine.Random.
			// Example: factor 1, angle 50, minimum 40 and delta 5 leave an angle between 35 and 50
			// degrees.
			if(angle > _hitConstants.SwingConstants.MinFoulBallCorrectionAngle && angle < _hitConstants.SwingConstants.MaxFoulBallCorrectionAngle)
			{
				float sign = Mathf.Sign(Vector3.Cross(result, forward).y);
				float foulAssistanceDampFactor = angle / _hitConstants.SwingConstants.FoulAssistanceFactor;
				float foulAssistanceMinAngle = _hitConstants.SwingConstants.MinFoulBallCorrectionAngle - _hitConstants.SwingConstants.DeltaCorrectionAngle;
				float rangeDampedAroundFactor = UnityEngine.Random.Range(foulAssistanceMinAngle, foulAssistanceDampFactor);
				float correctionAngle = sign * (angle - rangeDampedAroundFactor);
				result = Quaternion.Euler(0.0f, correctionAngle, 0.0f) * result;
			}
			
			return result;
		}
		
		/// <summary>
		/// Uniform between the range's degree bounds, returned in radians.
		/// </summary>
		private float GetRandomHitVerticalAngle(HitRange hitRange)
		{
			float minAngle = hitRange.VerticalAngleLowerBound;
			float maxAngle = hitRange.VerticalAngleUpperBound;
			return Mathf.Deg2Rad * (ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat() * (maxAngle - minAngle) + minAngle);
		}

		/// <summary>
		/// Only stick input beyond the threshold tilts the launch. The magnitude is the average
		/// plus the absolute value of a normal draw, capped at the average plus two deviations, and
		/// its sign opposes the input. Example: average 5, deviation 3 and a draw of -4 give 9 (cap
		/// 11), so upward input yields -9 degrees. No input returns 0.
		/// </summary>
		private float GetVerticalModification(Runner runner)
		{
			float verticalAngle = 0f;
			if(Mathf.Abs(runner.BatterController.BattingInput.y) > ManagerSingleton<BallGameModel>.Instance.BatConstants.ValidAnalogInputThreshold)
			{
				verticalAngle = MathUtils.BoxMuller(ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(), 
				                                    ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(), 
				                                    0.0f, ManagerSingleton<BallGameModel>.Instance.BatConstants.VerticalAngleFromInputStandardDeviation);
				verticalAngle = ManagerSingleton<BallGameModel>.Instance.BatConstants.VerticalAngleFromInputAverage + Mathf.Abs(verticalAngle);
				float verticalAngleCap = ManagerSingleton<BallGameModel>.Instance.BatConstants.VerticalAngleFromInputAverage + 2 * ManagerSingleton<BallGameModel>.Instance.BatConstants.VerticalAngleFromInputStandardDeviation;
				verticalAngle = Mathf.Min(verticalAngleCap, verticalAngle);
				verticalAngle = -Mathf.Sign(runner.BatterController.BattingInput.y) * verticalAngle;
			}
			return Mathf.Deg2Rad * verticalAngle;
		}
		
		private float GetRandomHitSpeed(HitRange hitRange)
		{
			float minSpeed = hitRange.SpeedLowerBound;
			float maxSpeed = hitRange.SpeedUpperBound;
			return ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat() * (maxSpeed - minSpeed) + minSpeed;
		}

		/// <summary>
		/// Read through HitQualityCalculator's instance on each access, so edits to that component
		/// apply on the next call.
		/// </summary>
		private HitConstants _hitConstants => HitQualityCalculator.Instance.HitConstants;
	}

	/// <summary>
	/// Adds to BatHitInfo the speed before power scaling and the vertical angle added from input,
	/// in degrees; SwingHitCalculator writes both.
	/// </summary>
	public class SwingHitInfo : BatHitInfo
	{
		[DebugMenuInspect()]
		public float BaseSpeedOffBat { get; set; }
		[DebugMenuInspect()]
		public float VerticalLaunchAngleModifier { get; set; }
	}
}
