using UnityEngine;

namespace Game {
	/// <summary> Generic player stats class. </summary>
	[System.Serializable]
	public class PositionStats {
		/// <summary>
		/// Values come straight from serialized data with no range checks. Speeds are read as
		/// meters per second and the distance as meters.
		/// </summary>
		[SerializeField]
		private float _maxThrowSpeed;
		[SerializeField]
		private float _maxFastThrowSpeed;
		[SerializeField]
		private float _maxThrowDistance;

		/// <summary> Max throw speed in meter per seconds. </summary>
		public float MaxThrowSpeed {
			get {
				return _maxThrowSpeed;
			}
		}

		/// <summary> The fast max throw speed in meter per seconds. </summary>
		public float MaxFastThrowSpeed {
			get {
				return _maxFastThrowSpeed;
			}
		}

		/// <summary> Max throw distance in meters. </summary>
		public float MaxThrowDistance {
			get {
				return _maxThrowDistance;
			}
		}
	}
}
