using UnityEngine;

namespace Game {
	/// <summary>Constants for the random components of the ai batter. </summary>
	[System.Serializable]
	public class AIBatterConstants : ScriptableObject {
		/// <summary>
		/// Initializers only seed a newly created asset, and values saved in the asset override
		/// them. Fields without an initializer start at zero.
		/// </summary>
		[SerializeField]
		private bool _disableOffsets;
		[SerializeField]
		private float _contactSkillStandardDeviation;
		[SerializeField]
		private float _timingStandardDeviation;
		[SerializeField]
		private float _buntAnimationTimeDelay;
		[SerializeField]
		private float _verticalMovementTimeDelay = 0.2f;
		/// <summary>
		/// The four vertical-movement percent fields use a 0–100 scale (defaults 20 and 60). The
		/// substitution alumni chance below is a fraction instead.
		/// </summary>
		[SerializeField]
		private float _verticalMovementNoVertMinPercent = 20.0f;
		[SerializeField]
		private float _verticalMovementNoVertBaseMaxPercent = 60.0f;
		[SerializeField]
		private float _verticalMovementDownwardDefaultMinPercent = 20.0f;
		[SerializeField]
		private float _verticalMovementDownwardMaxPercent = 60.0f;
		[SerializeField]
		private float _verticalMovementAverageAngle = 13.0f;
		[SerializeField]
		private float _zProbabilityFactor = 2.0f;
		[SerializeField]
		private float _zSwingDistance = 6.0f;
		[SerializeField]
		private float _oSwingDistance = 15.0f;
		[SerializeField]
		private float _outOfRangeSwingDistance = 36.0f;
		/// <summary>
		/// A fraction of the strike zone size: 0.4 means 40 percent of its width and height.
		/// </summary>
		[SerializeField]
		private float _recenteringCircleRadius = 0.4f;
		[SerializeField]
		private float _batterSubstitutionFactor = 1.5f;
		[SerializeField]
		private float _batterSubstitutionStaminaLimit = 20.0f;
		/// <summary>
		/// Stored as a fraction, 0.5 by default, not on the 0–100 scale of the vertical percents.
		/// </summary>
		[SerializeField]
		private float _batterSubstitutionAlumniChance = 0.50f;

		/// <summary> Disables normal distribution offsets. </summary>
		public bool DisableOffsets {
			get {
				return _disableOffsets;
			}
		}

		/// <summary> Standard deviation of the normal distribution used for rolling ball contact. </summary>
		public float ContactSkillStandardDeviation {
			get {
				return _contactSkillStandardDeviation;
			}
		}

		/// <summary> Standard deviation of the normal distribution (as percent of the timing scalar) used for timing hits. </summary>
		public float TimingStandardDeviation {
			get {
				return _timingStandardDeviation;
			}
		}

		/// <summary> The bunt animation time delay. </summary>
		public float BuntAnimationTimeDelay {
			get {
				return _buntAnimationTimeDelay;
			}
		}

		/// <summary> Estimate the amount of time for the bat to reach the ball for AI calculating vertical angle. </summary>
		public float VerticalMovementTimeDelay {
			get {
				return _verticalMovementTimeDelay;
			}
		}

		/// <summary> Decide the user's contact quality. 
		/// If contactQuality is perfect, set the vertical movement to be at this percent of max of the total up to make a neutral swing. </summary>
		public float VerticalMovementNoVertMinPercent {
			get {
				return _verticalMovementNoVertMinPercent;
			}
		}

		/// <summary> Decide the user's contact quality. 
		/// If contactQuality is perfect, set the vertical movement to be at this percent of max of the total down to make a neutral swing. </summary>
		public float VerticalMovementNoVertBaseMaxPercent {
			get {
				return _verticalMovementNoVertBaseMaxPercent;
			}
		}

		/// <summary> Decide the user's contact quality. 
		/// If contactQuality is not perfect but the pitch is moving downwards, set the vertical movement to be at this percent of max of the total down to make a neutral swing. </summary>
		public float VerticalMovementDownwardDefaultMinPercent {
			get {
				return _verticalMovementDownwardDefaultMinPercent;
			}
		}

		/// <summary> Decide the user's contact quality. 
		/// If contactQuality is not perfect but the pitch is moving downwards, set the vertical movement to be at this percent of max of the total down to make a neutral swing. </summary>
		public float VerticalMovementDownwardMaxPercent {
			get {
				return _verticalMovementDownwardMaxPercent;
			}
		}

		/// <summary> Used to evaluate the neutral vertical analog stick angle when the angle is undetermined. </summary>
		public float VerticalMovementAverageAngle {
			get {
				return _verticalMovementAverageAngle;
			}
		}

		/// <summary> The amount to boost the probability of a pitch within the strike zone by. </summary>
		public float ZProbabilityFactor {
			get {
				return _zProbabilityFactor;
			}
		}

		/// <summary> The distance from the strike zone for the contact probability calculation of the 
		/// center of the Z zone. </summary>
		public float ZSwingDistance {
			get {
				return _zSwingDistance;
			}
		}

		/// <summary> The distance from the strike zone for the contact probability calculation of the 
		/// outside of the Z zone. </summary>
		public float OSwingDistance {
			get {
				return _oSwingDistance;
			}
		}

		/// <summary> The maximum distance from the plate to calculate swings probability by. </summary>
		public float OutOfRangeSwingDistance {
			get {
				return _outOfRangeSwingDistance;
			}
		}

		/// <summary> The percentage of width and height in world-space size of the strike zone that will 
		/// be a circle in the center of the AI's strike zone for 
		/// residing the in The vertical and horizontal analog stick. </summary>
		public float RecenteringCircleRadius {
			get {
				return _recenteringCircleRadius;
			}
		}

		/// <summary> Batter substitution factor for chance to substitute every inning  (higher is more likely). </summary>
		public float BatterSubstitutionFactor {
			get {
				return _batterSubstitutionFactor;
			}
		}

		/// <summary> Batter substitution stamina limit in inning multiples (lower is more likely). </summary>
		public float BatterSubstitutionStaminaLimit {
			get {
				return _batterSubstitutionStaminaLimit;
			}
		}

		/// <summary> Batter substitution from Alumni players as a percent reduction from regular batter substitute chance. </summary>
		public float BatterSubstitutionAlumniChance {
			get {
				return _batterSubstitutionAlumniChance;
			}
		}
	}
}
