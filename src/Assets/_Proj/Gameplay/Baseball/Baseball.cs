/*
 * Drives the game ball through a play. Init subscribes Execute to the executer's logic tick and
 * hooks the model's reset and dead-ball events and the camera's mode change. Each tick advances
 * the BaseballStateMachine, then places the shadow and landing indicator, rescales the mesh by
 * height and tracks whether the ball has cleared the fence. Hit, Pitch, Throw, OnDropped,
 * OnHitBatter and Catch set CurrentState and replace the BaseballTrajectory, whose setter also
 * stops or starts the fly-ball sound. Owner, Outside and the camera mode pick the fielding or
 * batting shader, which online games mirror to other peers by RPC.
 */
using System;
using UnityEngine;

using GameFramework;

namespace Game
{
	[RequireComponent (typeof(BaseballStateMachine))]
	[RequireComponent (typeof(Sellaria_EventReceiver))]
	public class Baseball : Sellaria_GameObject, IDisposable, ISimulationObject
	{
		/// <summary>
		/// Speed below which Stopped reports the ball at rest; it is compared squared against
		/// sqrMagnitude, so 0.01 becomes 0.0001.
		/// </summary>
		private const float kMovingEpsilon = 0.01f;
		private const float kMaxCatchHeight = 2;
		/// <summary>
		/// Degrees away from the (1,1) reference direction beyond which TrajectoryIsConsiderFoul
		/// treats the starting horizontal velocity as foul.
		/// </summary>
		private const float kAngleToConsiderFarFoul = 50;

		#region Editor
		[SerializeField]
		private Shader _battingViewShader;

		[SerializeField]
		private Shader _fieldingViewShader;

		[SerializeField]
		private BallConstants _constants;

		[SerializeField]
		private float _targetBallHeight = 1.0f;

		[SerializeField]
		private float _hitByPitchBounceSpeed = 5.0f;

		/// <summary>
		/// When non-zero, Hit uses this in place of the velocity it was given.
		/// </summary>
		[SerializeField]
		private Vector3 _batVelocityCheat;

		/// <summary>
		/// Holds the velocity Hit last used after the cheat override but before the
		/// AlwaysHitHomeRun override.
		/// </summary>
		[SerializeField]
		private Vector3 _lastBatVelocity;

		[SerializeField]
		private float _catchDroppedSpeedMin = 0.3f;

		[SerializeField]
		private float _catchDroppedSpeedMax = 0.5f;

		/// <summary>
		/// SetScale multiplies the ball's initial scale by this in fielding view, and Init uses it
		/// to widen FoulDetectionRadius.
		/// </summary>
		[SerializeField]
		private float _fieldingScale = 2.0f;

		/// <summary>
		/// SetScale divides this by _fieldingScale before applying it to the shadow's initial local
		/// scale. With both at 2 the shadow's local scale stays at its initial value.
		/// </summary>
		[SerializeField]
		private float _shadowFieldingScale = 2.0f;

		private BallState _currentState;

		/// <summary>
		/// Baselines captured in Init only when not a network observer; SetScale and
		/// UpdateHeightScale restore or multiply them.
		/// </summary>
		private Vector3 _initialScale;
		private Vector3 _shadowInitialScale;

		[SerializeField]
		private Transform _visualTransform;

		[SerializeField]
		private GameObject _mesh;
		private Vector3 _initialMeshScale;

		[SerializeField]
		private GameObject _shadow;
		private Quaternion _initialShadowRotation;

		[SerializeField]
		private GameObject _indicator;
		private Quaternion _initialIndicatorRotation;

		[SerializeField]
		private ParticleSystem _bounceParticle;

		private bool _alwaysHitHomeRun;
		#endregion

		#region Internal members
		/// <summary>
		/// Only Hit, Pitched and Caught are read by this class, through IsHit, IsPitched, IsCaught
		/// and IsReadyToEndPlay.
		/// </summary>
		public enum BallState
		{
			None,
			Hit,
			Thrown,
			Caught,
			Pitched,
			HitBatter
		}

		public delegate void PitchDataChange();
		public event PitchDataChange OnPitchDataChange;

		private BallSpinner _ballSpinner = new BallSpinner();

		/// <summary>
		/// Backing field for Trajectory. Assign through the property so that the fly-ball sound
		/// follows the current trajectory.
		/// </summary>
		private BaseballTrajectory __trajectory;
		private BaseballStateMachine _stateMachine;
		private Sellaria_EventReceiver _eventReceiver;

		/// <summary>
		/// Parking spot far below the field, used by OnPlayReset between plays.
		/// </summary>
		private static readonly Vector3 _resetPosition = new Vector3(0, -500, 0);
		#endregion

		#region Public properties
		public BallConstants Constants
		{
			get { return _constants; }
		}

		public float TargetBallHeight
		{
			get { return _targetBallHeight; }
		}

		[GameFramework.debug.DebugMenuInspect("", "")]
		public BallState CurrentState
		{
			get { return (_currentState); }

			private set
			{
				_currentState = value; // bleh not going to check for redundant assignment
			}
		}

		[GameFramework.debug.DebugMenuInspect("", "")]
		private bool IsPitched { get { return CurrentState == BallState.Pitched; } }

		[GameFramework.debug.DebugMenuInspect("", "")]
		public bool IsHit { get { return CurrentState == BallState.Hit; } }

		[GameFramework.debug.DebugMenuInspect("", "")]
		public bool IsCaught { get { return CurrentState == BallState.Caught; } }

		[GameFramework.debug.DebugMenuInspect("", "")]
		public int CatchCount { get; private set; }

		public Transform VisualTransform
		{ 
			get { return (_visualTransform); }
		}

		public GameObject Mesh
		{
			get { return (_mesh); }
		}

		private GameObject Indicator
		{
			get { return (_indicator); }
		}

		private GameObject Shadow
		{
			get { return (_shadow); }
		}

		public bool AlwaysHitHomeRun
		{
			get { return _alwaysHitHomeRun; }
			set { _alwaysHitHomeRun = value; }
		}

		#region Trajectory
		public BaseballTrajectory Trajectory
		{
			get { return __trajectory; }

			// Stops the sound of any previous trajectory before replacing it. It restarts the
			// sound only if the new arc peaks at or above the sound's MinHeight, so assigning null
			// just silences it.
			private set
			{
				if (Trajectory != null)
				{
					ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();
				}

				__trajectory = value;

				if (Trajectory != null && Trajectory.GetMaxHeight() >= ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.MinHeight)
				{
					ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Play();
				}
			}
		}
		#endregion

		#region Pitching
		/// <summary>
		/// True only while pitched with non-null pitch data whose DropBall is false.
		/// </summary>
		public bool Hittable { get { bool ret = false; if (PitchData != null && IsPitched) ret = !PitchData.DropBall; return(ret); } }

		public Vector3 PitchVelocity { get; private set; }

		public Vector3 PitchRight { get { return ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform.right; } }

		public Vector3 PitchReleasePoint { get; private set; }

		public float PitchRubberRatio { get; private set; }
		#endregion

		public BaseballBounceDetector BounceDetector { get; private set; }

		/// <summary>
		/// Raises OnPitchDataChange on every assignment, including the null set by PitchReset.
		/// </summary>
		public PitchData PitchData
		{
			get { return (_pitchData); }

			set
			{
				_pitchData = value;

				if (OnPitchDataChange != null)
					OnPitchDataChange();
			}
		}

		public float FoulDetectionRadius { get; private set; }

		public float BattingViewRadius { get; private set; }

		public bool EnteredStrikeZone { get; private set; }

		public float LateralSpeed { get; set; }

		public eFoulTrigger FoulTrigger { get; private set; }

		/// <summary>
		/// A play can end once the ball is held or the model has declared it dead.
		/// </summary>
		public bool IsReadyToEndPlay { get { return (CurrentState == BallState.Caught || ManagerSingleton<BallGameModel>.Instance.IsBallDead); } }
		#endregion

		/// <summary>
		/// A fair hit that first bounces inside the field and ends up outside it.
		/// </summary>
		public bool IsGroundRuleDouble { get { return Trajectory != null && FoulTrigger == eFoulTrigger.None && Trajectory.BounceInside && Trajectory.TerminateOutside; } }

		/// <summary>
		/// A fair hit whose trajectory never bounces inside the field.
		/// </summary>
		public bool IsHomeRun { get { return Trajectory != null && FoulTrigger == eFoulTrigger.None && !Trajectory.BounceInside; } }

		public Vector3 Velocity
		{
			get
			{
				// The tangent of the trajectory at the simulation's current play time. When there
				// is no trajectory, such as after a catch or reset, the velocity is zero and
				// Stopped is true.
				if (Trajectory != null)
				{
					return Trajectory.GetTangentialVelocity(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
				}
				else
				{
					return Vector3.zero;
				}
			}
		}

		public bool Stopped { get { return Velocity.sqrMagnitude <= kMovingEpsilon * kMovingEpsilon; } }

		public Fielder Owner
		{
			get { return __owner; }

			// Ownership is part of the shader choice, so every change re-runs UpdateShader.
			private set
			{
				__owner = value;
				UpdateShader();
			}
		}

		public float LateralAcceleration { get; set; }

		#region Networking
		public bool IsNetworkObserver { get { return(ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver); } }

		void OnNetworkInstantiate(NetworkMessageInfo info)
		{
			ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated<Baseball>(this);
		}

		/// <summary>
		/// Writer and reader must handle fields in the same order: root position and rotation, root
		/// scale, mesh scale, then the indicator block and the shadow block. The reader includes
		/// the optional blocks according to its own objects' active flags, which
		/// RPC_IndicatorSetActive and RPC_ShadowSetActive keep matching the writer's.
		/// </summary>
		void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
		{
			if(stream.isWriting)
			{
				{
					Vector3 position = GetPosition();
					stream.Serialize(ref position);

					Quaternion rotation = GetRotation();
					stream.Serialize(ref rotation);
				}
				{
					Vector3 localScale = GetTransform().localScale;
					stream.Serialize(ref localScale);
				}
				{
					Vector3 localScale = _mesh.transform.localScale;
					stream.Serialize(ref localScale);
				}
				if(Indicator.activeSelf)
				{
					Vector3 position = Indicator.transform.position;
					stream.Serialize(ref position);

					Quaternion rotation = Indicator.transform.rotation;
					stream.Serialize(ref rotation);
					
					Vector3 localScale = Indicator.transform.localScale;
					stream.Serialize(ref localScale);
				}
				if(Shadow.activeSelf)
				{
					Vector3 position = Shadow.transform.position;
					stream.Serialize(ref position);
					
					Quaternion rotation = Shadow.transform.rotation;
					stream.Serialize(ref rotation);
				}
			}
			else
			{
				{
					Vector3 position = Vector3.zero;
					stream.Serialize(ref position);
					SetPosition(position);

					Quaternion rotation = Quaternion.identity;
					stream.Serialize(ref rotation);
					SetRotation(rotation);
				}
				{
					Vector3 localScale = Vector3.zero;
					stream.Serialize(ref localScale);
					GetTransform().localScale = localScale;
				}
				{
					Vector3 localScale = Vector3.zero;
					stream.Serialize(ref localScale);
					_mesh.transform.localScale = localScale;
				}
				if(Indicator.activeSelf)
				{
					Vector3 position = Vector3.zero;
					stream.Serialize(ref position);
					Indicator.transform.position = position;
					
					Quaternion rotation = Quaternion.identity;
					stream.Serialize(ref rotation);
					Indicator.transform.rotation = rotation;
					
					Vector3 localScale = Vector3.zero;
					stream.Serialize(ref localScale);
					Indicator.transform.localScale = localScale;
				}
				if(Shadow.activeSelf)
				{
					Vector3 position = Vector3.zero;
					stream.Serialize(ref position);
					Shadow.transform.position = position;
					
					Quaternion rotation = Quaternion.identity;
					stream.Serialize(ref rotation);
					Shadow.transform.rotation = rotation;
				}
			}
		}
		#endregion

		#region MonoBehaviour callbacks
		/// <summary>
		/// Starts the state machine in BaseballStateInitial here. Execute ticks it only after Init
		/// has subscribed.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			CurrentState = BallState.None;

			_stateMachine = GetComponent<BaseballStateMachine>();
			_stateMachine.SetStartState(typeof(BaseballStateInitial));
			_stateMachine.StartStateMachine();

			_eventReceiver = GetComponent<Sellaria_EventReceiver>();

			ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;
		}

		/// <summary>
		/// Each singleton is checked with IsValid first, so teardown still completes when the
		/// factory or simulation manager is not available.
		/// </summary>
		protected override void OnDestroy()
		{
			if (ManagerSingleton<PlayerFactory>.IsValid())
			{
				ManagerSingleton<PlayerFactory>.Instance.OnInstanceDestroyed(this);
			}

			if (ManagerSingleton<SimulationManager>.IsValid())
				ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;

			base.OnDestroy();
		}

		/// <summary>
		/// Mutes the Gameplay audio category while paused. On resume it restores the main user's
		/// SFX volume, or 1 when there is no session, user or options. The volume is left untouched
		/// while the ball is a home run.
		/// </summary>
		public void OnPauseChanged(bool pause, bool comeFromPauseMenu)
		{
			float sfxVolume = 0;
			if (pause)
			{
				sfxVolume = 0;
			}
			else if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options != null)
			{
				sfxVolume = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.SfxVolumeValue;				
			}
			else
			{
				sfxVolume = 1f;
			}

			if (!ManagerSingleton<BallGameModel>.Instance.IsBallHomeRun)
				AudioController.SetCategoryVolume("Gameplay", sfxVolume);
		}
		#endregion

		/// <summary>
		/// Call this before Execute or Dispose. Observers only store the executer and get no logic
		/// tick. FoulDetectionRadius is half the mesh's world width times the fielding scale, and
		/// BattingViewRadius is half the unscaled width. For example, a lossy x of 0.2 with a
		/// fielding scale of 2 gives 0.2 and 0.1.
		/// </summary>
		public void Init(IExecute executer)
		{
			_executer = executer;

			if(false == IsNetworkObserver)
			{
				_executer.OnLogic += Execute;
				_initialScale = GetTransform_Scale();
				_shadowInitialScale = _shadow.transform.localScale;
				_initialMeshScale = _mesh.transform.localScale;
				_initialIndicatorRotation = Indicator.transform.rotation;
				_initialShadowRotation = _shadow.transform.rotation;
				FoulDetectionRadius = _mesh.transform.lossyScale.x * _fieldingScale * 0.5f;
				BattingViewRadius = _mesh.transform.lossyScale.x * 0.5f;
				BounceDetector = new BaseballBounceDetector(ManagerSingleton<BallGameModel>.Instance);

				ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
				ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
				ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
			}
		}

		public void Dispose()
		{
			if(false == IsNetworkObserver)
			{
				if (ManagerSingleton<CameraManager>.IsValid())
					ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;

				if(ManagerSingleton<BallGameModel>.IsValid())
				{
					ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
					ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
				}
				BounceDetector = null;

				_executer.OnLogic -= Execute;
			}

			// Runs for observers too and stops the fly-ball sound through the Trajectory setter.
			Trajectory = null;
		}

		public void Execute(float deltaTime)
		{
			if(Trajectory != null)
			{
				Trajectory.DebugDraw(30u);
				UpdateFlySound();
			}

			// The state machine runs before the shadow, indicator, scale and fence updates, so
			// they read the position and state it leaves for this tick.
			_stateMachine.Execute(deltaTime);
			UpdateShadow();
			UpdateIndicator();
			UpdateHeightScale();
			UpdateFence();
		}

		/// <summary>
		/// Does nothing unless the sound is playing. Otherwise it updates the pitch and stops the
		/// sound once play time reaches the first bounce. Execute calls it only when a trajectory
		/// exists.
		/// </summary>
		private void UpdateFlySound()
		{
			if (ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Playing)
			{
				ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.UpdatePitch();

				if (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Trajectory.FirstBounceTime)
				{
					ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();
				}
			}
		}

		/// <summary>
		/// Computes scale = min(MaxHeightScaleFactor, 1 + max(0, y - HeightStartScale) *
		/// ScalePerMeter). For example, a start of 2, 0.1 per metre, a cap of 3 and y of 12 give 1
		/// + 10 * 0.1 = 2. Below the start height the scale stays at 1.
		/// </summary>
		public void UpdateHeightScale()
		{
			float height = transform.position.y - Constants.HeightStartScale;
			float scale = Mathf.Min(Constants.MaxHeightScaleFactor, 1.0f + Mathf.Max(0.0f, height) * Constants.ScalePerMeter);
			_mesh.transform.localScale = _initialMeshScale * scale;
		}

		private void UpdateShadow()
		{
			if(Shadow.activeSelf)
			{
				Shadow.transform.position = GetGroundPosition();
				Shadow.transform.rotation = _initialShadowRotation;
			}
		}

		/// <summary>
		/// Outside turns true once play time reaches the last fence event and that event did not
		/// collide, meaning the ball cleared the fence. It keeps its last value while there is no
		/// trajectory.
		/// </summary>
		private void UpdateFence()
		{
			if (Trajectory != null)
			{
				Outside = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Trajectory.LastFenceEvent.Time && !Trajectory.LastFenceEvent.Collide;
			}
		}

		[RPC]
		void RPC_IndicatorSetActive(bool active)
		{
			Indicator.SetActive(active);
		}

		private void UpdateIndicator()
		{
			// Only the authority decides visibility. The indicator shows while the ball is hit and
			// not yet caught, provided the user's fly-ball indicator option is on; it defaults to
			// on without a session or user. Changes are sent to other peers before being applied
			// locally.
			if(false == IsNetworkObserver)
			{
				bool indicatorActive = true;
				Session session = ManagerSingleton<GlobalData>.Instance.Session;
				if (session != null)
				{
					User user = session.MainUser;
					if (user != null)
					{
						indicatorActive = user.Options.IsFlyBallIndicatorOn;
					}
				}
				
				bool updatedIndicatorActive = IsHit && CatchCount == 0 && indicatorActive;
				
				if (Indicator.activeSelf != updatedIndicatorActive)
				{
					if(MultiplayerManager.IsOnlineGame)
					{
						networkView.RPC("RPC_IndicatorSetActive", RPCMode.Others, updatedIndicatorActive);
					}
					Indicator.SetActive(updatedIndicatorActive);
				}
			}
			
			if (Indicator.activeSelf)
			{
				Vector3 groundPos = GetGroundPosition();
				Indicator.transform.position = groundPos;
				Indicator.transform.rotation = _initialIndicatorRotation;
				
				// The indicator grows with the ball's height above the ground point but never
				// below 6. For example, a height of 10 gives 10 and a height of 3 gives 6.
				float scale = Math.Max(6, GetPosition().y - groundPos.y);
				Indicator.transform.localScale = new Vector3(scale, scale, 1);
			}
		}

		public Vector3 GetGroundPosition()
		{
			// Projects the visual transform straight down onto the plane y = 0.05.
			Vector3 groundPos = _visualTransform.position;

			groundPos.y = 0.05f;

			return groundPos;
		}

		private void OnCameraModeChanged(CameraMode mode)
		{
			SetScale(mode == CameraMode.Fielding);
			UpdateShader();
		}

		private void SetScale(bool fielding)
		{
			// Scales from the stored initial values rather than the current ones, so repeated
			// calls don't compound.
			GetTransform().localScale = fielding ? _initialScale * _fieldingScale : _initialScale;
			_shadow.transform.localScale = fielding ? _shadowInitialScale * (_shadowFieldingScale / _fieldingScale) : _shadowInitialScale;
		}

		protected void SetShaderOnMaterials(Renderer renderer, Shader shader)
		{
			// Sets the shader on sharedMaterials, which changes the material assets themselves for
			// every renderer that uses them.
			foreach (Material material in renderer.sharedMaterials)
			{
				material.shader = shader;
			}
		}		

		#region Main transitions
		/// <summary>
		/// Returns the ball to the pitcher with no trajectory, state None and a cleared bounce
		/// detector, catch count, pitch data and foul trigger. The ball is parked at _resetPosition
		/// with its sound stopped and shadow hidden.
		/// </summary>
		private void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			transform.parent = null;

			Owner = ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher);

			FoulTrigger = eFoulTrigger.None;

			_stateMachine.Reset();
			CurrentState = BallState.None;
			Trajectory = null;
			SetPosition(_resetPosition);
			
			BounceDetector.Reset();

			CatchCount = 0;

			PitchReset();

			ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();
			Outside = false;
			ShadowSetActive(false);
		}

		/// <summary>
		/// Overrides are applied in order: the cheat velocity replaces the bat's, the result is
		/// recorded, then AlwaysHitHomeRun forces (30,30,30). The foul trigger is computed from the
		/// new trajectory before the Hit event goes out. The catch ceiling is the jump-catch
		/// height.
		/// </summary>
		public void Hit(Vector3 velocity, eHitType hitType)
		{
			if (_batVelocityCheat.sqrMagnitude != 0)
				velocity = _batVelocityCheat;

			_lastBatVelocity = velocity;

			if (AlwaysHitHomeRun)
				velocity = new Vector3(30, 30, 30);

			Trajectory = new BaseballTrajectory(GetPosition(), velocity, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, Physics.gravity.y, Constants, true, false, Constants.GetMaxCatchHeight(eCatchZoneType.Jump), false);
			FoulTrigger = FoulDetector.GetFoulTrigger(Trajectory, FoulDetectionRadius);

			SendEvent(BaseballEventList.eEvents.ke_Hit);
			CurrentState = BallState.Hit;
			BounceDetector.Reset();

			ManagerSingleton<BallGameModel>.Instance.DispatchBallHit(hitType);
		}

		private void OnBallDead(eDeadBallType deadBallType)
		{
			// Only a hit-by-pitch dead ball sends the ball off the batter.
			if (deadBallType == eDeadBallType.HitByPitch)
				OnHitBatter(ManagerSingleton<BallGameModel>.Instance.CurrentBatter.Swung);
		}

		private void OnHitBatter(bool batterSwung)
		{
			// The offset runs from the ball to the batter in the XZ plane. The new trajectory
			// moves along that normalized direction at _hitByPitchBounceSpeed, with no vertical
			// speed and no catch height limit.
			Vector2 offset = (ManagerSingleton<BallGameModel>.Instance.CurrentBatter.GetPosition() - GetPosition()).ToVector2XZ();
			Trajectory = new BaseballTrajectory(GetPosition(), (offset.normalized * _hitByPitchBounceSpeed).ToVector3XZ(), 
			                                    ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, Physics.gravity.y, 
			                                    Constants, false, true, float.PositiveInfinity, false);
			SendEvent(BaseballEventList.eEvents.ke_Hit);
			CurrentState = BallState.HitBatter;
			BounceDetector.Reset();
		}

		public void OnDropped(Fielder fielder)
		{
			// Picks a random direction with its y set to 0.1 before normalizing, and a speed
			// between the dropped-speed limits. The ball is forced to fielding scale.
			Vector3 randomDirection = UnityEngine.Random.onUnitSphere.WithY(0.1f).normalized;
			float randomSpeed = ManagerSingleton<SimulationManager>.Instance.RandomBetweenLimits(_catchDroppedSpeedMin, _catchDroppedSpeedMax);
			
			SetScale(true);
			Trajectory = new BaseballTrajectory(GetPosition(), 
			                                    randomDirection * randomSpeed, 
			                                    ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, 
			                                    Physics.gravity.y, 
			                                    Constants, true, true, float.PositiveInfinity, true);
		}

		/// <summary>
		/// Clears the owner, so UpdateShader can switch to the fielding shader. The catch ceiling
		/// is the normal catch height.
		/// </summary>
		public void Throw(Vector3 origin, Vector3 velocity, float startTime)
		{
			CurrentState = BallState.Thrown;
			SetScale(ManagerSingleton<BallGameModel>.Instance.FieldingMode);

			Owner = null;
			Trajectory = new BaseballTrajectory(origin, velocity, startTime, Physics.gravity.y, Constants, false, false, Constants.GetMaxCatchHeight(eCatchZoneType.Normal), true);

			SendEvent(BaseballEventList.eEvents.ke_Thrown);

			ManagerSingleton<BallGameModel>.Instance.DispatchBallThrown();
		}

		/// <summary>
		/// Builds no trajectory. It records the release point and a unit direction toward the
		/// rubber-ratio target at TargetBallHeight, scaled by PitchData.Speed, so PitchData must be
		/// set first. For example, a Speed of 40 gives a PitchVelocity of magnitude 40.
		/// </summary>
		public void Pitch(float rubberRatio)
		{
			CurrentState = BallState.Pitched;
			EnteredStrikeZone = false;

			Owner = null;

			Vector3 target = BallController.GetTargetForRubberRatio(rubberRatio).ToVector3XZ().WithY(TargetBallHeight);

			PitchReleasePoint = GetPosition();
			
			Vector3 velocity = (target - PitchReleasePoint).normalized;
			
			PitchVelocity = velocity * PitchData.Speed;
			PitchRubberRatio = rubberRatio;

			SendEvent(BaseballEventList.eEvents.ke_Pitched);
		}

		/// <summary>
		/// A non-zero CatchCount hides the indicator for the rest of the play. OnCatch freezes the
		/// bounce detector's fell-in-play result.
		/// </summary>
		public void Catch(Fielder catcher, float catchTime)
		{
			Owner = catcher;

			Trajectory = null;

			CatchCount++;
			CurrentState = BallState.Caught;
			SetScale(false);
			ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();
			BounceDetector.OnCatch();
		}
		#endregion

		public void CancelFoulTrigger()
		{
			FoulTrigger = eFoulTrigger.None;
		}

		[RPC]
		void RPC_ShadowSetActive(bool active)
		{
			Shadow.SetActive(active);
		}

		/// <summary>
		/// Refuses to show the shadow while the ball is below y 0.001, but hiding always goes
		/// ahead. Only the authority broadcasts the change.
		/// </summary>
		private void ShadowSetActive(bool active)
		{
			if(active == true)
			{
				if(GetPosition().y < 0.001f)
				{
					return;
				}
			}

			if (MultiplayerManager.IsOnlineGame && false == IsNetworkObserver)
			{
				networkView.RPC("RPC_ShadowSetActive", RPCMode.Others, active);
			}
			
			Shadow.SetActive(active);
		}

		/// <summary>
		/// Requires a non-null Owner. Clearing the trajectory also stops the fly sound. The
		/// 180-degree roll is set in the joint's local space.
		/// </summary>
		public void AttachToOwner(bool attachToThrowJoint)
		{
			Trajectory = null;
			ShadowSetActive(false);
			Utilities.AttachObjectToTarget(GetTransform(), attachToThrowJoint ? Owner.ThrowJoint : Owner.CatchJoint);
			GetTransform().localEulerAngles = new Vector3(0, 0, 180);
		}

		/// <summary>
		/// Reads the world position before detaching and writes it back after, so the ball stays
		/// where the joint held it.
		/// </summary>
		public void ReleaseFromOwner()
		{
			Vector3 position = GetPosition();
			Utilities.AttachObjectToTarget(GetTransform(), null);
			SetPosition(position);
			ShadowSetActive(true);
		}

		public void SendEvent<T>(T ae_Event) where T : struct, IComparable, IConvertible, IFormattable
		{
			_eventReceiver.SendEvent<T>(ae_Event);
		}

		/// <summary>
		/// Sweeps a capsule of BattingViewRadius from the previous to the current position against
		/// the StrikeZone layer. The flag latches true once, and dropped pitches never set it.
		/// </summary>
		public void CheckStrikeZoneCollision(Vector3 ballPosition, Vector3 ballPreviousPosition)
		{
			if (!PitchData.DropBall
			    && !EnteredStrikeZone
			    && Physics.CheckCapsule(ballPreviousPosition, ballPosition, BattingViewRadius, 1 << LayerMask.NameToLayer("StrikeZone")))
				EnteredStrikeZone = true;
		}

		public void PlayBounceFX()
		{
			_bounceParticle.Play();
		}

		#region Private members
		private void PitchReset()
		{
			EnteredStrikeZone = false;

			PitchData = null;
		}

		/// <summary>
		/// A negative lateral direction counts for a left-hander and a positive one for a
		/// right-hander. Zero is never toward the glove.
		/// </summary>
		public bool CurvesTowardPitcherGlove(float lateralDirection)
		{
			return (lateralDirection < 0 && !PitchData.PitcherRightHanded) || (lateralDirection > 0 && PitchData.PitcherRightHanded);
		}

		/// <summary>
		/// The sign of the cross product of the offset from release with the pitch velocity tells
		/// which side of the pitch line the ball is on. The result is true when that side matches
		/// lateralDirection &lt; 0.
		/// </summary>
		public bool CurvesTowardOriginalPitchAxis(float lateralDirection)
		{
			if (lateralDirection == 0)
				return false;
			Vector2 releasePoint = PitchReleasePoint.ToVector2XZ();
			Vector2 position = GetXZPosition();
			Vector2 pitchVelocity = PitchVelocity.ToVector2XZ();
			
			Vector2 diff = position - releasePoint;
			
			bool curvesTowardPitchAxis = diff.Cross(pitchVelocity) < 0;
			bool curveRight = lateralDirection < 0;
			return curvesTowardPitchAxis == curveRight;
		}
		#endregion

		/// <summary>
		/// Vector2.Angle returns 0 to 180 degrees, so any start direction more than 50 degrees from
		/// (1,1) counts. Returns false without a trajectory.
		/// </summary>
		public bool TrajectoryIsConsiderFoul()
		{
			if(__trajectory!= null)
			{
				float angle = Vector2.Angle(new Vector3(1,1),__trajectory.StartHorizontalVelocity);
				if(Mathf.Abs(angle)>kAngleToConsiderFarFoul)
					return true;
			}
			return false;
		}

		public BallSpinner BallSpinner
		{
			get { return _ballSpinner; }
		}

		private Fielder __owner;

		private bool _outside;
		/// <summary>
		/// Only an actual change triggers UpdateShader.
		/// </summary>
		private bool Outside
		{
			get { return _outside; }

			set
			{
				if (Outside != value)
				{
					_outside = value;
					UpdateShader();
				}
			}
		}

		private void UpdateShader()
		{
			// The fielding shader is used only in fielding camera mode while the ball is not past
			// the fence and nobody holds it. Online authority sends the choice to other peers as a
			// bool.
			Shader shader = (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding && !Outside && Owner == null) ? _fieldingViewShader : _battingViewShader;

			SetShaderOnMaterials(Mesh.renderer, shader);

			if (MultiplayerManager.IsOnlineGame && false == IsNetworkObserver)
			{
				networkView.RPC("RPC_UpdateShader", RPCMode.Others, shader == _fieldingViewShader);
			}
		}

		[RPC]
		void RPC_UpdateShader(bool fieldingShader)
		{
			SetShaderOnMaterials(Mesh.renderer, fieldingShader ? _fieldingViewShader : _battingViewShader);
		}

		[GameFramework.debug.DebugMenuInspect("", "")]
		private PitchData _pitchData;
		/// <summary>
		/// The tick source Init subscribes to, kept so Dispose can unsubscribe.
		/// </summary>
		private IExecute _executer;
	}
}
