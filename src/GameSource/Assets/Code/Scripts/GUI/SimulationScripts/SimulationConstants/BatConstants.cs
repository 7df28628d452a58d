using UnityEngine;

namespace Game {
	/// <summary> Bat constants. </summary>
	[System.Serializable]
	public class BatConstants : ScriptableObject {
		/// <summary>
		/// Count is a size marker, not a swing type. The getters below treat any value other than
		/// Swing as a bunt.
		/// </summary>
		public enum SwingType {
			Swing,
			Bunt,
			Count
		}

		/// <summary>
		/// These three flags default to false on a new asset.
		/// </summary>
		[SerializeField]
		private bool _useRealBat;
		[SerializeField]
		private bool _pauseOnBallHit;
		[SerializeField]
		private bool _pauseOnSwing;
		[SerializeField]
		private float _batLength = 0.75f;
		[SerializeField]
		private float _armRadiusSwing = 0.75f;
		[SerializeField]
		private float _batHandleLength = 0.1f;
		[SerializeField]
		private float _armRadiusBunt = 0.33f;
		/// <summary>
		/// Angles in degrees. The swing runs from 157.5 to 315, and bunts start at -135 and move
		/// BuntAngleDelta (15 by default).
		/// </summary>
		[SerializeField]
		private float _startAngleSwing = 157.5f;
		[SerializeField]
		private float _endAngleSwing = 315f;
		[SerializeField]
		private float _startAngleBunt = -135f;
		[SerializeField]
		private float _buntAngleDelta = 15f;
		/// <summary>
		/// Vertical stick input below 0.3 by default counts as zero.
		/// </summary>
		[SerializeField]
		private float _validAnalogInputThreshold = 0.3f;
		[SerializeField]
		private float _verticalAngleFromInputAverage = 5.0f;
		[SerializeField]
		private float _verticalAngleFromInputStandardDeviation = 15.0f;
		[SerializeField]
		private float _horizontalHitAngle = -135.0f;
		[SerializeField]
		private float _angularVelocity = 400f;
		[SerializeField]
		private float _realBatDuration = 2.0f;

		/// <summary> The bat (barrel) length. </summary>
		public float BatLength {
			get {
				return _batLength;
			}
		}

		/// <summary> The bat handle length from the arm joint. </summary>
		public float BatHandleLength {
			get {
				return _batHandleLength;
			}
		}

		/// <summary> Max angle delta between start and end angle. </summary>
		public float MaxDeltaAngleSwing {
			get {
				// Derived, not stored: 315 - 157.5 = 157.5 with the defaults. A start angle above
				// the end angle gives a negative delta.
				return _endAngleSwing - _startAngleSwing;
			}
		}

		/// <summary> The delta angle between start and end angle during a bunt. </summary>
		public float BuntAngleDelta {
			get {
				return _buntAngleDelta;
			}
		}

		/// <summary> Anything below this threshold is considered zero vertical input on the analog stick. </summary>
		public float ValidAnalogInputThreshold {
			get {
				return _validAnalogInputThreshold;
			}
		}

		/// <summary> The vertical angle from input average (angles are in degrees from perfectly strait up). 
		/// This is used when the bat is angled perfectly parallel to the bat contact position 
		/// to artificially increase/decrease the vertical angle result. </summary>
		public float VerticalAngleFromInputAverage {
			get {
				return _verticalAngleFromInputAverage;
			}
		}

		/// <summary> The vertical angle from input standard deviation (angles are in degrees from perfectly strait up). 
		/// This is used when the bat is angled perfectly parallel to the bat contact position 
		/// to artificially increase/decrease the vertical angle result. </summary>
		public float VerticalAngleFromInputStandardDeviation {
			get {
				return _verticalAngleFromInputStandardDeviation;
			}
		}

		/// <summary> The horizontal hit angle used for foul calculation. </summary>
		public float HorizontalHitAngle {
			get {
				return _horizontalHitAngle;
			}
		}

		/// <summary> Angular velocity of the bat. </summary>
		public float AngularVelocity {
			get {
				return _angularVelocity;
			}
		}

		/// <summary> radius of the circle that is perpendicular to the bat and contains the arm joint. 
		/// Bunting and swinging are separate types. </summary>
		/// <param name="type"> Type of swing/bunt. </param>
		public float GetArmRadius(SwingType type) {
			// Only Swing gets the swing radius. Bunt and Count both get the bunt radius, 0.33 by
			// default.
			return type == SwingType.Swing ? _armRadiusSwing : _armRadiusBunt;
		}

		/// <summary> Start angle is the start angle of the bat in the forward direction. 
		/// Bunting and swinging are separate types. </summary>
		/// <param name="type"> Type of swing/bunt. </param>
		public float GetStartAngle(SwingType type) {
			// Same split as GetArmRadius: anything but Swing returns the bunt start angle.
			return type == SwingType.Swing ? _startAngleSwing : _startAngleBunt;
		}

		/// <summary> Whether to use real physics for the bat, or millisecond check. </summary>
		/// <returns><c>true</c>, if use real bat, <c>false</c> otherwise.</returns>
		public bool UseRealBat {
			get {
				return _useRealBat;
			}
		}

		/// <summary> How long to take for a full swing from start to end angle in seconds. </summary>
		public float RealBatDuration {
			get {
				return _realBatDuration;
			}
		}

		/// <summary> Pause the game when hitting a ball. </summary>
		/// <returns><c>true</c>, if on ball hit was paused, <c>false</c> otherwise.</returns>
		public bool PauseOnBallHit {
			get {
				return _pauseOnBallHit;
			}
		}

		/// <summary> Pause the game when swingging. </summary>
		/// <returns><c>true</c>, if on swing was paused, <c>false</c> otherwise.</returns>
		public bool PauseOnSwing {
			get {
				return _pauseOnSwing;
			}
		}
	}
}
