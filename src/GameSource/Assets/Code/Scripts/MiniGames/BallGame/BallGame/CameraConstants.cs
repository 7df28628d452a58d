using UnityEngine;

namespace Game {
	/// <summary> Camera constants object for handling variable assignment for tweaking purposes. </summary>
	[System.Serializable]
	public class CameraConstants : ScriptableObject {
		/// <summary>
		/// Only BallPlayerRatio has a default (0.5). The delays and view scales start at zero on a
		/// new asset until set in the inspector.
		/// </summary>
		[SerializeField]
		private float _battingToFieldingDelay;
		[SerializeField]
		private float _fieldingToBattingDelay;
		[SerializeField]
		private float _fieldingViewScale;
		[SerializeField]
		private float _battingViewScale;
		[SerializeField]
		private float _ballPlayerRatio = 0.5f;

		/// <summary> Gets the ball player ratio. </summary>
		/// <value> The ball player ratio. </value>
		public float BallPlayerRatio {
			get {
				return _ballPlayerRatio;
			}
		}

		/// <summary> Gets battingToFieldingDelay. </summary>
		/// <value> The time taken to zoom out batting camera. </value>
		public float BattingToFieldingDelay {
			get {
				return _battingToFieldingDelay;
			}
		}

		/// <summary> Gets fieldingToBattingDelay. </summary>
		/// <value> The time taken to zoom out fielding camera. </value>
		public float FieldingToBattingDelay {
			get {
				return _fieldingToBattingDelay;
			}
		}

		/// <summary> Gets the fielding view scale. </summary>
		/// <value> The fielding view scale. </value>
		public float FieldingViewScale {
			get {
				return _fieldingViewScale;
			}
		}

		/// <summary> Gets the batting view scale. </summary>
		/// <value> The batting view scale. </value>
		public float BattingViewScale {
			get {
				return _battingViewScale;
			}
		}
	}
}
