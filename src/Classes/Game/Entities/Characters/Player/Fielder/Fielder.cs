/*
 * Drives one defensive player in the baseball simulation. It owns a FielderStateMachine, a
 * FielderController and, for the pitcher only, a PitcherController, and Execute ticks all of them
 * each frame. Requests such as CatchBallAtTime, ThrowAtLocation, TagRunner, Pitch and
 * CoverLocation work out their timing, store it in the shared Catch, Throw and Tag records, and
 * hand a FielderAction to NextAction, which becomes CurrentAction once the running action is
 * interruptable. Static tables of animation durations feed ComputeCatchTime, which walks the
 * trajectory's catch zones and picks an interception model for each zone. Awake and Init must both
 * run before Execute, and Dispose removes the model, simulation and substitution subscriptions
 * they added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Awake fetches the state machine, event receiver and character controller with GetComponent,
	/// so Unity adds these three components automatically to keep those lookups from failing.
	/// </summary>
	[RequireComponent(typeof(Sellaria_EventReceiver))]
	[RequireComponent(typeof(FielderStateMachine))]
	[RequireComponent(typeof(CharacterController))]
	public class Fielder : Player, IDisposable
	{
		#region Type Defs
		/// <summary>
		/// GetMotionType returns Stretch when any base is occupied and WindUp otherwise. Pitch
		/// casts the result to int to index FielderStatePitch.kPrePitchAnimationTimes, so the
		/// member order must match that table.
		/// </summary>
		public enum ePitchingMotionType
		{
			WindUp,
			Stretch,
		}

		/// <summary>
		/// SetStaminaAnimBlend writes the int value of this enum to the "pitcher_stamina" animator
		/// float (VeryTired 0, Tired 1, Normal 2), so reordering the members changes the blend the
		/// animator receives.
		/// </summary>
		public enum ePitchingStaminaState
		{
			VeryTired,
			Tired,
			Normal,
		}

        /// <summary>
        /// The int value indexes PreThrowAnimationTime and PostThrowanimationTime and is also
        /// written as the throw-distance blend in SetThrowAnim, so the order Short, Medium, Long
        /// must match both tables.
        /// </summary>
        public enum eThrowDistance {
			Short,
			Medium,
			Long
		}

		/// <summary>
		/// Low, Medium and High index the rows of the standing-catch duration tables.
		/// GetCatchHeight scans from Low up to Count and returns None (-1) when a height fits no
		/// band, so None must never reach a table lookup.
		/// </summary>
		public enum CatchHeight
		{
			None = -1,
			Low,
			Medium,
			High,
			Jump,

			Count
		}

		/// <summary>
		/// Left, Middle and Right index the columns of the standing-catch tables.
		/// GetCatchAnimationTime swaps Left and Right for left-handed fielders before it looks
		/// anything up.
		/// </summary>
		public enum CatchSide
		{
			None = -1,
			Left,
			Middle,
			Right,

			Count
		}

		/// <summary>
		/// SetFielderReadyBlendValue writes the int value to the "fielder_ready_type" animator
		/// float.
		/// </summary>
		public enum eReadyType
		{
			None = -1,
			Alert,
			Relaxed
		}

		/// <summary>
		/// Holds the throw the fielder is currently planning: its type and its target location.
		/// Because the LocationType setter is private, outside code changes the target only through
		/// Set or Reset, which write both fields together. Fielder.ThrowingToLocation and
		/// GetCurrentThrowSpeed both read this record.
		/// </summary>
		public class ThrowInfo
		{
			private eThrowLocation __locationType;
			private eThrowType _type;

			[DebugMenuInspect]
			public eThrowType Type
			{
				get { return _type; }
				set
				{
					_type = value;
					Validate();
				}
			}

			[DebugMenuInspect]
			public eThrowLocation LocationType
			{
				get { return __locationType; }
				private set
				{
					__locationType = value;
					Validate();
				}
			}

			/// <summary>
			/// Writes the type straight into the field and then assigns the location through the
			/// property.
			/// </summary>
			public void Set(eThrowType type, eThrowLocation locationType)
			{
				_type = type;
                LocationType = locationType;

				Validate();
			}

            public void Reset()
            {
                _type = eThrowType.None;
                LocationType = eThrowLocation.ke_None;

                Validate();
            }

			/// <summary>
			/// False after Reset, because Reset puts the type back to None.
			/// </summary>
			public bool Throwing { get { return Type != eThrowType.None; } }

			private void Validate()
            {
			}
		};


		#endregion

		#region Events

		/// <summary>
		/// The field starts as an empty lambda, so raising the event with no subscribers does not
		/// throw. It fires when CurrentAction is replaced and again when the current action raises
		/// OnStarted.
		/// </summary>
		public event Action<FielderAction> OnActionChanged = (a) => { };

		#endregion

		#region Constants

		/// <summary>
		/// Passed as the third argument to PlayAnim in PlayRunningTag.
		/// </summary>
		private const float _catchTimeErrorThreshold = 0.1f;
		/// <summary>
		/// Lower bound of the speed clamp in SetupCatch for standing catches made by backups or AI
		/// fielders.
		/// </summary>
		private const float _minFieldingSpeed = 4.0f;
		private const float _minFielderCatchDistance = 2.0f;
		private const float _catchPreparationTimeTarget = 1.0f;

		/// <summary>
		/// Despite its name, ComputeCatchTime passes this as the initial time step, in seconds, of
		/// the decelerating-ball search. Each refinement divides that step by five.
		/// </summary>
		public const float kMinimumToRunDistanceWhenCatchingBall = 0.2f;

		/// <summary>
		/// For each of the running, diving and jumping catch types, the pre value is the time from
		/// animation start to ball contact and the total is the whole clip. GetCatchAnimationTime
		/// returns total minus pre as the post-catch time, for example 1.200 - 0.23 = 0.97 s for a
		/// running catch.
		/// </summary>
		private const float _preRunningCatchAnimationTime = 0.23f;
		/// <summary>
		/// GetCatchRunAnimationTime returns this value, and SetupCatch adds it to CatchTime to get
		/// CatchRunEndTime for running catches.
		/// </summary>
		private const float _postRunningCatchAnimationRunTime = 0.55f;
		private const float _totalRunningCatchAnimationTime = 1.200f;

		private const float _preDivingCatchAnimationTime = 0.15f;
		private const float _postDivingCatchAnimationRunTime = 0.32f;
		private const float _totalDivingCatchAnimationTime = 0.50f;

		private const float _preJumpingCatchAnimationTime = 0.42f;
		private const float _totalJumpingCatchAnimationTime = 1.667f;

		#endregion

		#region Serialized members

		/// <summary>
		/// EnableHalo shows and hides the halo object. SetHaloColor recolours the material of
		/// _haloBase, which Init registers in _materialsToDestroy.
		/// </summary>
		[SerializeField] private GameObject _halo;
		[SerializeField] private MeshRenderer _haloBase;
		[SerializeField] private GameObject _errorIcon;
		[SerializeField] private RuntimeAnimatorController _defenseAnimationController;
		/// <summary>
		/// Set by OnPitcherSubstitution and read once by the next Execute, which clears it and then
		/// applies the new pitcher's name texture. This moves the texture update out of the
		/// substitution callback.
		/// </summary>
		private bool _setPlayerTextureAfterSubstitution = false;

		/// <summary>
		/// SetAttachedItems instantiates the left-glove prefab for right-handed players and the
		/// right-glove prefab for everyone else.
		/// </summary>
		[SerializeField] PlatformDependentGameObject _gloveLeftPrefab;
		[SerializeField] PlatformDependentGameObject _gloveRightPrefab;

		/// <summary>
		/// Does something only for the catcher: the hat shows in the Fielding camera mode and the
		/// helmet in every other mode. Execute calls it every frame and OnCameraModeChanged calls
		/// it on each mode change. It relies on SetAttachedItems having created the helmet.
		/// </summary>
		private void UpdateHeadPiece(CameraMode mode)
		{
			if (DefensivePosition == eDefensePosition.ke_Catcher)
			{
				Hat.SetActive(mode == CameraMode.Fielding);
				Helmet.SetActive(mode != CameraMode.Fielding);
			}
		}

		/// <summary>
		/// Runs from PreRender, which is hooked to SimulationManager.OnPreRender. It copies the
		/// world pose of each body joint onto the chest-plate joint at the same index, so entry i
		/// of _chestPlateTransforms must match entry i of AllBodyJointTransforms.
		/// </summary>
		private void UpdateChestPiece()
		{
			if (ChestPlate != null && _chestPlateTransforms.Count > 0)
			{
				ChestPlate.transform.position = transform.position;
				ChestPlate.transform.rotation = transform.rotation;

				for (int i = 0; i < _chestPlateTransforms.Count; i++)
				{
					if (_chestPlateTransforms[i] != null && AllBodyJointTransforms[i] != null)
					{
						_chestPlateTransforms[i].transform.position = AllBodyJointTransforms[i].transform.position;
						_chestPlateTransforms[i].transform.rotation = AllBodyJointTransforms[i].transform.rotation;
						_chestPlateTransforms[i].transform.localScale = AllBodyJointTransforms[i].transform.localScale;
					}
				}

				// InitChestPlateTransform leaves the plate inactive, so the plate first appears on
				// the first frame its joints have been posed here.
				if (!ChestPlate.activeSelf)
				{
					ChestPlate.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Collects every transform under the chest plate, the root included, whose name contains
		/// "joint" (a case-sensitive match). They are taken in GetComponentsInChildren order, and
		/// UpdateChestPiece later pairs them by index with the body joints.
		/// </summary>
		private void InitChestPlateTransform()
		{
			Transform[] childs = ChestPlate.GetComponentsInChildren<Transform>();

			for (int i = 0; i < childs.Length; i++)
			{
				var index = childs[i].gameObject.name.IndexOf("joint");

				if (index != -1)
				{
					_chestPlateTransforms.Add(childs[i]);
				}
			}

			ChestPlate.transform.localScale = this.transform.localScale;
			// The plate stays hidden until UpdateChestPiece has copied a pose onto it.
			ChestPlate.SetActive(false);
		}

		/// <summary>
		/// Init sets this. It decides the start state, the equipment, whether a PitcherController
		/// exists and which substitution events are subscribed.
		/// </summary>
		[SerializeField] public eDefensePosition DefensivePosition;

		#endregion

		#region Private members

		/// <summary>
		/// Reset, ResetCatch and ReceiveThrow replace this with a fresh CatchInfo. CatchBallAtTime
		/// stores the caller's instance here after SetupCatch has filled it in.
		/// </summary>
		CatchInfo _catch = new CatchInfo();
		ThrowInfo _throw = new ThrowInfo();

		/// <summary>
		/// Write it only through the Glove property, which destroys the previous glove object.
		/// </summary>
		private GameObject __glove = null;

		/// <summary>
		/// UpdateStats overwrites this with the player's batting Speed stat, and GetFieldingSpeed
		/// scales it.
		/// </summary>
		[SerializeField]
		private float _fieldingSpeed;
		[SerializeField]
		private float _throwSpeed;
		/// <summary>
		/// Init fills this, _throwSpeed and _maxThrowDistance from the position stats for the
		/// fielder's defensive position.
		/// </summary>
		[SerializeField]
		private float _fastThrowSpeed;
		[SerializeField]
		private float _maxThrowDistance;

        [SerializeField]
		private float _fieldingErrorProbability;

		private Character.AnimType _idleAnimation = Character.AnimType.Idle;

        #region Controllers

        private FielderController _fielderController;
        private PitcherController _pitcherController;

        #endregion

        #region components

        private FielderStateMachine _stateMachine;
		private Sellaria_EventReceiver _eventReceiver;
		/// <summary>
		/// Execute ticks this pending timer task each frame. HideErrorIcon sets it back to null.
		/// </summary>
		private Task _hideErrorIcon;
		private float _throwTime;
        private FielderAction __currentAction;
        private FielderAction __nextAction;
        private IExecute _executer;
		private CharacterController _characterController;
		/// <summary>
		/// ke_None means the fielder has no cover duty. DoDefaultAction, IsTouchingCoveredLocation
		/// and GoToCoveredLocation all branch on this value.
		/// </summary>
		private eThrowLocation _locationTypeToCover = eThrowLocation.ke_None;
        private GameObject __helmet;
        private GameObject __chestPlate;
		/// <summary>
		/// Filled by InitChestPlateTransform whenever a new chest plate is assigned, and read by
		/// index in UpdateChestPiece.
		/// </summary>
		private List<Transform> _chestPlateTransforms = new List<Transform>();

        #endregion

        #endregion

        #region Public members

        //
        // Constants
        //

        #region Animation type hashes

        private static readonly int _throwHandednessHash = Game.Mecanim.StringToHash("throw_right_handed");
		/// <summary>
		/// Animator parameter ids are hashed once from these names, so each name must match a
		/// parameter in the defense animator controller.
		/// </summary>
		private static readonly int _pitchStamina = Game.Mecanim.StringToHash("pitcher_stamina");
		private static readonly int _pitchFromStretchHash = Game.Mecanim.StringToHash("pitcher_pitch_from_stretch");
		private static readonly int _pitchSideArm = Game.Mecanim.StringToHash("pitcher_pitch_sidearm");
		private static readonly int _pickoffTargetHash = Game.Mecanim.StringToHash("pitcher_pickoff_target");
		private static readonly int _readyTypeHash = Game.Mecanim.StringToHash("fielder_ready_type");

		private static readonly int _catchHeightHash = Game.Mecanim.StringToHash("fielder_catch_height");
		private static readonly int _catchSideHash = Game.Mecanim.StringToHash("fielder_catch_side");
        private static readonly int _throwDistanceHash = Game.Mecanim.StringToHash("fielder_throw_distance");

        private static readonly int _tagTypeHash = Game.Mecanim.StringToHash("fielder_tag_type");

		#endregion

		#region Animation State Play Time

		/// <summary>
		/// Indexed by eThrowDistance (Short, Medium, Long). ThrowAtLocation uses the pre time to
		/// place the release point and the post time, in PostThrowanimationTime, to set
		/// ThrowEndTime.
		/// </summary>
		public static readonly float[] PreThrowAnimationTime = {
			0.353f,
			0.276f,
			0.489f
		};

		public static readonly float[] PostThrowanimationTime = {
			0.980f,
			0.991f,
			2.644f
		};

		/// <summary>
		/// Pickoff times for right-handed pitchers, indexed by the target location clamped to
		/// ke_HomePlate. The LT tables are the RT tables with entries 0 and 2 swapped, so a target
		/// at index 0 takes 0.48 s before release for a right-hander and 0.67 s for a left-hander.
		/// </summary>
		public static readonly float[] PrePickoffAnimationTimeRT = {
			0.48f,
			0.62f,
			0.67f,
			0.9f
		};

		public static readonly float[] PostPickoffAnimationTimeRT = {
			1.18f,
			0.88f,
			1.13f,
			1.4f
		};

		public static readonly float[] PrePickoffAnimationTimeLT = {
			0.67f,
			0.62f,
			0.48f,
			0.9f
		};

		public static readonly float[] PostPickoffAnimationTimeLT = {
			1.13f,
			0.88f,
			1.18f,
			1.4f
		};

		/// <summary>
		/// Standing-catch clip lengths, with rows for CatchHeight Low, Medium and High and columns
		/// for CatchSide Left, Middle and Right. _preCatchAnimationTime below uses the same layout
		/// for time to contact.
		/// </summary>
		private static readonly float[,] _totalCatchAnimationTimes =
		{
			{ 1.000f,      0.533f,  1.167f },
			{ 0.700f,      0.700f,  0.833f },
			{ 0.933f,      0.767f,  0.733f }
		};
		private static readonly float[,] _preCatchAnimationTime =
		{
			{ 0.270f,      0.230f,  0.470f },
			{ 0.270f,      0.270f,  0.270f },
			{ 0.330f,      0.330f,  0.330f }
		};
		/// <summary>
		/// Cast&lt;float&gt; flattens the 2D table, which gives 0.470 here. Static field
		/// initialisers run in textual order, so the two tables must stay declared above this line
		/// and above the next one, which reads them through ComputeMaxPostCatchAnimationTime.
		/// </summary>
		private static readonly float _maxPreCatchAnimationTime = _preCatchAnimationTime.Cast<float>().Max();
		private static readonly float _maxPostCatchAnimationTime = ComputeMaxPostCatchAnimationTime();
		/// <summary>
		/// Tag clip lengths, indexed [eTagHeight, eTagType]; _preTagAnimationTimes has the same
		/// layout.
		/// </summary>
		private static readonly float[,] _totalTagAnimationTimes =
		{
			{ 1.300f,      1.900f },
			{ 2.233f,      1.833f }
		};
		private static readonly float[,] _preTagAnimationTimes =
		{
			{ 0.300f,      0.266f },
			{ 0.367f,      0.266f }
		};

		/// <summary>
		/// The largest pre-tag time in the table, 0.367.
		/// </summary>
		public static readonly float MaxPreTagAnimationTime = _preTagAnimationTimes.Cast<float>().Max();
		#endregion

		/// <summary>
		/// Returns catch tag hash to prevent any humanmotion override
		/// </summary>
		private static readonly int _kCatchingTagHash = Game.Mecanim.StringToHash("Catching");

		/// <summary>
		/// True while the current or the next animator state on layer 0 has the "Catching" tag, so
		/// a transition that is still blending into a catch also counts.
		/// </summary>
		public bool PlayingCatchAnim { get { return Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == _kCatchingTagHash || Mecanim.GetNextAnimatorStateInfo(0).tagHash == _kCatchingTagHash; } }
	
		/// <summary>
		/// Finds the largest total-minus-pre over all standing-catch cells. With the tables above
		/// that is 1.000 - 0.270 = 0.73 at Low/Left.
		/// </summary>
		private static float ComputeMaxPostCatchAnimationTime()
		{
			float maxValue = float.NegativeInfinity;

			for (int i = 0; i < _preCatchAnimationTime.GetLength(0); ++i)
			{
				for (int j = 0; j < _preCatchAnimationTime.GetLength(1); ++j)
				{
					float value = _totalCatchAnimationTimes[i, j] - _preCatchAnimationTime[i, j];

					if (value > maxValue)
					{
						maxValue = value;
					}
				}
			}

			return maxValue;
		}

		/// <summary>
		/// For catch types other than Diving and Running this returns positive infinity, so
		/// SetupCatch then sets CatchRunEndTime to infinity.
		/// </summary>
		public static float GetCatchRunAnimationTime(eCatchType catchType)
		{
			if (catchType == eCatchType.Diving)
			{
				return _postDivingCatchAnimationRunTime;
			}
			else if (catchType == eCatchType.Running)
			{
				return _postRunningCatchAnimationRunTime;
			}
			else
			{
				return float.PositiveInfinity;
			}
		}

		public static float GetPreCatchAnimationTime(bool normalizedTime, eCatchType catchType, CatchHeight catchHeight, CatchSide catchSide, eHandedness fielderHandedness)
		{
			return GetCatchAnimationTime(true, normalizedTime, catchType, catchHeight, catchSide, fielderHandedness);
		}

		public static float GetPostCatchAnimationTime(bool normalizedTime, eCatchType catchType, CatchHeight catchHeight, CatchSide catchSide, eHandedness fielderHandedness)
		{
			return GetCatchAnimationTime(false, normalizedTime, catchType, catchHeight, catchSide, fielderHandedness);
		}

		/// <summary>
		/// Non-standing catch types use their fixed constants and ignore height and side. Standing
		/// catches read the tables and need a height and side in range. For example, a right-handed
		/// Medium/Right catch has pre 0.270 and total 0.833, so post is 0.563 and normalised pre is
		/// 0.270 / 0.833 ≈ 0.324. A left-handed fielder asking for the same catch is mirrored to
		/// Medium/Left and gets total 0.700.
		/// </summary>
		private static float GetCatchAnimationTime(bool preCatch, bool normalizedTime, eCatchType catchType, CatchHeight catchHeight, CatchSide catchSide, eHandedness fielderHandedness)
		{
			if (fielderHandedness == eHandedness.Left)
			{
				// Take care of mirroring the left/right side of the animation on the catcher of left-handed character
				if (catchSide == CatchSide.Right)
				{
					catchSide = CatchSide.Left;
				}
				else if (catchSide == CatchSide.Left)
				{
					catchSide = CatchSide.Right;
				}
			}

			float totalTime = 0.0f;
			float preTime = 0.0f;

			if (catchType == eCatchType.Diving)
			{
				preTime = _preDivingCatchAnimationTime;
				totalTime = _totalDivingCatchAnimationTime;
			}
			else if (catchType == eCatchType.Jumping)
			{
				preTime = _preJumpingCatchAnimationTime;
				totalTime = _totalJumpingCatchAnimationTime;
			}
			else if (catchType == eCatchType.Running)
			{
				preTime = _preRunningCatchAnimationTime;
				totalTime = _totalRunningCatchAnimationTime;
			}
			else
			{
				preTime = _preCatchAnimationTime[(int)catchHeight, (int)catchSide];
				totalTime = _totalCatchAnimationTimes[(int)catchHeight, (int)catchSide];
			}

			float time;

			if (preCatch)
			{
				time = preTime;
			}
			else
			{
				time = totalTime - preTime;
			}

			if (normalizedTime)
			{
				time /= totalTime;
			}

			return time;
		}

		/// <summary>
		/// Standing catches return the table maximum, 0.470. Every other type ignores height and
		/// side, so Medium, Middle and None are passed only to fill the parameters, and None causes
		/// no mirroring.
		/// </summary>
		public static float GetMaxPreCatchAnimationTime(eCatchType catchType)
		{
			if (catchType == eCatchType.Standing)
			{
				return _maxPreCatchAnimationTime;
			}
			else
			{
				return GetPreCatchAnimationTime(false, catchType, CatchHeight.Medium, CatchSide.Middle, eHandedness.None);
			}
		}

		public static float GetMaxPostCatchAnimationTime(eCatchType catchType)
		{
			if (catchType == eCatchType.Standing)
			{
				return _maxPostCatchAnimationTime;
			}
			else
			{
				return GetPostCatchAnimationTime(false, catchType, CatchHeight.Medium, CatchSide.Middle, eHandedness.None);
			}
		}
		/// <summary>
		/// The lookup is [height, type]. With normalisation, a height index of 1 and a type index
		/// of 0 give 0.367 / 2.233 ≈ 0.164.
		/// </summary>
		public static float GetPreTagAnimationTime(bool normalized, eTagType type, eTagHeight height)
		{
			float result = _preTagAnimationTimes[(int)height, (int)type];

			if(normalized)
			{
				float duration = _totalTagAnimationTimes[(int)height, (int)type];
				result /= duration;
			}

			return result;
		}

		//
		// Properties
		//

		public FielderConstants FielderConstants { get { return ManagerSingleton<BallGameModel>.Instance.FielderConstants; } }

		[DebugMenuInspect]
		public float PitcherMoveMaxDistance { get { return FielderConstants.PitcherMaxMoveDistance; } }

		[DebugMenuInspect]
		public float PitcherMovementSpeed { get { return FielderConstants.PitcherMovementSpeed; } }

		/// <summary>
		/// Assigning a value destroys the previous glove, then parents the new one, sets its
		/// equipment render queue, attaches it to GloveJoint and resets its scale. Assigning null,
		/// as Dispose does, only destroys the old glove.
		/// </summary>
		private GameObject Glove
		{
			get
			{
				return __glove;
			}

			set
			{
				if (Glove != null)
				{
					Destroy(Glove);
				}

				__glove = value;

				if (Glove != null)
				{
					Glove.transform.parent = this.transform;

					Glove.transform.CallOnChildren<Renderer>((r) => SetEquipmentRenderQueueOnMaterials(r));
					Utilities.AttachObjectToTarget(Glove.transform, GloveJoint);
					Glove.transform.localScale = Vector3.one;

					Quaternion rotation = Glove.transform.localRotation;
					Glove.transform.localRotation = rotation;
				}
			}
		}

		[SerializeField] private float _tagOutRotationSpeed = 600.0f;
		public float TagOutRotationSpeed { get { return _tagOutRotationSpeed; } }

		private Baseball Baseball
		{
			get
			{
				return ManagerSingleton<BallGameModel>.Instance.Baseball;
			}
		}

		/// <summary>
		/// A right-handed thrower catches on the left weapon joint and throws from the right one.
		/// Any other ThrowSide value, including None, uses the mirrored joints.
		/// </summary>
		public Transform CatchJoint
		{
			get
			{
				return PlayerData.ThrowSide == eHandedness.Right ? _leftWeaponJoint : _rightWeaponJoint;
			}
		}

		public Transform ThrowJoint
		{
			get
			{
                return PlayerData.ThrowSide == eHandedness.Right ? _rightWeaponJoint : _leftWeaponJoint;
			}
		}

		public Transform GloveJoint
		{
			get
			{
				return PlayerData.ThrowSide == eHandedness.Right ? _leftHandJoint : _rightHandJoint;
			}
		}

		/// <summary>
		/// The result is the base speed times the global factor times the AI difficulty factor; for
		/// example 6 × 1.0 × 0.9 = 5.4. Only a backup catch by a human-controlled fielder is scaled
		/// further. Because of short-circuiting, _fielderController is read only when isCatchBackup
		/// is true.
		/// </summary>
		public float GetFieldingSpeed(bool isCatchBackup)
		{

			float speed = _fieldingSpeed * FielderConstants.GlobalFieldingSpeedFactor * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiFieldingSpeedFactor);

			if(isCatchBackup && _fielderController.UserIsAI == false)
			{
				speed *= FielderConstants.UserCatchBackupFieldingSpeedFactor;
			}

			return speed;
		}

		/// <summary>
		/// Reads Throw, so call it after Throw.Set. A pickoff to ke_PitchOut uses the pitcher's
		/// average fast pitch speed, while a pickoff to any other target uses ThrowSpeed. A type of
		/// None returns 0.
		/// </summary>
		public float GetCurrentThrowSpeed()
		{
			switch(Throw.Type)
			{
			case eThrowType.FastOutAttempt:
				return FastThrowSpeed;
			case eThrowType.OutAttempt:
				return ThrowSpeed;
			case eThrowType.PickOff:
				return (Throw.LocationType == eThrowLocation.ke_PitchOut) ? PlayerData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast) : ThrowSpeed;
			default:
				return 0.0f;
			}
		}


        /// <summary>
        /// Includes the AI difficulty factor, which FastThrowSpeed below does not apply.
        /// </summary>
        public float ThrowSpeed
        {
            get
            {
                return _throwSpeed * FielderConstants.GlobalThrowSpeedFactor * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiThrowingSpeedFactor);
            }
        }

		private float FastThrowSpeed
		{
			get
			{
				return _fastThrowSpeed * FielderConstants.GlobalThrowSpeedFactor;
			}
		}

		public float MaxThrowDistance { get { return _maxThrowDistance; } }
		public float FieldingErrorProbability { get { return _fieldingErrorProbability; } }

		public Character.AnimType IdleAnimation
		{
			get { return _idleAnimation; }
			set { _idleAnimation = value; }
		}

		public FielderController FielderController { get { return _fielderController; } }
		public PitcherController PitcherController { get { return _pitcherController; } }

		public Vector3 MoveDirection { get; set; }
		public float MovingSpeed { get; set; }
		/// <summary>
		/// Speeds of 0.001 or less count as standing still, which is the same threshold
		/// ComputeCatchTime uses for fieldingSpeed.
		/// </summary>
		public bool IsMoving { get { return MovingSpeed > 0.001f; } }

		/// <summary>
		/// Is used to scale pitcher's rubber movement. Displacement is encoded as vector of rubber X coordinate (leftmost vs rightmost boundaries) and 
		/// instant velocity along rubber X axis
		/// </summary>
		private Vector2 PitcherDisplacement { get; set; }

		/// <summary>
		/// Pickoff intent event was sent before starting action. It's used to remember that specific fielder initiated pickoff
		/// </summary>
		public bool PickOff { get; set; }

		/// <summary>
		/// The pitcher is not ready while in the set or pitch states. A network observer is never
		/// ready here.
		/// </summary>
		public override bool IsReadyToEndPlay
		{
			get
			{
				// Check that fielder is not networked observer of other fielder
				if (IsNetworkObserver == true)
				{
					return false;
				}
				// If fielder is pitcher and the state he's in is "SetPosition" or "Pitch"
				else if (DefensivePosition == eDefensePosition.ke_Pitcher && 
					((_stateMachine.GetCurrentState().GetType() == typeof(FielderStatePitcherSet) || _stateMachine.GetCurrentState().GetType() == typeof(FielderStatePitch))))
				{
					return false;
				}
				// Otherwise ready unless a throw to a location is in progress
				else	
				{
					return !ThrowingToLocation;
				}
			}
		}
		/// <summary>
		/// Stores the time when after catch the player will be can play again after catching an error
		/// </summary>
		public float ErrorEndTime { get; private set; }

		[DebugMenuInspect]
		public CatchInfo Catch
		{
			get { return _catch; }
			set { _catch = value; }
		}

		[DebugMenuInspect]
		public ThrowInfo Throw
		{
			get { return _throw; }
		}

		public TagInfo Tag { get; private set; }

		public bool ReceiveNextThrow { get; private set; }
		public float ThrowMinCatchTime { get; private set; }
		public float ThrowStartTime { get; private set; }
		public float ThrowTime { get { return _throwTime; } private set { _throwTime = value; } }
		public float ThrowEndTime { get; private set; }

		/// <summary>
		/// True from ThrowAtLocation's Throw.Set until Throw.Reset, which Stop and Reset call.
		/// </summary>
		public bool ThrowingToLocation
		{
			get
			{
				return Throw.LocationType != eThrowLocation.ke_None;
			}
		}

		public float MaxMovingSpeed { get; protected set; }
		
		/// <summary>
		/// True if the fielder is capable of being on cover duty While in the FielderStateCover substate
		/// </summary>
		public bool AvailableForCover { get; set;}

		/// <summary>
		/// Specifies whether this fielder can be entered in cover state if he's touching a location specified in locationTypeToCover and declared available for cover
		/// </summary>
		public bool IsTouchingCoveredLocation
		{
			get
			{
				return LocationTypeToCover != eThrowLocation.ke_None && IsTouchingLocation(LocationTypeToCover);
			}
		}

		public eThrowLocation LocationTypeToCover
		{
			get { return _locationTypeToCover; }
			set { _locationTypeToCover = value; }
		}

		/// <summary>
		/// True if the fielder touched location specified in locationTypeToCover above once since entering FielderStateCover
		/// </summary>
		public bool WasTouchingCoveredBase { get; set; }

		/// <summary>
		/// True if the fielder is in FielderStateCover and enter the state in a cover enter radius around the location specified in locationTypeToCover above
		/// </summary>
		public bool WasInCoverExitRadius { get; set; }

		/// <summary>
		/// to "remember" if pitch was started for the play (to avoid blocking by outside play resolution calls)
		/// </summary>
		public bool PitchStarted { get; set; }

		/// <summary>
		/// The fielder that needs base coverage after getting dispatched a batter intent. Could be different from the one called in case of collision
		/// </summary>
		public eThrowLocation SuggestedLocation { get; set; }

        /// <summary>
        /// On a change, the setter moves the OnStarted subscription from the old action to the new
        /// one, so only the current action's start raises OnActionChanged. Assigning the same
        /// instance does nothing.
        /// </summary>
        public FielderAction CurrentAction
        {
            get
            {
                return __currentAction;
            }

            private set
            {
                if (CurrentAction != value)
                {
                    if (CurrentAction != null)
                        CurrentAction.OnStarted -= OnActionStarted;

                    __currentAction = value;

                    if (CurrentAction != null)
                        CurrentAction.OnStarted += OnActionStarted;

                    OnActionChanged(CurrentAction);
                }
            }
        }

        /// <summary>
        /// If there is no current action, or the current one is interruptable, the value is
        /// promoted at once to CurrentAction. Otherwise it waits here until Execute promotes it.
        /// Assigning null clears the queue, so callers that write NextAction can take effect in the
        /// same call.
        /// </summary>
        public FielderAction NextAction
        {
            get
            {
                return __nextAction;
            }

            private set
            {
                if (value != null && (CurrentAction == null || CurrentAction.Interruptable))
                {
                    CurrentAction = value;
                    // an action queued before this one would replace it at the next update
                    __nextAction = null;
                }
                else
                {
                    __nextAction = value;
                }
            }
        }

        /// <summary>
        /// Raises OnActionChanged again with the same action, so listeners also learn when a queued
        /// action actually begins.
        /// </summary>
        private void OnActionStarted()
        {
            OnActionChanged(CurrentAction);
        }

        public void SetHaloColor(Color color)
        {
            _haloBase.material.color = color;
        }

		/// <summary>
		/// Entry point for the halo RPC from other peers. EnableHalo forwards again only from
		/// instances that are not network observers.
		/// </summary>
		[RPC]
		void RPC_EnableHalo(bool enable, bool aiControlled)
		{
			EnableHalo(enable, aiControlled);
		}

        /// <summary>
        /// In an online game, an instance that is not an observer mirrors the halo state to the
        /// other peers before applying it locally. The colour is set first, so the halo never shows
        /// with the previous owner colour.
        /// </summary>
        public void EnableHalo(bool enable, bool aiControlled)
        {
			// If there is multiplayer logic
            if(MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
			{
				networkView.RPC("RPC_EnableHalo", RPCMode.Others, enable, aiControlled);
			}


			SetHaloColor( aiControlled ? FielderConstants.HaloColorAiControlled : FielderConstants.HaloColorUserControlled);
            _halo.SetActive(enable);
        }

		protected override void UpdateStats()
		{
			base.UpdateStats();

			// Fielding speed comes from the batting Speed stat, not from a fielding stat.
			_fieldingSpeed = PlayerData.BattingStats.Speed;
			_fieldingErrorProbability = PlayerData.FieldingStats.ErrorProbability;
		}

        /// <summary>
        /// The state machine starts here with whatever start state it already has. InitStateMachine
        /// later chooses the state for the position and restarts it. The transition hook added here
        /// is not removed in Dispose.
        /// </summary>
        protected override void Awake()
		{
			base.Awake();

			_stateMachine = GetComponent<FielderStateMachine>();
			_stateMachine.StartStateMachine();

			_stateMachine.AddOnTransition(OnTransition);
			_eventReceiver = GetComponent<Sellaria_EventReceiver>();

			ManagerSingleton<BallGameModel>.Instance.OnBallCaught += OnBallCaught;

			ManagerSingleton<SimulationManager>.Instance.OnPreRender += PreRender;

			_characterController = GetComponent<CharacterController>();
        }

        //
        // Methods
        //

        public void Init(IExecute executer, eDefensePosition position)
		{
			// Base initialisation runs first, because the rest of Init reads PlayerData-dependent
			// state and fills the position fields.
			base.Init(executer);

			DefensivePosition = position;

			if (DefensivePosition == eDefensePosition.ke_Pitcher)
			{
				ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += OnPitcherSubstitution;
				ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution += OnBatterSubstitution;
			}

            // Makes sure CurrentAction is never null before the first Execute, which reads
            // CurrentAction.Interruptable.
            CurrentAction = new Idle(this);

			var stats = ManagerSingleton<BallGameModel>.Instance.PositionStatsList.GetPositionStats(position);

			_throwSpeed = stats.MaxThrowSpeed;
			_fastThrowSpeed = stats.MaxFastThrowSpeed;
			_maxThrowDistance = stats.MaxThrowDistance;

			// Every fielder gets a FielderController bound to the defensive user's device. The
			// pitcher also gets a PitcherController.
			User user = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense();
			_fielderController = ControllerFactory.CreateFielderController(this, user.Device);

			if (DefensivePosition == eDefensePosition.ke_Pitcher)
			{
				_pitcherController = ControllerFactory.CreatePitcherController(this, user.Device);
			}

			// In Unity, reading renderer.material creates a per-renderer copy. Registering it by
			// instance id lets the base class destroy it, and registering the same material twice
			// simply overwrites the entry.
			Material material = _haloBase.material;
			_materialsToDestroy[material.GetInstanceID()] = material;
		}

        /// <summary>
        /// Teardown runs in reverse of setup: it stops the state machine, drops the subscriptions,
        /// disposes the controllers, and destroys the glove, helmet and chest plate through their
        /// setters before base disposal.
        /// </summary>
        public override void Dispose()
		{
			_stateMachine.StopStateMachine();

			ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= OnBallCaught;

			ManagerSingleton<SimulationManager>.Instance.OnPreRender -= PreRender;

			if (DefensivePosition == eDefensePosition.ke_Pitcher)
			{
				ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= OnPitcherSubstitution;
				ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution -= OnBatterSubstitution;
			}

			if (_pitcherController != null)
			{
				_pitcherController.Dispose();
            	_pitcherController = null;
            }

            _fielderController.Dispose();
            _fielderController = null;

			Glove = null;
			Helmet = null;
			ChestPlate = null;

			base.Dispose();
		}

        /// <summary>
        /// Running speed is zeroed, then each position plays its rest pose. The pitcher's stamina
        /// blend is set before PitcherSet plays, so the pose reflects current fatigue.
        /// </summary>
        protected override void OnAnimationReset()
		{
			base.OnAnimationReset();

			SetRunningAnimationSpeed(0.0f);

			switch (DefensivePosition)
			{
			case eDefensePosition.ke_Pitcher:
				SetStaminaAnimBlend();
				PlayAnim(Character.AnimType.PitcherSet);
				break;
			case eDefensePosition.ke_Catcher:
				PlayAnim(Character.AnimType.CatcherIdle);
				break;
            default:
				PlayAnim(Character.AnimType.Idle);
				break;
			}
        }

        /// <summary>
        /// Stop runs before ResetTag, and Stop sets CurrentAction to Idle. As a result, neither
        /// ResetCatch nor ResetTag reports the fielder as available to the dispatcher during a
        /// reset. OnAnimationReset comes after the state machine reset.
        /// </summary>
        public override void Reset()
        {
			base.Reset();

			// The animator receives 1 for right-handed throwers and 0 otherwise.
			Mecanim.SetFloat(_throwHandednessHash, RightHanded ? 1 : 0);

            Stop();
			LocationTypeToCover = eThrowLocation.ke_None;
			_idleAnimation = Character.AnimType.Idle;

			Mecanim.applyRootMotion = false;

			_stateMachine.Reset();

			OnAnimationReset();

            ResetTag();
			Throw.Reset();
			_catch = new CatchInfo();

			_fielderController.Reset();

			if (_pitcherController != null)
			{
				_pitcherController.Reset();
			}

			HideErrorIcon();

			// Hides the halo. In an online game on a non-observer this also sends the RPC.
			EnableHalo(false, true);

			ErrorEndTime = 0f;
        }

        /// <summary>
        /// Reset clears actions and records first. InitStateMachine then restarts the machine in
        /// the start state for the position, and visibility is recomputed from which side cameras
        /// are active.
        /// </summary>
        protected override void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            base.OnPlayReset(newHalfInning, newBatter);

            Reset();
			InitStateMachine();

			UpdateVisibility(ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_FirstBase), ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_ThirdBase));
		}

		/// <summary>
		/// The catcher starts in FielderStateCatchPitch, the pitcher in FielderStatePitcherSet and
		/// everyone else in FielderStateIdle.
		/// </summary>
		private void InitStateMachine()
		{
			if (DefensivePosition == eDefensePosition.ke_Catcher)
			{
				_stateMachine.SetStartState<FielderStateCatchPitch>();
			}
			else if (DefensivePosition == eDefensePosition.ke_Pitcher)
			{
				_stateMachine.SetStartState<FielderStatePitcherSet>();
			}
			else
			{
				_stateMachine.SetStartState<FielderStateIdle>();
			}
			_stateMachine.RestartStateMachine();
		}

		/// <summary>
		/// Subscribed only for the pitcher in Init. Forced substitutions are ignored here. A
		/// voluntary one loads the new pitcher's data, selects the set state and resets, and the
		/// name texture is applied on the next Execute through _setPlayerTextureAfterSubstitution.
		/// </summary>
		private void OnPitcherSubstitution(bool forcedSubstitution)
		{
			if (!forcedSubstitution)
			{
				BallGameModel model = ManagerSingleton<BallGameModel>.Instance;

				SetPlayerData(model.GetCurrentPitcherEntry(), model.DefenseUniform, model.GetDefenseSide());

				_stateMachine.SetStartState<FielderStatePitcherSet>();

				Reset();

				_setPlayerTextureAfterSubstitution = true;
			}
		}

		private void OnBatterSubstitution()
		{
			Reset();
		}

		/// <summary>
		/// The glove is chosen by handedness. If this fielder holds the ball, it is reattached with
		/// AttachToOwner(false). The catcher's hat gets a fixed local pose, and the catcher also
		/// receives a helmet textured from the uniform and a chest plate.
		/// </summary>
		protected override void SetAttachedItems()
		{
			if (RightHanded)
			{
				Glove = (GameObject)Instantiate(_gloveLeftPrefab);
			}
			else
			{
				Glove = (GameObject)Instantiate(_gloveRightPrefab);
			}

			if (HasBall)
			{
				Baseball.AttachToOwner(false);
			}

			if (DefensivePosition == eDefensePosition.ke_Catcher)
			{
				Hat.transform.localRotation = Quaternion.Euler(0, 180, 320);
				Hat.transform.localPosition = new Vector3(0.05901569f, 0.04582890f, 0.0f);
				Helmet = (GameObject)Instantiate(ManagerSingleton<PlayerFactory>.Instance.GetCatcherHelmetModel());
				Helmet.transform.CallOnChildren<Renderer>((r) => SetMainTexture(r, kHatMaterialName, UniformInfo.FullBodyTexture));

				ChestPlate = (GameObject)Instantiate(ManagerSingleton<PlayerFactory>.Instance.GetChestPlateModel());
			}
		}

		private ThrowLocation GetLocationToCover()
		{
			return ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(LocationTypeToCover);
		}

        /// <summary>
        /// Another fielder already covering this location is told to leave first, which may hand it
        /// back to the dispatcher. The focused fielder takes the duty but does not start running to
        /// it.
        /// </summary>
        public void CoverLocation(eThrowLocation locationType)
		{
			Fielder coveringFielder = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.GetCoveringFielder(locationType);

			if (coveringFielder != null && coveringFielder != this)
			{
				coveringFielder.LeaveLocation();
			}

			LocationTypeToCover = locationType;

            if (!IsFocused)
            {
			    GoToCoveredLocation();
            }
		}

		/// <summary>
		/// The old location is read before it is cleared, so the dispatcher is told which location
		/// was freed. The fielder is reported only while idle or running to a position, not while
		/// busy catching, throwing or tagging.
		/// </summary>
		public void LeaveLocation()
		{
			eThrowLocation locationToCover = LocationTypeToCover;
			LocationTypeToCover = eThrowLocation.ke_None;

            if (CurrentAction is Idle || CurrentAction is RunningToPosition)
            {
                ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderAvailable(this, locationToCover);
            }
		}

		/// <summary>
		/// Resets the top speed to the full fielding speed before running, because SetupCatch may
		/// have lowered it.
		/// </summary>
		private void GoToDefaultPosition()
		{
			MaxMovingSpeed = GetFieldingSpeed(false);
            NextAction = new RunningToPosition(this, ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.GetFielderDefaultPosition(DefensivePosition));
		}

		/// <summary>
		/// The coverage start time is the current action's interruptable time, plus straight-line
		/// run time at MaxMovingSpeed, plus a standing Medium/Middle pre-catch time. For example,
		/// 3.0 + 20 m / 5 m/s + 0.270 = 7.27. NextAction may already have replaced CurrentAction,
		/// so the interruptable time can come from the new RunningToPosition. ThrowAtLocation reads
		/// CoverageStartTime when a throw waits for its receiver.
		/// </summary>
		public void GoToCoveredLocation()
		{
            MaxMovingSpeed = GetFieldingSpeed(false);
			ThrowLocation locationToCover = GetLocationToCover();
            Vector2 position2d = locationToCover.FieldingPosition.ToVector2XZ();
            NextAction = new RunningToPosition(this, position2d);

            float distanceToPositionAsd2 = (position2d - GetXZPosition()).magnitude;
            float runTimeToPosition = distanceToPositionAsd2 / MaxMovingSpeed;
            locationToCover.CoverageStartTime = CurrentAction.InterruptableTime + runTimeToPosition + GetPreCatchAnimationTime(false, eCatchType.Standing, CatchHeight.Medium, CatchSide.Middle, PlayerData.ThrowSide);
        }

		/// <summary>
		/// Compares squared distances against the squared TouchBaseRadius, which avoids a square
		/// root.
		/// </summary>
		public bool IsTouchingLocation(eThrowLocation locationType)
		{
			ThrowLocation location = ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(locationType);

			return (location.GetXZPosition() - GetXZPosition()).sqrMagnitude <= FielderConstants.TouchBaseRadius * FielderConstants.TouchBaseRadius;
		}

		/// <summary>
		/// The enter and exit checks differ only in their radius constants, CoverEnterRadius and
		/// CoverExitRadius.
		/// </summary>
		public bool IsInCoverEnterRadius(eBaseType baseType)
		{
			return IsInCircle(ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(baseType.GetThrowLocation()).GetXZPosition(), FielderConstants.CoverEnterRadius);
		}

		public bool IsInCoverExitRadius(eBaseType baseType)
		{
			return IsInCircle(ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(baseType.GetThrowLocation()).GetXZPosition(), FielderConstants.CoverExitRadius);
		}

		private bool IsInCircle(Vector2 center, float radius)
		{
			return (center - GetXZPosition()).sqrMagnitude <= radius * radius;
        }

		public static ePitchingMotionType GetMotionType()
        {
			return FielderDispatcher.AnyBaseOccupied() ? ePitchingMotionType.Stretch : ePitchingMotionType.WindUp;
        }

        /// <summary>
        /// Does nothing when there is no baseball or no pitch data, for example before the first
        /// pitch of a play.
        /// </summary>
        public void DecreaseStamina()
        {
			if(Baseball != null && Baseball.PitchData != null)
			{
				GamePlayerData.LowerStamina(Baseball.PitchData.Type);
			}
        }

        /// <summary>
        /// Registered in Awake and called on every state-machine transition. Only transition id 256
        /// triggers the pickoff intent dispatch.
        /// </summary>
        private void OnTransition(int transitionId, State previousState, State nextState)
        {
            if (transitionId == 256)
            {
                ManagerSingleton<BallGameModel>.Instance.DispatchPickOffIntent();
            }
        }

		/// <summary>
		/// Network observers run only the base update. Otherwise the order is: promote a queued
		/// action, update the controllers, run the state machine, tick the error-icon timer, update
		/// the catcher's head piece, and apply any deferred substitution texture.
		/// </summary>
		public override void Execute(float deltaTime)
		{
			base.Execute(deltaTime);

			if (IsNetworkObserver)
			{
				return;
			}

             if (NextAction != null && CurrentAction.Interruptable)
             {
                 CurrentAction = NextAction;
                 // Writing null through the setter clears the queue, because the null branch
                 // stores the value directly.
                 NextAction = null;
             }

            _fielderController.Update(deltaTime);

			if (_pitcherController != null)
			{
				_pitcherController.Execute(deltaTime);
			}

			_stateMachine.Execute(deltaTime);

			if (_hideErrorIcon != null)
			{
				_hideErrorIcon.Execute(deltaTime);
			}

			UpdateHeadPiece(ManagerSingleton<CameraManager>.Instance.CurrentMode);

			if (_setPlayerTextureAfterSubstitution)
			{
				_setPlayerTextureAfterSubstitution = false;

				SetPlayerNameTexture(ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcherEntry(), 
					ManagerSingleton<BallGameModel>.Instance.DefenseUniform, 
					ManagerSingleton<BallGameModel>.Instance.GetDefenseSide());
			}
		}

		/// <summary>
		/// Hooked to the simulation's pre-render event in Awake, so the chest plate follows the
		/// final pose of the frame.
		/// </summary>
		public void PreRender(float deltaTime)
		{
			UpdateChestPiece();
		}

		/// <summary>
		/// Animation-event handlers. Both do nothing when this fielder does not own the ball. The
		/// throw event reattaches with true and the catch event with false.
		/// </summary>
		private void OnThrowSwitchHands(AnimationEvent animationEvent)
		{
			if (!HasBall)
			{
				return;
			}

			Baseball.AttachToOwner(true);
		}

		private void OnCatchSwitchHands(AnimationEvent animationEvent)
		{
			if (!HasBall)
			{
				return;
			}

			Baseball.AttachToOwner(false);
		}

		/// <summary>
		/// Every failed catch sets ErrorEndTime to now plus PostErrorTime. The error icon appears
		/// only when isError is true.
		/// </summary>
		public void OnCatchFailed(bool isError)
		{
			ErrorEndTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + FielderConstants.PostErrorTime;
            if(isError)
            {
                ShowErrorIcon(FielderConstants.ErrorIconDisplayTime);
            }
		}

		/// <summary>
		/// The dispatcher is told this fielder is free only when a tag was in progress and no other
		/// action is queued to follow it.
		/// </summary>
		public void ResetTag()
		{
			Tag = new TagInfo();

			if (CurrentAction is TagIncomingRunner && NextAction == null)
			{
				ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderAvailable(this, eThrowLocation.ke_None);
			}
		}

        //
        // Decision maker methods
        //

		public static CatchSide GetCatchSide(Vector3 velocity, Vector3 playerPosition, Vector3 ballPosition)
        {
			// The sign of the 2D cross product of the fielder-to-ball direction and the ball's
			// horizontal velocity chooses the side. For example, a cross of -0.5 gives Right, 0.5
			// gives Left, and 0.0005 falls inside the ±1e-3 band and gives Middle.
			CatchSide side;

			Vector2 direction = ballPosition.ToVector2XZ() - playerPosition.ToVector2XZ();

			float angle = Vector2Ext.Cross(direction, velocity.ToVector2XZ());

			if (Mathf.Abs(angle) > 1.0e-3f)
			{
				side = angle < 0f ? CatchSide.Right : CatchSide.Left;

			}
			else
			{
				side = CatchSide.Middle;
			}

			return side;
        }

        /// <summary>
        /// Returns the first band, from Low upward, whose maximum height plus 2 mm contains the
        /// height. A height above every band's limit returns None.
        /// </summary>
        public CatchHeight GetCatchHeight(float height)
        {
            for( CatchHeight catchHeight = CatchHeight.Low; catchHeight < CatchHeight.Count; ++catchHeight )
            {
                if (height <= FielderConstants.GetMaxCatchHeight(catchHeight) + 2.0e-3f)
                {
                    return catchHeight;
                }
            }
            return CatchHeight.None;
        }

		/// <summary>
		/// Ignores the catch type and uses only the player's error probability, so 0.05 gives 0.95.
		/// </summary>
		public float GetCatchProbability(eCatchType catchType)
        {
			return 1f - FieldingErrorProbability;
        }

        /// <summary>
        /// Extrapolates the ball linearly from the catch zone's start back to time + timeOffset,
        /// then returns its offset from the fielder. For example, a start of (10,0), velocity
        /// (2,0), StartTime 3, time 1 and offset 0.5 give 10 - 2 × 1.5 = 7 in x.
        /// </summary>
        private Vector2 GetPlayerToBall(BaseballTrajectory trajectory, CatchZone catchZone, float time, float timeOffset)
        {
            Vector2 catchPosition = catchZone.StartPosition - catchZone.HorizontalVelocity * (catchZone.StartTime - time - timeOffset);
            return catchPosition - GetXZPosition();
        }

        public float ComputeCatchTime(BaseballTrajectory trajectory, eCatchType catchType, int subdivisionIndex, bool useCurrentSpeed, float fieldingSpeed)
        {
			return ComputeCatchTime(trajectory, catchType, subdivisionIndex, useCurrentSpeed, fieldingSpeed, 0f, 0f);
        }

		/// <summary>
		/// Computes the earliest time the fielder can catch the ball.
		/// </summary>
		public float ComputeCatchTime(BaseballTrajectory trajectory, eCatchType catchType, int subdivisionIndex, bool useCurrentSpeed, float fieldingSpeed, float reactionDelay, float minimumCatchTime)
		{
			float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
 
			if (catchType == eCatchType.Diving)
			{
				// Catchers and pitchers can't dive to catch the ball
				if (DefensivePosition == eDefensePosition.ke_Pitcher || DefensivePosition == eDefensePosition.ke_Catcher)
				{
					return float.PositiveInfinity;
				}
			}

			// Moving and non-moving fielders take different branches inside the zone loop.
			bool isMoving = fieldingSpeed > 0.001f;

			float subdivisionRadius = CatchTypeExt.GetSubdivisionRadius(catchType, subdivisionIndex);
			
			float totalReactionDelay = reactionDelay;
			
			// A moving fielder needs to close only to the edge of the catch radius, so the reach
			// time radius / speed is subtracted. For example, 0.3 - 1 / 5 = 0.1.
			if (isMoving)
			{
				totalReactionDelay -= subdivisionRadius / fieldingSpeed;
			}

			// Non-moving catch types must also fit the longest pre-catch animation before contact.
			// For a standing catch the example above becomes 0.1 + 0.47 = 0.57.
			if (!CatchTypeExt.IsMoving(catchType))
			{
				totalReactionDelay += GetMaxPreCatchAnimationTime(catchType);
			}

			float minimalTime = float.PositiveInfinity;

			List<CatchZone> catchZones = trajectory.GetCatchZones(CatchTypeExt.GetCatchZoneType(catchType));

			// Zones are tried in order. Each one overwrites minimalTime, and the loop stops at the
			// first result that falls before that zone's end.
			for (int i = 0; i < catchZones.Count; i++)
			{
				CatchZone catchZone = catchZones[i];
				bool lastCatchZone = (i == catchZones.Count - 1);

				// Zones that finish before the earliest allowed catch are skipped without changing
				// minimalTime.
				if (catchZone.EndTime < minimumCatchTime)
				{
					continue;
				}

				// A fielder who is not moving, or a non-moving catch type evaluated at current
				// speed, is modelled as waiting in place.
				if (!isMoving || (useCurrentSpeed && !CatchTypeExt.IsMoving(catchType)))
				{
					minimalTime = InterceptCatchZoneWithFielderIdle(trajectory, currentTime, minimumCatchTime, catchZone, catchType, subdivisionIndex);
				}
				else if (catchZone.Trajectory.HorizontalVelocity.sqrMagnitude == 0f)
				{
					minimalTime = InterceptCatchZoneWithBallIdle(trajectory, currentTime, minimumCatchTime, fieldingSpeed, catchZone, totalReactionDelay);
				}
				else if (!catchZone.Trajectory.IsDecelerating)
				{
					minimalTime = InterceptCatchZoneWithBallAtConstantSpeed(trajectory, currentTime, minimumCatchTime, totalReactionDelay, catchZone, fieldingSpeed);
				}
				else if (currentTime <= catchZone.EndTime || lastCatchZone)
				{
					// A decelerating zone is searched only if it has not ended yet or if it is the
					// last zone.
					minimalTime = InterceptCatchZoneWithBallDecelerating(catchZone, minimumCatchTime, catchZone.EndTime, totalReactionDelay, kMinimumToRunDistanceWhenCatchingBall, fieldingSpeed);
				}

				if (minimalTime <= catchZone.EndTime)
				{
					break;
				}
			}

			// A moving catch at current speed is rejected when the catch point lies more than
			// MovingCatchMaxAngle away from the fielder's current heading.
			if (minimalTime != float.PositiveInfinity && CatchTypeExt.IsMoving(catchType) && useCurrentSpeed)
			{
				Vector2 catchPosition = trajectory.GetPosition(minimalTime).ToVector2XZ();

				Vector2 moveToPosition = catchPosition - GetXZPosition();

				float angleBetweenMovingDirectionAndCatchDirection = Vector2.Angle(moveToPosition, MoveDirection.ToVector2XZ());

				if (angleBetweenMovingDirectionAndCatchDirection > FielderConstants.MovingCatchMaxAngle)
				{
					minimalTime = float.PositiveInfinity; // Dynamic catch are impossible when the direction angle is too high
				}
			}

			return minimalTime;
        }

		/// <summary>
		/// Computes time at which a standing fielder can catch the ball in the catch radius.
		/// </summary>
		/// <returns>Earliest time at which fielder can catch ball.</returns>
		private float InterceptCatchZoneWithFielderIdle(BaseballTrajectory trajectory, float currentTime, float minimumCatchTime, CatchZone catchZone, eCatchType catchType, int subdivisionIndex)
        {
			// Running and Diving catches cannot be made standing still, so they return infinity.
			// The sample time is the latest of zone start, minimum catch time and now. If the ball
			// is already inside the radius, that time is used. Otherwise Solve finds when the ball
			// enters the circle and a second Solve finds when it leaves. The catch is accepted
			// only while now is not past that exit, or the zone end if that comes first.
			float minimalTime = float.PositiveInfinity;

			if (catchType != eCatchType.Running && catchType != eCatchType.Diving)
			{
				Vector2 fielderPosition = GetXZPosition();

				float subdivisionRadius = CatchTypeExt.GetSubdivisionRadius(catchType, subdivisionIndex);
			
				float time = Mathf.Max(catchZone.StartTime, minimumCatchTime, currentTime);
				Vector2 ballPosition = trajectory.GetPosition(time).ToVector2XZ();

				if (time <= catchZone.EndTime)
				{
					if ((ballPosition - fielderPosition).sqrMagnitude <= subdivisionRadius * subdivisionRadius)
					{
						minimalTime = time;
					}
					else
					{
						float resultingTime;
						bool ballReach = trajectory.Solve(fielderPosition, subdivisionRadius, time, out resultingTime);

						if (ballReach && resultingTime <= catchZone.EndTime)
						{
							float latestResultingTime;
							bool latestBallReach = trajectory.Solve(fielderPosition, subdivisionRadius, resultingTime, out latestResultingTime);

							float resultingTimeLimit = catchZone.EndTime;

							if (latestBallReach && latestResultingTime < resultingTimeLimit)
							{
								resultingTimeLimit = latestResultingTime;
							}

							if (currentTime <= resultingTimeLimit)
							{
								minimalTime = Mathf.Max(currentTime, resultingTime);
							}
						}
					}
				}
			}

            return minimalTime;
        }

		/// <summary>
		/// Computes time at which fielder can catch ball in the catch radius.
		/// Applies when the ball is not moving horizontally.
		/// </summary>
		/// <returns>Earliest time at which fielder can catch the ball.</returns>
		private float InterceptCatchZoneWithBallIdle(BaseballTrajectory trajectory, float currentTime, float minimumCatchTime, float runningSpeed, CatchZone catchZone, float timeOffset)
        {
			// The time offset is turned into extra distance and back, so the result is now +
			// distance / speed + offset, with zone start and minimum catch time as lower bounds.
			// For example, 10 m at 5 m/s with a 0.5 s offset gives now + 2.5. The zone end is not
			// checked here, so ComputeCatchTime's comparison with EndTime decides.
			float distanceToCatch = (trajectory.GetPosition(catchZone.StartTime).ToVector2XZ() - GetXZPosition()).magnitude;
            float runTimeToDestination = distanceToCatch + timeOffset * runningSpeed;

			return Mathf.Max(minimumCatchTime, catchZone.StartTime, currentTime + (runTimeToDestination / runningSpeed));
        }

		/// <summary>
		/// Computes time at which fielder can catch ball in the catch radius.
		/// Applies when fielding ball is moving with constant speed.
		/// Returns positive infinity if the ball can't be reached inside the catch zone.
		/// </summary>
		/// <returns>Earliest time at which fielder can catch ball.</returns>
		private float InterceptCatchZoneWithBallAtConstantSpeed(BaseballTrajectory trajectory, float currentTime, float minimumCatchTime, float timeOffset, CatchZone catchZone, float runningSpeed)
		{
			// Solves |p + v t|² = (s t)² for t, where p is the ball's offset at now + offset, v is
			// the zone velocity and s is the running speed. Expanded, this is (|v|² - s²)t² +
			// 2(v·p)t + |p|² = 0.
			Vector2 playerToBall = GetPlayerToBall(trajectory, catchZone, currentTime, timeOffset);
            QuadraticEquation quadratic = new QuadraticEquation( catchZone.HorizontalVelocity.sqrMagnitude - (runningSpeed * runningSpeed),
                                                                 2.0f * Vector2.Dot(catchZone.HorizontalVelocity, playerToBall),
                                                                 playerToBall.sqrMagnitude );
			float solution1;
			float solution2;
			uint resultCode = quadratic.Solve(0f, out solution1, out solution2);

			// At least one root is non-negative.
			bool caughtForSure = (resultCode == 1u && solution1 >= 0f) ||
								 (resultCode == 2u && solution2 >= 0f);

		    // At least one root is non-negative, so the fielder can meet the ball at some future
		    // time.
		    if (caughtForSure)
			{
				if (solution1 < 0f)
				{
					// Keep the non negative solution
					solution1 = solution2;
					resultCode = 1u;
				}
				
				// First possible time the fielder has to reach the ball if he starts his motion directly toward the
				// ball, at full speed, when the ball reaches the starting point of the catching zone.
				float minimalTime1 = solution1 + currentTime + timeOffset;
				float minimalTime2;
				if (resultCode == 2u)
				{
					// Second possible time the fielder has to reach the ball by moving toward it in a straight line,
					// when the ball entering the catching zone.
					minimalTime2 = solution2 + currentTime + timeOffset;
				}
				else
				{
					minimalTime2 = float.PositiveInfinity;
				}

				// If the zone start falls between the two roots, the fielder can already be at the
				// ball when the zone opens, so the zone start is used. Otherwise the first root is
				// used if it lies inside the zone. Any other case falls through to infinity.
				if (catchZone.StartTime >= minimalTime1 && catchZone.StartTime <= minimalTime2)
				{
					return Mathf.Max(catchZone.StartTime, minimumCatchTime);
				}
				else if (catchZone.StartTime <= minimalTime1 && catchZone.EndTime >= minimalTime1)
				{
					return Mathf.Max(minimalTime1, minimumCatchTime);
				}
			}

			return float.PositiveInfinity;
		}

		/// <summary>
		/// Computes the time at which the fielder can catch ball inside catch radius.
		/// Applies when ball is decelerating.
		/// Refines the time step on each pass.
		/// </summary>
		/// <returns>Earliest time at which the fielder can catch the ball, or positive infinity if the ball moves too fast.</returns>
		private float InterceptCatchZoneWithBallDecelerating(CatchZone catchZone, float startTime, float endTime, float timeOffset, float timeStep, float runningSpeed)
		{
			if (timeStep <= 1.0e-3f)
			{
				return startTime;
			}
			bool ballTooFast = true;

			float currentTime = Mathf.Max(catchZone.StartTime, startTime);

			Vector3 fielderPosition = GetPosition();

			while(currentTime <= endTime)
			{
				// The zone's own trajectory is sampled relative to the zone start.
				Vector3 ballPosition = catchZone.Trajectory.GetPosition(currentTime - catchZone.StartTime);
				float timeAtDestination = TimeAtDestination(fielderPosition, runningSpeed, ballPosition) + timeOffset;

				if (timeAtDestination <= currentTime)
				{
					currentTime -= timeStep;
					return InterceptCatchZoneWithBallDecelerating(catchZone, currentTime, currentTime + timeStep, timeOffset, timeStep / 5, runningSpeed);
				}

				currentTime += timeStep;
			}

			// Reaching this point means no sample up to endTime was reachable, and the method
			// returns infinity.
			if (ballTooFast)
			{
				currentTime = float.PositiveInfinity;
			}

			return currentTime;
		}

		/// <summary>
		/// Returns an absolute play time: now plus the straight-line distance divided by speed.
		/// </summary>
		private float TimeAtDestination(Vector3 origin, float speed, Vector3 destination)
		{
			return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + (origin - destination).magnitude / speed;
		}

		/// <summary>
		/// Raw tag a runner in the next action
		/// </summary>
		/// <param name="tagInfo">Information about the incoming runner to tag</param>
		public void TagRunner(TagInfo tagInfo)
		{
			Tag = tagInfo;
            NextAction = new TagIncomingRunner(this, tagInfo);
		}

		/// <summary>
		/// The pitch is dispatched and the pitch event sent before the action is queued. The Pitch
		/// action's time is now plus the pre-pitch animation time for the current motion type plus
		/// the post-pitch reaction delay, and the action also receives the rubber position ratio.
		/// </summary>
		public void Pitch(PitchData pitch)
		{
			ManagerSingleton<BallGameModel>.Instance.DispatchPitch(pitch);
			ManagerSingleton<BallGameModel>.Instance.NotifyPitchMotionStarted();

			SendEvent(FielderEventList.eEvents.Pitch);

			float prePitchTime = FielderStatePitch.kPrePitchAnimationTimes[(int)GetMotionType()];

            NextAction = new Pitch(this,
					               ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + prePitchTime + FielderConstants.PitcherPostPitchReactionDelay,
					               GetPitchingRubberPositionRatio());
		}

        /// <summary>
        /// If the current action cannot be interrupted yet, the throw motion starts when it can.
        /// Release happens at the later of motion start + pre-animation and the receiver's ready
        /// time − flight time. For example, motion start 5.4, medium pre 0.276, 30 m at 25 m/s (1.2
        /// s) and coverage at 7.0 give max(5.8, 5.676) = 5.8. ThrowStartTime is then 5.524 and
        /// ThrowEndTime is 5.8 + 0.991 = 6.791.
        /// </summary>
        public void ThrowAtLocation(eThrowLocation locationType, eThrowType type, bool waitForReceiver)
        {
			float motionStartTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			if( !CurrentAction.Interruptable )
			{
				motionStartTime = CurrentAction.InterruptableTime;
			}

			// A pickoff aimed at home plate is recorded as a pitch-out, which affects the speed
			// choice and which coverage time is read.
			if((type == eThrowType.PickOff) && (locationType == eThrowLocation.ke_HomePlate))
			{
				locationType = eThrowLocation.ke_PitchOut;
			}

            Throw.Set(type, locationType);

            // Without waiting, the minimum catch time is now, so the release is limited only by
            // the animation.
            if (waitForReceiver)
            {
				if(locationType == eThrowLocation.ke_Cutoff )
				{
					ThrowMinCatchTime = ManagerSingleton<BallGameModel>.Instance.CutoffLocation.CoverageStartTime;
				}
				else if(locationType == eThrowLocation.ke_PitchOut)
				{
					ThrowMinCatchTime = ManagerSingleton<BallGameModel>.Instance.PitchOutLocation.CoverageStartTime;
				}
				else
				{
					// Other locations index Bases by their enum value.
					ThrowMinCatchTime = ManagerSingleton<BallGameModel>.Instance.Bases[(int)locationType].CoverageStartTime;
				}
            }
            else
            {
				ThrowMinCatchTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            }


            eThrowDistance throwDistance;
			float distance = GetThrowDistance(GetXZPosition(), locationType, out throwDistance);
			float preAnimTimes;
			float postAnimTimes;
            if( type == eThrowType.PickOff) {
				// Locations beyond home plate are clamped to the home plate entry of the pickoff
				// tables.
				int location = (int)(locationType < eThrowLocation.ke_HomePlate ? locationType : eThrowLocation.ke_HomePlate);
				preAnimTimes = RightHanded ? PrePickoffAnimationTimeRT[location] : PrePickoffAnimationTimeLT[location];
				postAnimTimes = RightHanded ? PostPickoffAnimationTimeRT[location] : PostPickoffAnimationTimeLT[location];
			}
			else {
				preAnimTimes = PreThrowAnimationTime[(int)throwDistance];
				postAnimTimes = PostThrowanimationTime[(int)throwDistance];
			}

			float throwSpeed = GetCurrentThrowSpeed();

			// What is the minimum time we can leave from here to arrive at the throw location at the desired time ?
			float travelTime = distance / throwSpeed;
			float minimumThrow = motionStartTime + preAnimTimes;

			float forceThrow = ThrowMinCatchTime - travelTime;
			ThrowTime = Mathf.Max(forceThrow, minimumThrow);

			ThrowStartTime = ThrowTime - preAnimTimes;
			ThrowEndTime = ThrowTime + postAnimTimes;

            NextAction = new ThrowBall(this, locationType, type);
        }

		/// <summary>
		/// Boolean animator parameters here are written as the floats 0 and 1.
		/// </summary>
		public void SetPitchMotion(bool pitchSideArmed)
		{
			Mecanim.SetFloat(_pitchSideArm, pitchSideArmed ? 1 : 0);
		}

		public void SetPitchFromStretch(bool pitchFromStretch)
		{
			Mecanim.SetFloat(_pitchFromStretchHash, pitchFromStretch ? 1 : 0);
		}

		public void SetStaminaAnimBlend()
		{
			ePitchingStaminaState staminaStatus = GetPitcherStaminaState();
			Mecanim.SetFloat(_pitchStamina, (int)staminaStatus);
		}

        /// <summary>
        /// Targets at or beyond home plate leave the previous blend value unchanged.
        /// </summary>
        public void SetPickOffBlendValue(eThrowLocation location)
        {
			if (location < eThrowLocation.ke_HomePlate)
            {
                Mecanim.SetFloat(_pickoffTargetHash, (int)location);
            }
        }

		public void SetCatchSide(float side)
		{
			Mecanim.SetFloat(_catchSideHash, side);
		}

        public void SetCatch(CatchHeight height, CatchSide side)
        {
			Mecanim.SetFloat(_catchHeightHash, (int)height);
            Mecanim.SetFloat(_catchSideHash, (int)side);
        }

		public void PlayRunningTag()
		{
			// Before the running catch plays, the catch height blend is set to 1, the value of
			// CatchHeight.Medium.
			Mecanim.SetFloat(_catchHeightHash, 1.0f);
			PlayAnim(Character.AnimType.RunningCatch, false, _catchTimeErrorThreshold);
		}

        public void SetThrowAnim(eThrowDistance type)
		{
			Mecanim.SetFloat(_throwDistanceHash, (int)type);
        }

		public void SetTagAnimHeight(eTagHeight height)
		{
			Mecanim.SetFloat(_tagTypeHash, (int)height);
		}

		public void SetFielderReadyBlendValue(eReadyType type)
		{
			Mecanim.SetFloat(_readyTypeHash, (int)type);
		}

		/// <summary>
		/// SetupCatch fills in height, side and timing on the caller's CatchInfo before it is
		/// stored. The CatchBall action aims at the ball's XZ position at CatchTime.
		/// </summary>
		public void CatchBallAtTime(BaseballTrajectory trajectory, CatchInfo catchInfo, bool backup)
		{
			SetupCatch(trajectory, catchInfo, backup);
			_catch = catchInfo;
			
			NextAction = new CatchBall(this, trajectory.GetPosition(catchInfo.CatchTime).ToVector2XZ());
		}

		/// <summary>
		/// Standing catches by backups or AI fielders pace the run to arrive one second before the
		/// catch, clamped between 4 and the full fielding speed. For example, 12 m with 4 s until
		/// the catch gives 12 / 3 = 4, and 6 m would give 2, which is raised to 4. The rest fills
		/// height and side from the catch point, the start time as catch time minus pre-animation,
		/// the run end and the interruption time.
		/// </summary>
		public void SetupCatch(BaseballTrajectory trajectory, CatchInfo catchInfo, bool backup)
		{
			float fielderSpeed = GetFieldingSpeed(backup);

			float catchTime = catchInfo.CatchTime;

			Vector3 catchPosition = trajectory.GetPosition(catchTime);
			float distanceToCatch = VectorTools.DistanceBetween_XZ(catchPosition, this.GetPosition());

			float timeToCatch = catchTime - CurrentAction.InterruptableTime;

            if (catchInfo.CatchType == eCatchType.Standing && (backup || _fielderController.UserIsAI)) {
                float catchAnimationStartDuration = timeToCatch - 1.0f;
                this.MaxMovingSpeed = Mathf.Clamp(distanceToCatch / catchAnimationStartDuration, _minFieldingSpeed, fielderSpeed);
            } else {
        	    MaxMovingSpeed = fielderSpeed;
            }

			catchInfo.CatchHeight = GetCatchHeight(catchPosition.y);
			catchInfo.CatchSide = GetCatchSide(trajectory.GetTangentialVelocity(catchTime), GetPosition(), catchPosition);
			catchInfo.CatchStartTime = catchInfo.CatchTime - GetPreCatchAnimationTime(false, catchInfo.CatchType, catchInfo.CatchHeight, catchInfo.CatchSide, PlayerData.ThrowSide);
			catchInfo.CatchRunEndTime = catchInfo.CatchTime + GetCatchRunAnimationTime(catchInfo.CatchType);
			catchInfo.CatchInterruptionTime = catchInfo.CatchTime + CatchTypeExt.GetPostCatchMinDuration(catchInfo.CatchType);
		}

		/// <summary>
		/// Every fielder receives this event. All fielders except the catcher drop their catch
		/// plans, and every fielder returns to full fielding speed.
		/// </summary>
		void OnBallCaught(Fielder fielder, CatchInfo catchInfo)
		{
			if (fielder != this)
			{
				ResetCatch();
			}

			MaxMovingSpeed = GetFieldingSpeed(false);
		}

		public void Goto(FielderAction action)
		{
			MaxMovingSpeed = GetFieldingSpeed(false);
			NextAction = action;
		}

		/// <summary>
		/// The raw distance is measured to the target's fielding point, less the standing catch
		/// radius. A target inside the short release distance returns infinity with Short.
		/// Otherwise the distance is classified and that class's release distance is subtracted.
		/// For example, 32 - 1 = 31; with limits of 20 and 40 that is Medium, and subtracting a 2 m
		/// release leaves 29.
		/// </summary>
		public float GetThrowDistance(Vector2 throwPosition, eThrowLocation locationType, out eThrowDistance distanceType)
		{
			ThrowLocation location = ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(locationType);

			float subdivisionRadius = CatchTypeExt.GetSubdivisionRadius(eCatchType.Standing, 0);

			float coreDistance = (throwPosition - location.FieldingPosition.ToVector2XZ()).magnitude - subdivisionRadius;

			if (coreDistance <= FielderConstants.GetThrowReleaseDistance(eThrowDistance.Short) + 0.001f)
			{
				distanceType = eThrowDistance.Short;
				return float.PositiveInfinity;
			}

			distanceType = GetDistanceAnimType(coreDistance);

			return coreDistance - FielderConstants.GetThrowReleaseDistance(distanceType);
		}

		/// <summary>
		/// Both limits are strict: a distance exactly equal to MaxShortThrowDistance is Short, and
		/// one equal to MaxMediumThrowDistance is Medium.
		/// </summary>
		private eThrowDistance GetDistanceAnimType(float distance)
		{
			if (distance > FielderConstants.MaxMediumThrowDistance)
			{
				return eThrowDistance.Long;
			}
			else if (distance > FielderConstants.MaxShortThrowDistance)
			{
				return eThrowDistance.Medium;
			}
			else
			{
				return eThrowDistance.Short;
			}
		}

		public ThrowLocation GetThrowLocation()
		{
			return ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(Throw.LocationType);
		}

		/// <summary>
		/// Uses Unity's Vector3 equality, which accepts very small differences.
		/// </summary>
		public bool IsAtTarget(Vector3 target)
		{
			return target == GetPosition();
		}

		public void SendEvent<T>(T ae_Event) where T: struct, IComparable, IFormattable, IConvertible
		{
			_eventReceiver.SendEvent(ae_Event);
		}

		/// <summary>
		/// SetIdle changes the state machine's state, while ForceIdle below stops movement and
		/// queues an Idle action.
		/// </summary>
		public void SetIdle()
		{
			_stateMachine.ChangeState(typeof(FielderStateIdle));
		}

        public void ForceIdle()
        {
            MovingSpeed = 0f;
            MoveDirection = Vector3.zero;
            NextAction = new Idle(this);
        }

		public void DrawCatchRadius(eCatchType catchType, int subdivisionIndex, uint resolution)
		{
			const float height = 1.0f;

			Vector3 fielderPosition = GetPosition();
			fielderPosition.y = height;

			DebugTools.DrawCircle(fielderPosition, CatchTypeExt.GetSubdivisionRadius(catchType, subdivisionIndex), (int)resolution, CatchTypeExt.GetColor(catchType));
		}

		/// <summary>
		/// Divides by MaxMovingSpeed, which the Go* methods, Goto, SetupCatch and OnBallCaught set.
		/// </summary>
		public float GetRunTimeToPosition(Vector2 position)
		{
			Vector2 fielderPosition = GetXZPosition();
			float distanceToPosition = (fielderPosition - position).magnitude;
			return distanceToPosition / MaxMovingSpeed;
		}

		public bool HasBall
		{
			get
			{
				return null != Baseball && Baseball.Owner == this;
			}
		}

        public void OnReachedRunningPosition()
        {
            NextAction = new Idle(this);
        }

		#region Catch

		/// <summary>
		/// A queued catch is dropped first. If a catch is currently running and nothing else is
		/// queued, the dispatcher is told the fielder is free. Any pending throw reception and the
		/// catch animation are cleared.
		/// </summary>
		public void ResetCatch()
		{
			_catch = new CatchInfo();

			if (NextAction is CatchBall)
			{
                NextAction = null;
			}

			if (CurrentAction is CatchBall && NextAction == null)
			{
				ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderAvailable(this, eThrowLocation.ke_None);
			}

            ReceiveNextThrow = false;
            ClearAnim(Character.AnimType.Catch);
		}

		#endregion

		#region Throw

		/// <summary>
		/// CurrentAction becomes Idle before ResetCatch runs, so stopping never reports
		/// availability from an interrupted catch.
		/// </summary>
		public void Stop()
		{
			CurrentAction = new Idle(this);
            NextAction = null;

            ResetCatch();
			Throw.Reset();

			MovingSpeed = 0f;
			MoveDirection = Vector3.zero;
			PitchStarted = false;
		}

		/// <summary>
		/// The reception point moves one standing catch radius along the ball's horizontal start
		/// direction. For example, with radius 1 and velocity (3,0,4) the shift is (0.6,0,0.8). The
		/// catch is recorded as standing and middle, with height taken from the shifted point.
		/// CatchRunEndTime is left at its default value.
		/// </summary>
		public void ReceiveThrow(float receptionTime)
		{
			Vector3 receptionPosition = Baseball.Trajectory.GetPosition(receptionTime);

			Vector3 ballVelocity = new Vector3(Baseball.Trajectory.StartHorizontalVelocity.x, 0f, Baseball.Trajectory.StartHorizontalVelocity.y);
			Vector3 catchDisplacementVector = CatchTypeExt.GetSubdivisionRadius(eCatchType.Standing, 0) * ballVelocity.normalized;

			receptionPosition += catchDisplacementVector;

			_catch = new CatchInfo();

            Catch.CatchType = eCatchType.Standing;
            Catch.CatchHeight = GetCatchHeight(receptionPosition.y);
            Catch.CatchSide = Fielder.CatchSide.Middle;

			Catch.CatchStartTime = receptionTime - GetPreCatchAnimationTime(false, Catch.CatchType, Catch.CatchHeight, Catch.CatchSide, PlayerData.ThrowSide);
            Catch.CatchTime = receptionTime;
            Catch.CatchInterruptionTime = Catch.CatchTime + CatchTypeExt.GetPostCatchMinDuration(Catch.CatchType);

			ReceiveNextThrow = true;

			NextAction = new CatchBall(this, receptionPosition.ToVector2XZ());
		}

		public void CancelPitchCatch()
		{
			_stateMachine.ChangeState<FielderStateIdle>();
		}

		#endregion

		public bool IsPitcher()
		{
			return DefensivePosition == eDefensePosition.ke_Pitcher;
		}

		public bool IsOutfielder()
		{
			return DefensionPositionExt.IsOutfielder(DefensivePosition);
		}

		public bool IsInfielder()
		{
			return DefensionPositionExt.IsInfielder(DefensivePosition);
		}

		#region Stamina

		[DebugMenuInspect]
		private string Stamina
		{
			get
			{
				return GamePlayerData.Stamina + "/" + GamePlayerData.MaxStamina;
			}
		}

		[DebugMenuInvoke]
		private void Force_Pitcher_Substitution()
		{
			GamePlayerData.Stamina = 1.0f;
		}

        /// <summary>
        /// Stamina above StaminaPenaltyCeiling counts as Normal, any positive value at or below it
        /// as Tired, and zero or less as VeryTired. With a ceiling of 20, a stamina of 25 is
        /// Normal, 20 is Tired and 0 is VeryTired.
        /// </summary>
        public ePitchingStaminaState GetPitcherStaminaState()
        {
			ePitchingStaminaState status;

			if (GamePlayerData.Stamina > 0.0f)
			{
				status = GamePlayerData.Stamina > ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaPenaltyCeiling ? ePitchingStaminaState.Normal : ePitchingStaminaState.Tired;
			}
			else
			{
				status = ePitchingStaminaState.VeryTired;
			}

			return status;
        }
        #endregion

		#region Movement

		/// <summary>
		/// Projects the offset from the pitcher's default position onto the fielder's right axis
		/// and divides it by PitcherMaxMoveDistance, with the sign flipped. Standing half the
		/// maximum distance to the right gives -0.5.
		/// </summary>
		private float GetPitchingRubberPositionRatio()
		{
			Vector2 position = GetXZPosition();
			Vector2 rubberPosition = ManagerSingleton<BallGameModel>.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position.ToVector2XZ();
			Vector2 displacement = position - rubberPosition;
			
			Vector2 rubberDirection = GetTransform_Right().ToVector2XZ();
			Vector2 rubberDisplacement = displacement.Project(rubberDirection);

			float displacementMagnitude = rubberDisplacement.magnitude / FielderConstants.PitcherMaxMoveDistance;

			return -Mathf.Sign(Vector2.Dot(rubberDisplacement, rubberDirection)) * displacementMagnitude;
		}

		/// <summary>
		/// CharacterController.Move applies the displacement with collision against the scene
		/// instead of setting the position directly.
		/// </summary>
		public override void MoveToward(Vector3 target, float maxDistance)
		{
			Vector3 moveDisplacement = GetMoveDisplacement(target, maxDistance);

			_characterController.Move(moveDisplacement);
		}


		#endregion

		#region Rendering

		/// <summary>
		/// The first and third basemen are also rendered by their side cameras. A held ball is
		/// moved back to the Baseball layer after the base class has updated its layers.
		/// </summary>
		protected override void UpdateVisibility(bool firstBaseCameraActive, bool thirdBaseCameraActive)
		{
			base.UpdateVisibility(firstBaseCameraActive, thirdBaseCameraActive);

			if (DefensivePosition == eDefensePosition.ke_FirstBase)
			{
				SetSideCameraRender(firstBaseCameraActive, "RenderedFirstBaseCamera");
			}
			else if (DefensivePosition == eDefensePosition.ke_ThirdBase)
			{
				SetSideCameraRender(thirdBaseCameraActive, "RenderedThirdBaseCamera");
			}

			if (HasBall)
			{
				Baseball.transform.SetRenderLayer("Baseball");
			}
		}


		public bool IsFocused
        {
            get
            {
                return ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FocusedFielder == this;
            }
        }

        /// <summary>
        /// An unfocused fielder on cover duty runs to the covered location unless already touching
        /// it, in which case it idles. An unfocused fielder without duty returns to its default
        /// position. A focused fielder simply idles.
        /// </summary>
        public void DoDefaultAction()
        {
            if (!IsFocused)
            {
                if (LocationTypeToCover != eThrowLocation.ke_None)
                {
                    if (!IsTouchingCoveredLocation)
			        {
				        GoToCoveredLocation();
				        return;
                    }
                }
                else
                {
                    GoToDefaultPosition();
                    return;
                }
            }

            NextAction = new Idle(this);
        }

		/// <summary>
		/// Replacing _hideErrorIcon discards any earlier timer, so showing the icon again restarts
		/// the countdown.
		/// </summary>
		private void ShowErrorIcon(float duration)
        {
            _errorIcon.SetActive(true);
			_hideErrorIcon = new TaskSequence(
				new TimerTask(duration, false),
				new DelegateTask(() => { HideErrorIcon(); })
				);
        }

        private void HideErrorIcon()
        {
            _errorIcon.SetActive(false);
			_hideErrorIcon = null;
        }

		#endregion

		#region Animation

		protected override RuntimeAnimatorController GetRuntimeAnimationController()
		{
			return _defenseAnimationController;
		}

		#endregion

		#region VFX

        /// <summary>
        /// The catcher reports Athletic regardless of the stored body type, while the setter still
        /// updates the base value.
        /// </summary>
        protected override eBodyType BodyType
        {
            get
            {
                if (DefensivePosition == eDefensePosition.ke_Catcher)
                {
                    return eBodyType.Athletic;
                }
                else
                {
                    return base.BodyType;
                }
            }
            set
            {
                base.BodyType = value;
            }
        }

        /// <summary>
        /// Assigning a helmet destroys the previous one and attaches the new one to the head joint
        /// with unit scale. Assigning null only destroys the old one.
        /// </summary>
        protected GameObject Helmet
        {
            get { return __helmet; }

            set
            {
                if (Helmet != null)
				{
					Destroy(Helmet);
				}

                __helmet = value;

				if (Helmet != null)
				{
					Helmet.transform.CallOnChildren<Renderer>((r) => SetEquipmentRenderQueueOnMaterials(r));
					Utilities.AttachObjectToTarget(Helmet.transform, HeadJoint);
					Helmet.transform.localScale = Vector3.one;
				}
            }
        }

		/// <summary>
		/// A new plate clears and re-collects the joint list before it is attached to the body.
		/// Assigning null destroys the plate but keeps the old list, which UpdateChestPiece skips
		/// while the plate is null.
		/// </summary>
		protected GameObject ChestPlate
        {
            get { return __chestPlate; }

            set
            {
                if (ChestPlate != null)
				{
					Destroy(ChestPlate);
				}

                __chestPlate = value;

				if (ChestPlate != null)
				{
					ChestPlate.transform.CallOnChildren<Renderer>((r) => SetEquipmentRenderQueueOnMaterials(r));
					this._chestPlateTransforms.Clear();
					InitChestPlateTransform();
					Utilities.AttachObjectToTarget(ChestPlate.transform, Body.transform);
				}
            }
        }

		/// <summary>
		/// Switches the body shader between the fielding-view and batting-view shaders, and updates
		/// the catcher's hat and helmet for the same mode.
		/// </summary>
		protected override void OnCameraModeChanged(CameraMode mode)
		{
			base.OnCameraModeChanged(mode);

			UpdateHeadPiece(mode);

			if (mode == CameraMode.Fielding)
			{
				SetShaderOnBodyMaterials(ManagerSingleton<PlayerFactory>.Instance.FieldingViewShader);
			}
			else
			{
				SetShaderOnBodyMaterials(ManagerSingleton<PlayerFactory>.Instance.BattingViewShader);
			}
		}

        #endregion

        #region Networking

        /// <summary>
        /// Unity's legacy networking calls this on network-instantiated copies, which are then
        /// registered with the player factory.
        /// </summary>
        void OnNetworkInstantiate(NetworkMessageInfo info)
		{
			ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated<Fielder>(this);
		}

		#endregion

		[RPC]
        private void RPC_HUDView_SetFocusedFielder()
        {
            UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(this);
        }
		#region Debugging
		
		public override string ToString()
		{
			return base.ToString() + " " + DefensivePosition;
		}

		#endregion

        #region Animation Events

        protected override void SubscribeAnimationEvents()
        {
            base.SubscribeAnimationEvents();

            AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent += OnThrowSwitchHands;
            AnimationEventDispatcher.OnCatchSwitchHandsAnimEvent += OnCatchSwitchHands;
        }

        protected override void UnsubscribeAnimationEvents()
        {
            base.UnsubscribeAnimationEvents();

            // The dispatcher may already be gone at teardown, so unsubscription is skipped in that
            // case.
            if (null != AnimationEventDispatcher)
            {
                AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= OnThrowSwitchHands;
                AnimationEventDispatcher.OnCatchSwitchHandsAnimEvent -= OnCatchSwitchHands;
            }
        }

        #endregion

        #endregion
    }
}
