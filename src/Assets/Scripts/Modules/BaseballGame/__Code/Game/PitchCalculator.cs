/*
 * Holds the serialized PitchConstants and derives pitch values from them: new PitchData from a
 * pitcher's stats and stamina, stamina penalties that start below StaminaPenaltyCeiling, and a
 * random start time for a drop pitch.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	public class PitchCalculator : ManagerSingleton<PitchCalculator> 
	{
		[UnityEngine.SerializeField] private PitchConstants _pitchConstants;
		
		public PitchConstants PitchConstants
		{
			get
			{
				return _pitchConstants;
			}
		}

		public PitchData GetRandomPitch(PitchSpeedType type, Fielder pitcher)
		{
			PitchingStats pitchingStats = pitcher.PlayerData.PitchingStats;
			
			return new PitchData(type, pitcher.RightHanded, pitcher.GamePlayerData.Stamina, pitchingStats, _pitchConstants);
		}
		
		public float GetStaminaSpeedPenalty(PitchSpeedType speedType, float stamina)
		{
			// The penalty is linear below the ceiling and zero at or above it, e.g. ceiling 60,
			// stamina 40 and a per-type penalty of 0.1 give 2.
			float staminaPenaltyMultiplier = Mathf.Max(0.0f, _pitchConstants.StaminaPenaltyCeiling - stamina);
			
			return staminaPenaltyMultiplier * _pitchConstants.GetStaminaSpeedPenalty(speedType);
		}
		
		public float GetStaminaLateralAccelerationPenaltyFactor(float stamina)
		{
			float staminaLateralAccelerationPenaltyMultiplier = Mathf.Max(0.0f, _pitchConstants.StaminaPenaltyCeiling - stamina);		
			// Capped at 1, so the lateral acceleration it reduces in PitchData keeps at least zero
			// of its base value.
			return Mathf.Min(1.0f, staminaLateralAccelerationPenaltyMultiplier * _pitchConstants.LateralMoveStaminaPenaltyFactor);
		}

		public float CalculateDropPitchStartTime(Vector3 start, Vector3 ballVelocity)
		{
			float r = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat();

			float target = _pitchConstants.DropPitchTargetRangeMin + (_pitchConstants.DropPitchTargetRangeMax 
				- _pitchConstants.DropPitchTargetRangeMin) * r;

			float a = _pitchConstants.DropPitchDownwardAcceleration;
			// Fall time from the start height under the drop acceleration. start.y and the
			// acceleration need opposite signs, or the root is NaN.
			float landingTime = Mathf.Sqrt(2 * -start.y / a);

			float horizontalVelocity = ballVelocity.ToVector2XZ().magnitude;
			// Dividing by horizontal speed turns target into a time, and a pitch with no XZ speed
			// divides by zero.
			float projectedDistance = target / horizontalVelocity;

			float distancePostDropStartTime = ballVelocity.magnitude * landingTime + 0.5f * _pitchConstants.DropPitchDownwardAcceleration * landingTime * landingTime;
			float distanceIfHorizontal = landingTime * horizontalVelocity;
			
			float differenceUntilFlat = distanceIfHorizontal - distancePostDropStartTime;
			
			float timeUntilFlat = differenceUntilFlat / horizontalVelocity;
			
			projectedDistance -= timeUntilFlat;

			return projectedDistance;
		}
	}
}
