using UnityEngine;

namespace Game {
	/// <summary> Defines when the AI pitcher pitches. </summary>
	[System.Serializable]
	public class AIPitcherConstants : ScriptableObject {
		/// <summary>
		/// Distance fields are entered in inches in the asset. Their getters multiply by
		/// ConversionUtils.kInchToMeter on every read, so callers always get meters. Wait times and
		/// substitution values are returned unconverted.
		/// </summary>
		[SerializeField]
		private bool _alwaysAimAtStrikeZone;
		[SerializeField]
		private float _noCurveOutsideZoneMaxDist;

		/// <summary>
		/// No ordering between these curve thresholds is enforced here. The bands come only from
		/// the values in the asset.
		/// </summary>
		[SerializeField]
		private float _gloveSideLightCurveOutsideZoneMaxDist;
		[SerializeField]
		private float _gloveSideLightCurveMinCurveDist;
		[SerializeField]
		private float _gloveSideHeavyCurveOutsideZoneMaxDist;
		[SerializeField]
		private float _gloveSideHeavyCurveMinCurveDist;

		[SerializeField]
		private float _throwSideCurveOutsideZoneMaxDist;
		[SerializeField]
		private float _throwSideCurveMinCurveDist;

		/// <summary>
		/// Measured from the zone centre rather than its edge, and also entered in inches.
		/// </summary>
		[SerializeField]
		private float _strikeZoneMiddleDeadZoneSize;

		/// <summary>
		/// Seconds. Only these and the substitution fields have defaults in code; the distance
		/// fields start at zero on a new asset.
		/// </summary>
		[SerializeField]
		private float _waitTimeBeforePitch = 1.00f;
		[SerializeField]
		private float _waitTimeBeforeMove = 0.50f;

		[SerializeField]
		private float _pitcherSubstitutionFactor = 0.5f;
		[SerializeField]
		private float _pitcherSubstitutionAlumniChance = 0.5f;
		[SerializeField]
		private float _pitcherSubstitutionStaminaLimit = 20.0f;
		/// <summary>
		/// A fraction, 0.7 by default, unlike the stamina limit above, which is in inning multiples
		/// (20 by default).
		/// </summary>
		[SerializeField]
		private float _pitcherSubstitutionToReliefStaminaLimit = 0.7f;

		/// <summary> How many seconds the AI pitcher will wait after the spinner after selecting a pitch. </summary>
		public float WaitTimeBeforePitch {
			get {
				return _waitTimeBeforePitch;
			}
		}

		/// <summary> How many seconds the AI pitcher will wait after reaching a desired location. </summary>
		public float WaitTimeBeforeMove {
			get {
				return _waitTimeBeforeMove;
			}
		}

		/// <summary> Always aim for the middle of the strike zone. </summary>
		public bool AlwaysAimAtStrikeZone {
			get {
				return _alwaysAimAtStrikeZone;
			}
		}

		/// <summary> No curve at this distance from edge of zone. </summary>
		public float NoCurveOutsideZoneMaxDist {
			get {
				// Converted on each call, so the asset must hold inches. A value already in meters
				// would be converted again.
				return _noCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> Curve light at the max distance from edge of zone if pitch is glove side. </summary>
		public float GloveSideLightCurveOutsideZoneMaxDist {
			get {
				return _gloveSideLightCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> When between no curve max and this threshold value, a glove side light curve is used. 
		/// A throw side light curve is used for pitch target inner than this. </summary>
		public float GloveSideLightCurveMinCurveDist {
			get {
				return _gloveSideLightCurveMinCurveDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> When between light curve max and this threshold value, a glove side heavy curve is used. 
		/// A throw side light curve is used for pitch target inner than this. </summary>
		public float GloveSideHeavyCurveOutsideZoneMaxDist {
			get {
				return _gloveSideHeavyCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> Curve heavy at the max distance from egde of zone if pitch is glove side. </summary>
		public float GloveSideHeavyCurveMinCurveDist {
			get {
				return _gloveSideHeavyCurveMinCurveDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> Curve light at the max distance from edge of zone if pitch is throw side. </summary>
		public float ThrowSideCurveOutsideZoneMaxDist {
			get {
				return _throwSideCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> When between no curve max and this threshold value, a throw side light curve is used. 
		/// A straight ball is used for pitch targets inner than this. </summary>
		public float ThrowSideCurveMinCurveDist {
			get {
				return _throwSideCurveMinCurveDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> No curve if the pitch target is less than this amount from the center. </summary>
		public float StrikeZoneMiddleDeadZoneSize {
			get {
				return _strikeZoneMiddleDeadZoneSize * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary> Pitcher substitution factor for chance to substitute every inning still pitching (higher is more likely). </summary>
		public float PitcherSubstitutionFactor {
			get {
				return _pitcherSubstitutionFactor;
			}
		}

		/// <summary> Alumni player instead of regular player substitution chance. </summary>
		public float PitcherSubstitutionAlumniChance {
			get {
				return _pitcherSubstitutionAlumniChance;
			}
		}

		/// <summary> Pitcher gets substituted at this stamina in inning multiples (lower is more likely). </summary>
		public float PitcherSubstitutionStaminaLimit {
			get {
				return _pitcherSubstitutionStaminaLimit;
			}
		}

		/// <summary> Beyond this limit of the first substitution, pitchers are more likely to be substituted. </summary>
		public float PitcherSubstitutionToReliefStaminaLimit {
			get {
				return _pitcherSubstitutionToReliefStaminaLimit;
			}
		}
	}
}
