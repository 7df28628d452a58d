using UnityEngine;

namespace Game {
	/// <summary> The ball constants. </summary>
	[System.Serializable]
	public class BallConstants : ScriptableObject {
		/// <summary>
		/// Restitutions are fractions of speed kept. With 0.6, a ground bounce at speed 10 leaves
		/// 6. Wall and fence bounces use 0.3 by default.
		/// </summary>
		[SerializeField]
		private float _hRestitution = 0.3f;
		[SerializeField]
		private float _vRestitution = 0.6f;
		[SerializeField]
		private float _fenceRestitution = 0.3f;
		/// <summary>
		/// Caps bounces at 5 by default, so a ball cannot bounce forever.
		/// </summary>
		[SerializeField]
		private int _bounceCount = 5;
		[SerializeField]
		private float _rollDeceleration = 5f;
		[SerializeField]
		private float _minRollSpeed = 2f;
		[SerializeField]
		private float _maxHeightScaleFactor = 10f;
		[SerializeField]
		private float _scalePerMeter = 0.075f;
		[SerializeField]
		private float _heightStartScale = 3f;
		[SerializeField]
		private float _hitSpeedFactor = 1f;
		[SerializeField]
		private float _normalSpinFactor = 1000f;
		/// <summary>
		/// Kept negative so the slow spin is backspin. A positive value would spin the same way as
		/// NormalSpinFactor.
		/// </summary>
		[SerializeField]
		private float _slowSpinFactor = -500f;
		[SerializeField]
		private float _circumference = 0.0023f;

		/// <summary> Horizontal restitution - percentage of speed kept after a wall bounce. </summary>
		public float HRestitution {
			get {
				return _hRestitution;
			}
		}

		/// <summary> Vertical restitution - percentage of speed kept after a ground bounce. </summary>
		public float VRestitution {
			get {
				return _vRestitution;
			}
		}

		/// <summary> Horizontal restitution - percentage of speed kept after a fence bounce. </summary>
		public float FenceRestitution {
			get {
				return _fenceRestitution;
			}
		}

		/// <summary> When a ball bounces, it will be thrown. This is an upper limit to stop a ball from bouncing forever. </summary>
		public int BounceCount {
			get {
				return _bounceCount;
			}
		}

		/// <summary> The deceleration when the ball is rolling. </summary>
		public float RollDeceleration {
			get {
				return _rollDeceleration;
			}
		}

		/// <summary> Min roll speed. </summary>
		public float MinRollSpeed {
			get {
				return _minRollSpeed;
			}
		}

		/// <summary> The max height scale factor. </summary>
		public float MaxHeightScaleFactor {
			get {
				return _maxHeightScaleFactor;
			}
		}

		/// <summary> Scale change per meter. </summary>
		public float ScalePerMeter {
			get {
				return _scalePerMeter;
			}
		}

		/// <summary> The height beyond which perspective change has any effect. </summary>
		public float HeightStartScale {
			get {
				return _heightStartScale;
			}
		}

		/// <summary> Hit speed factor for scaling after determining speed. </summary>
		public float HitSpeedFactor {
			get {
				return _hitSpeedFactor;
			}
		}

		/// <summary> The normal ball spin. </summary>
		public float NormalSpinFactor {
			get {
				return _normalSpinFactor;
			}
		}

		/// <summary> The slow ball spin. Should be negative to get backspin. </summary>
		public float SlowSpinFactor {
			get {
				return _slowSpinFactor;
			}
		}

		/// <summary> Circumfrence. </summary>
		public float Circumference {
			get {
				return _circumference;
			}
		}

		/// <summary> Gets the max catch height. </summary>
		/// <param name="catchZoneType"> Type of the catch zone. </param>
		public float GetMaxCatchHeight(eCatchZoneType catchZoneType)	{
			// Catch heights are not stored here. Both calls read FielderConstants from the
			// BallGameModel singleton, which must exist when they are called.
			return ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetMaxCatchHeight(catchZoneType);
		}

		/// <summary> Gets the minimum catch height. </summary>
		/// <param name="catchZoneType"> Type of the catch zone. </param>
		public float GetMinCatchHeight(eCatchZoneType catchZoneType) {
			return ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetMinCatchHeight(catchZoneType);
		}
	}
}
