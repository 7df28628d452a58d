/*
 * Snapshot of one pitch. The main constructor rolls whether a fastball drops, penalizes the
 * average speed for stamina without letting it fall below the next slower type, and samples the
 * real speed from a normal distribution. From that sample it derives HUD speed, lateral
 * acceleration and wobble frequency. The object round-trips through ISerializable with short
 * string keys, which GetObjectData and the serialization constructor must keep in step.
 */
using GameFramework.debug;
using System.Runtime.Serialization;
using UnityEngine;

namespace Game
{
	[System.Serializable] // <- Need this in order for the object to be serialized
	// ISerializable allows us to customize the way the object is serialized; of course we also have to define a
	// constructor which takes a SerializationInfo and StreamingContext for deserialization.
	public class PitchData : ISerializable
    {
		/// <summary>
		/// DO NOT USE CONSTRUCTOR - Serialization Only
		/// </summary>
		/// <param name="info">Info.</param>
		/// <param name="context">Context.</param>
		public PitchData(SerializationInfo info, StreamingContext context)
		{
			// Keys must match GetObjectData exactly, and Type is stored as its int value.
			DropBall                        = info.GetBoolean("1");
			StartDropTime                   = (float)info.GetValue("2", typeof(float));
			PitcherRightHanded              = info.GetBoolean("3");
			Type                            = (PitchSpeedType)((int)info.GetValue("4",typeof(int)));
			BaseAvgSpeed                    = (float)info.GetValue("5", typeof(float));
			PenalizedAvgSpeed               = (float)info.GetValue("6", typeof(float));
			HUDSpeed                        = (float)info.GetValue("7", typeof(float));
			Speed                           = (float)info.GetValue("8", typeof(float));
			BaseLateralAcceleration         = (float)info.GetValue("9", typeof(float));
			PenalizedLateralAcceleration    = (float)info.GetValue("0", typeof(float));
			WobbleAmplitude                 = (float)info.GetValue("a", typeof(float));
			WobbleFrequency                 = (float)info.GetValue("b", typeof(float));
		}
		
		/// <summary>
		/// Copies every stored value, StartDropTime included, for derived types.
		/// </summary>
		protected PitchData(PitchData pitch)
		{
			DropBall                        = pitch.DropBall;
			StartDropTime                   = pitch.StartDropTime;
			PitcherRightHanded              = pitch.PitcherRightHanded;
			Type                            = pitch.Type;
			BaseAvgSpeed                    = pitch.BaseAvgSpeed;
			PenalizedAvgSpeed               = pitch.PenalizedAvgSpeed;
			HUDSpeed                        = pitch.HUDSpeed;
			Speed                           = pitch.Speed;
			BaseLateralAcceleration         = pitch.BaseLateralAcceleration;
			PenalizedLateralAcceleration    = pitch.PenalizedLateralAcceleration;
			WobbleAmplitude                 = pitch.WobbleAmplitude;
			WobbleFrequency                 = pitch.WobbleFrequency;
		}

		public PitchData(PitchSpeedType speedType, bool pitcherRightHanded, 
		                 float stamina, PitchingStats pitchingStats, PitchConstants pitchConstants)
		{
			Type = speedType;
			PitcherRightHanded = pitcherRightHanded;
			DropBall = CheckBallDrop(speedType, pitchingStats, stamina);
			BaseAvgSpeed = pitchingStats.GetPitchAverageSpeed(speedType);
			PenalizedAvgSpeed = GetPenalizedAvgSpeed(pitchingStats, speedType, stamina);
			
			float realSpeed = GetRealPitchSpeed(speedType, PenalizedAvgSpeed, pitchingStats, pitchConstants);
			
			// HUDSpeed converts the sample back to miles per hour, while Speed applies the
			// per-type factor to the unconverted sample.
			HUDSpeed = realSpeed / ConversionUtils.kMilesPerHourToMetersPerSecond;
			Speed = realSpeed * pitchConstants.GetPitchSpeedFactor(speedType);
			
			BaseLateralAcceleration = pitchingStats.Curve;
			// Example: Curve 4 with a penalty factor of 0.25 gives 3. The factor is capped at 1,
			// so a non-negative Curve never drops below zero.
			PenalizedLateralAcceleration = BaseLateralAcceleration 
				* (1.0f - ManagerSingleton<PitchCalculator>.Instance.GetStaminaLateralAccelerationPenaltyFactor(stamina));
			
			PitchWobble wobble = pitchingStats.GetPitchWobble(speedType);
			WobbleAmplitude = wobble.Amplitude;
			// A zero wavelength gives no wobble cycle and avoids dividing by zero, e.g. Speed 40
			// over a wavelength of 8 gives a frequency of 5.
			if(wobble.Wavelength != 0.0f)
			{
				WobbleFrequency = Speed / wobble.Wavelength;
			}
			else
			{
				WobbleFrequency = 0.0f;
			}
		}
		
		// Data code
		#region Data
		
		public bool DropBall { get; private set; }
		/// <summary>
		/// This constructor leaves it at 0 until a caller assigns it, while the copy and
		/// serialization constructors carry it over.
		/// </summary>
		public float StartDropTime { get; set; }
		public bool PitcherRightHanded { get; private set; }
		
		[DebugMenuInspect("RBIPitchType")]
		public PitchSpeedType Type { get; private set; }
		[DebugMenuInspect]
		public float BaseAvgSpeed { get; private set; } // Stats based speed
		[DebugMenuInspect]
		public float PenalizedAvgSpeed { get; private set; } // Stamina (and what not) penalized avg speed
		[DebugMenuInspect]
		public float HUDSpeed { get; private set; } // Speed converted into HUD speed
		[DebugMenuInspect]
		public float Speed { get; private set; } // Real world speed of the pitch
		[DebugMenuInspect]
		public float BaseLateralAcceleration { get; private set; } // Stats based lateral acceleration
		[DebugMenuInspect]
		public float PenalizedLateralAcceleration { get; private set; } // Stamina (and what not) penalized lateral acceleration
		[DebugMenuInspect]
		public float WobbleAmplitude { get; private set; }
		[DebugMenuInspect]
		public float WobbleFrequency { get; private set; }

		#endregion

		/// <summary>
		/// Key names and types must match the serialization constructor above.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("1", DropBall);
			info.AddValue("2", StartDropTime);
			info.AddValue("3", PitcherRightHanded);
			info.AddValue("4", (int)Type);
			info.AddValue("5", BaseAvgSpeed);
			info.AddValue("6", PenalizedAvgSpeed);
			info.AddValue("7", HUDSpeed);
			info.AddValue("8", Speed);
			info.AddValue("9", BaseLateralAcceleration);
			info.AddValue("0", PenalizedLateralAcceleration);
			info.AddValue("a", WobbleAmplitude);
			info.AddValue("b", WobbleFrequency);
		}

		/// <summary>
		/// Recursive floor: a type's penalized speed never falls below the next slower type's
		/// penalized speed. Example: a Fast average of 90 with penalty 15 gives 75, but if Medium's
		/// penalized speed is 80, Fast returns 80.
		/// </summary>
		private float GetPenalizedAvgSpeed(PitchingStats pitchingStats, PitchSpeedType speedType, float stamina)
		{
			float avgspeed = pitchingStats.GetPitchAverageSpeed(speedType);
			
			float speedPenalty = ManagerSingleton<PitchCalculator>.Instance.GetStaminaSpeedPenalty(speedType, stamina);
			
			float minAvgSpeed = GetMinAvgSpeed(pitchingStats, speedType, stamina);
			
			return Mathf.Max(minAvgSpeed, avgspeed - speedPenalty);
		}

		private float GetMinAvgSpeed(PitchingStats pitchingStats, PitchSpeedType speedType, float stamina)
		{
			if(speedType == PitchSpeedType.Slow)
			{
				// We can't get slower (below zero anyway) than fastball, so return a very small number
				return 0.001f;
			}
			else
			{
				// Relies on PitchSpeedType values being consecutive down to Slow, where the
				// recursion stops.
				PitchSpeedType nextSlowerSpeed = (PitchSpeedType) ((int) (speedType) - 1);
				return GetPenalizedAvgSpeed(pitchingStats, nextSlowerSpeed, stamina);
			}
		}

		/// <summary>
		/// Example: with a penalty percent of 0.25 and a return factor of 0.5, a curve away from
		/// the glove side and toward the original axis keeps 3/8 of the penalized value.
		/// </summary>
		public float GetLateralAcceleration(bool curveTowardGloveSide, bool curveTowardOriginalPitchAxis, PitchConstants pitchConstants)
		{
			float ret = PenalizedLateralAcceleration;
			if(!curveTowardGloveSide)
			{
				ret *= 1.0f - pitchConstants.PitchSideMaxLateralAccelerationPenaltyPercent;
			}
			
			if(curveTowardOriginalPitchAxis)
			{
				ret *= pitchConstants.ReturnToCenterLateralAccelerationFactor;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Only fastballs can drop. Below the stamina ceiling, the Sink chance shrinks in
		/// proportion, e.g. Sink 0.4 at stamina 30 of 60 gives 0.2.
		/// </summary>
		private static bool CheckBallDrop(PitchSpeedType speedType, PitchingStats pitchingStats, float stamina)
		{
	        if (speedType != PitchSpeedType.Fast)
	            return false;

			float dropChance = pitchingStats.Sink;
	
			if(stamina < ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaPenaltyCeiling)
			{
				dropChance *= stamina / ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaPenaltyCeiling;
			}
			return ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat() <= dropChance;
		}
		
		private static float GetRealPitchSpeed(PitchSpeedType speedType, float penalizedAverageSpeed, PitchingStats pitchingStats, PitchConstants pitchConstants)
		{
			float stdDev = pitchConstants.GetPitchSpeedStandardDeviation(speedType);
			
			float minAvgSpeed = 2.0f * stdDev;
			
			// Written as a negated >= so that a NaN average also takes the fallback. Example:
			// deviation 3 sets any average below 6.001 to 11.
			if(!(penalizedAverageSpeed >= minAvgSpeed + 0.001f))
			{
				penalizedAverageSpeed = minAvgSpeed + 5.0f;
			}
			
			// Samples a normal value through BoxMuller around the adjusted average with the type's
			// standard deviation.
			return MathUtils.BoxMuller(ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(), 
			             ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(), 
			             penalizedAverageSpeed, stdDev);
		}
	}
}
