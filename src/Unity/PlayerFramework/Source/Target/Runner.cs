/*
 * Drives one offensive player in a baseball simulation, first as the batter at home plate and then
 * as a base runner. Runner extends Player, reads game state from the BallGameModel singleton, and
 * each frame hands work to its batter and runner controllers and to RunnerStateMachine, sending
 * Run and Idle requests through Sellaria_EventReceiver. Movement methods such as RunToNextBase,
 * WaitForCatch and ReturnToCurrentBase set status flags, a target base and a run target. Timing
 * helpers such as TimeToBase and the GetRunnerLead methods turn distances and speeds into arrival
 * times, which slide and out decisions compare against ball times. Reset rebuilds batting or
 * lead-off state from CurrentBase, so CurrentBase has to be set first. In online games some state
 * changes mark the runner out of sync until the next network serialization, and a few actions are
 * mirrored to other peers through RPCs.
 */
using Fabric;
using UnityEngine;
using GameFramework.debug;
using System;

namespace Game
{
    /// <summary>
    /// Unity adds both required components together with this one. Awake fetches them with
    /// GetComponent and assumes they are present.
    /// </summary>
    [RequireComponent(typeof(RunnerStateMachine))]
    [RequireComponent(typeof(Sellaria_EventReceiver))]
    public class Runner : Player, IDisposable
    {
        /// <summary>
        /// Signature of OnActiveStateChanged, which the ActiveState setter raises each time the
        /// state actually changes.
        /// </summary>
        public delegate void ActiveStateChanged();

        /// <summary>
        /// The kind of move a run request was issued with. RunToTarget stores it in RunningMode,
        /// and only NextBase and ReturningToPreviousBase let ShouldSlide start a slide.
        /// </summary>
        public enum eRunningMode
        {
            None,
            Walk,
            NextBase,
            Tag,
            ReturningToPreviousBase,
            WaitForCatch,
        }

        /// <summary>
        /// None is -1 so that FeetFirst and HeadFirst start at 0 and can index
        /// SlideExtraReachDistances. Count is the number of real slide types that
        /// GetRandomSlideType draws from.
        /// </summary>
        public enum eSlideType
        {
            None = -1,
            FeetFirst,
            HeadFirst,

            // public stuff is above
            Count
        }

        /// <summary>
        /// Each value is an index into StatusFlags through GetFlag, SetFlag and ClearFlag, so
        /// several can hold at once, for example Running together with ReturningToPreviousBase.
        /// </summary>
        public enum eStatusFlags
        {
            Idle,
            Swinging,
            Walking,
            Running,
            Sliding,
            LeadingOff,
            Tagging,
            ReturningToStartBase,
            ReturningToPreviousBase,
            WaitingForCatch,
            ChangingDirection
        }

        /// <summary>
        /// The ActiveState setter maps Inactive to sitting on the bench and Active to leaving it.
        /// The other values leave the bench state unchanged.
        /// </summary>
        public enum eActiveState
        {
            Invalid,
            Inactive,
            Active,
            BattedIn,
            Retired,
        }

        /// <summary>
        /// AvoidPitch stores one of these. None makes WillAvoidPitch return false, and
        /// ClearAvoidPitch restores it.
        /// </summary>
        public enum eAvoidPitchType
        {
            None = 0,
            Front,
            Behind,
        }

        /// <summary>
        /// SetHelmetColor compares material names against this string, so only materials with
        /// exactly this name receive the helmet color.
        /// </summary>
        private const string kHelmetMaterialName = "Batting_Helmet_Mat (Instance)";
        // This animation time exists so that we can compute the exact time when the animation will complete
        // (i.e. for later use in Fielder)
        public const float kPreNormalSwingAnimationTime = 1.0f / 7.0f;

        /// <summary>
        /// TimeToBase adds this when the runner already has a target base that differs from the
        /// first base on the path it walks.
        /// </summary>
        private const float kDirectionChangeAnimationDuration = 0.7f;

        /// <summary>
        /// Time before base contact at which the slide animation starts. ShouldSlide and
        /// SlideAtNextBase subtract it from the expected touch time; the post value is added after
        /// contact to end the animation.
        /// </summary>
        private const float kPreSlideAnimationTime = 5.0f / 6.0f;
        private const float kPostSlideAnimationTime = 1.0f / 6.0f;
        /// <summary>
        /// HitByPitch subtracts this from the contact time to get HitByPitchStartTime. The
        /// avoid-pitch timings below reuse the same pre and post values.
        /// </summary>
        public const float kPreHitByPitchAnimationTime = 0.1f;
        private const float kPostHitByPitchAnimationTime = 0.1f;
        public const float kPreAvoidPitchAnimationTime = kPreHitByPitchAnimationTime;
        private const float kPostAvoidPitchAnimationTime = kPostHitByPitchAnimationTime;
        /// <summary>
        /// Reset places a non-batting runner this far from its base, measured along the direction
        /// toward the next base.
        /// </summary>
        private const float LeadOffDistance1B3B = 4.0f;
        private const float LeadOffDistance2B = 5.5f;
        /// <summary>
        /// WaitForCatch subtracts the delay from the time left before the catch before turning it
        /// into a distance. The two ratios then clamp that distance to between 5% and 80% of the
        /// base-to-base distance.
        /// </summary>
        private const float FlyBallBaseReturnDelay = 0.5f;
        private const float MinFlyBallDistanceRatio = 0.05f;
        private const float MaxFlyBallDistanceRatio = 0.8f;
        public const float kMinimumDistanceForChangingDirection = 2.5f;
        // tweaked for 10FPS-91FPS range
        private const float _kSlideSlowDownCompensationFactor = 0.25f;

        /// <summary>
        /// These start as empty lambdas so DispatchBaseTouched and DispatchStandingAtCurrentBase
        /// can invoke them without a null check. They are plain delegate fields, so assigning one
        /// with = replaces every earlier handler.
        /// </summary>
        public System.Action<Runner, Base> OnBaseTouched = (a, b) => { };
        public System.Action<Runner, Base> OnStandingAtBase = (a, b) => { };

        /// <summary>
        /// Starts with an empty handler so the ActiveState setter can raise it without a null
        /// check.
        /// </summary>
        public event ActiveStateChanged OnActiveStateChanged = () => { };

        [SerializeField]
        private GameObject _baseballBat;
        [SerializeField]
        private float _batterLateralMovementSpeed = 0.8f;
        [SerializeField]
        private float _batterVerticalMovementSpeed = 0.8f;
        [SerializeField]
        private RuntimeAnimatorController _offenseAnimationController;

        /// <summary>
        /// OnBatterSubstitution sets this and the next Execute consumes it, reapplying the player
        /// name texture one frame after SetPlayerData.
        /// </summary>
        private bool _setPlayerTextureAfterSubstitution = false;

        private RunnerStateMachine _runnerStateMachine;
        private Sellaria_EventReceiver _eventReceiver;
        private BatterController _batterController;
        private RunnerController _runnerController;

        /// <summary>
        /// TimeToBase adds this while the ChangingDirection flag is set.
        /// </summary>
        private float _remainingTimeToChangeDirection;
        private Base _currentBase;
        private bool _isTouchingCurrentBase;
        private bool _holdBack;
        private bool _swung;
        private float _stealSpeedFactor = 1.0f;
        private float _baserunningSpeed = 0.0f;
        /// <summary>
        /// float.MinValue marks "not touching". The IsTouchingCurrentBase setter writes either the
        /// current play time or this value.
        /// </summary>
        private float _currentBaseReachedTime = float.MinValue;
        private bool _isBatting;
        /// <summary>
        /// The field already starts Inactive, so the assignment in Awake fails the setter's change
        /// check: it raises no event and leaves IsOnBench false.
        /// </summary>
        private eActiveState _activeState = eActiveState.Inactive;

        private bool _isOnBench = false;

        /// <summary>
        /// The helmet instance and the model index it was built from. An index of -1 means nothing
        /// has been built yet, so the first CreateHelmet call always instantiates one.
        /// </summary>
        private GameObject __helmet;
        private int __helmetIndex = -1;

        private static readonly int _batterRandomIdleHash = Game.Mecanim.StringToHash("batter_random_idle");
        private static readonly int _buntHitOutHash = Game.Mecanim.StringToHash("batter_bunt_hit_out");
        private static readonly int _batterStanceHash = Game.Mecanim.StringToHash("batter_stance_type");
        /// <summary>
        /// Extra reach for each slide type, indexed by (int)eSlideType. SlideAtNextBase turns an
        /// entry into the length of the slow-down window.
        /// </summary>
        private static readonly float[] SlideExtraReachDistances = { 2.0f, 2.0f };
        private IExecute _executer;
        /// <summary>
        /// Backing field for HasBattingGloves.
        /// </summary>
        private bool __hasGloves;

        public BattingState BattingState
        {
            get;
            set;
        }

        public GameObject BaseballBat
        {
            get { return _baseballBat; }
        }

        public bool RealBatSupported
        {
            get;
            set;
        }

        public Flags StatusFlags
        {
            get;
            private set;
        }

        public float BatterLateralMovementSpeed
        {
            get { return _batterLateralMovementSpeed; }
        }

        public float BatterVerticalMovementSpeed
        {
            get { return _batterVerticalMovementSpeed; }
        }

        /// <summary>
        /// Assigning a controller disposes the previous one first. Setting null, as Dispose and
        /// OnPlayReset do, therefore releases the controller and clears it in one step.
        /// </summary>
        public BatterController BatterController
        {
            get { return _batterController; }
            private set
            {
                if (_batterController != null)
                    _batterController.Dispose();
                _batterController = value;
            }
        }

        /// <summary>
        /// Same pattern as BatterController: the old controller is disposed before the new value is
        /// stored.
        /// </summary>
        public RunnerController RunnerController
        {
            get { return _runnerController; }
            private set
            {
                if (_runnerController != null)
                    _runnerController.Dispose();
                _runnerController = value;
            }
        }

        // returns an array ordered by Base.Type
        public Base[] Bases
        {
            get;
            private set;
        }
        
        public Base StartBase
        {
            get;
            private set;
        }

        public Base NextBase
        {
            get;
            private set;
        }

        public eBaseType AwardedBaseType
        {
            get;
            private set;
        }

        public float RemainingTimeToChangeDirection
        {
            get { return _remainingTimeToChangeDirection; }
            set { _remainingTimeToChangeDirection = value; }
        }

        /// <summary>
        /// Assigning a new base recomputes NextBase by wrapping the index modulo 4. For example, a
        /// base whose Type converts to 3 gets Bases[0] as its next base. Assigning the same base
        /// returns early and leaves NextBase and IsOutOfSync untouched.
        /// </summary>
        public Base CurrentBase
        {
            get
            {
                return _currentBase;
            }
            set
            {
                if (value == _currentBase)
                    return;
                // In an online game any change to the base marks the runner for the next network
                // serialization, which clears the flag again.
                IsOutOfSync = MultiplayerManager.IsOnlineGame;
                _currentBase = value;
                NextBase = null != value ? Bases[((int)_currentBase.Type + 1) % 4] : null;
            }
        }

        /// <summary>
        /// The type of TargetBase, or ke_None when there is no target base.
        /// </summary>
        public eThrowLocation TargetBaseType
        {
            get
            {
                eThrowLocation result = eThrowLocation.ke_None;
                if (null != TargetBase)
                    result = TargetBase.Type;
                return result;
            }
        }

        /// <summary>
        /// TargetBase is stored only as TargetBaseLocation. The getter indexes Bases by that
        /// location's numeric value, and only when IsBase() holds; any other location yields null.
        /// </summary>
        public Base TargetBase
        {
            get
            {
                Base result = null;
                if (TargetBaseLocation.IsBase())
                    result = Bases[(int)TargetBaseLocation];
                return result;
            }
            set
            {
                if (value != null)
                    TargetBaseLocation = value.Type;
                else
                    TargetBaseLocation = eThrowLocation.ke_None;
            }
        }

        /// <summary>
        /// In sacrifice mode only the start base can be forced, and only until the runner has
        /// tagged up on it after the catch. Otherwise the next base is forced when
        /// IsForcedToNextBase finds enough runners behind this one.
        /// </summary>
        public eBaseType ForcedBaseType
        {
            get
            {
                eBaseType result = eBaseType.ke_None;
                if (ManagerSingleton<BallGameModel>.Instance.SacrificeMode)
                {
                    // In the case of a sacrifice fly the only forced base is the start base,
                    // but only if we're not rounding it during the throw.
                    if (!TaggedStartBaseAfterCatch)
                        result = StartBase.BaseType;
                }
                else if (IsForcedToNextBase())
                    result = NextBase.BaseType;
                return result;
            }
        }

        /// <summary>
        /// A force out needs a hit ball plus either a possible fly out or a base this runner is
        /// forced to.
        /// </summary>
        public bool IsForceOutPossible
        {
            get { return ManagerSingleton<BallGameModel>.Instance.WasBallHit && (ManagerSingleton<BallGameModel>.Instance.IsFlyOutPossible || (ForcedBaseType != eBaseType.ke_None)); }
        }

        public LineupCard.PitcherEntry ResponsiblePitcher
        {
            get;
            set;
        }

        public eThrowLocation TargetBaseLocation
        {
            get;
            private set;
        }

        public float CurrentBaseReachedTime
        {
            get
            {
                return _currentBaseReachedTime;
            }
        }

        /// <summary>
        /// Touching the base stamps CurrentBaseReachedTime with the current play time. Leaving it
        /// resets the stamp to float.MinValue.
        /// </summary>
        public bool IsTouchingCurrentBase
        {
            get { return _isTouchingCurrentBase; }
            private set
            {
                _isTouchingCurrentBase = value;
                _currentBaseReachedTime = _isTouchingCurrentBase ?
                    ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime : float.MinValue;
            }
        }

        public bool IsStandingAtCurrentBase
        {
            get;
            private set;
        }

        /// <summary>
        /// A runner counts as safe only while touching its base and not forced anywhere.
        /// IsReadyToEndPlay and OnOutAttempt depend on this.
        /// </summary>
        public bool IsSafeAtCurrentBase
        {
            get { return IsTouchingCurrentBase && ForcedBaseType == eBaseType.ke_None; }
        }

        public Vector3 RunTarget
        {
            get;
            private set;
        }

        public eRunningMode RunningMode
        {
            get;
            private set;
        }

        public float RunningSpeed
        {
            get;
            private set;
        }

        public Character.AnimType RunningAnimation
        {
            get;
            private set;
        }

        public eSlideType SlideType
        {
            get;
            private set;
        }

        public float SlideAnimStartTime
        {
            get;
            private set;
        }

        public float SlideSlowDownStartTime
        {
            get;
            private set;
        }

        public float SlideTouchBaseTime
        {
            get;
            private set;
        }

        public float SlideSlowDownEndTime
        {
            get;
            private set;
        }

        public float SlideAnimEndTime
        {
            get;
            private set;
        }

        /// <summary>
        /// The model is notified only when the value becomes true. Clearing it notifies nothing.
        /// </summary>
        public bool HoldBack
        {
            get { return _holdBack; }
            set
            {
                _holdBack = value;
                if (_holdBack)
                {
                    ManagerSingleton<BallGameModel>.Instance.OnBatterCheckedSwing(); // Don't print any stats it hasn't checked the swing.
                }
            }
        }

        /// <summary>
        /// OnBatterSwung fires only on true. Reset assigns false, which stores the value without
        /// notifying the model.
        /// </summary>
        public bool Swung
        {
            get { return _swung; }
            set
            {
                _swung = value;
                if (_swung)
                {
                    ManagerSingleton<BallGameModel>.Instance.OnBatterSwung();
                }
            }
        }

        public eAvoidPitchType AvoidPitchType
        {
            get;
            private set;
        }

        public float AvoidPitchStartTime
        {
            get;
            private set;
        }

        public float AvoidPitchTime
        {
            get;
            private set;
        }

        public float AvoidPitchEndTime
        {
            get;
            private set;
        }

        /// <summary>
        /// PositiveInfinity means no hit is pending. ClearHitByPitch sets it, HitByPitch replaces
        /// it with a real time, and WillBeHitByPitch tests for it.
        /// </summary>
        public float HitByPitchStartTime
        {
            get;
            private set;
        }
        public float HitByPitchTime
        {
            get;
            private set;
        }

        public bool ReturnToDugout
        {
            get;
            set;
        }

        public float RunnerLeadOnBallForTargetBase
        {
            get;
            private set;
        }

        public bool TaggedStartBaseAfterCatch
        {
            get;
            private set;
        }

        public bool EnableBaseballBatOnReset
        {
            get;
            set;
        }

        public bool IsIdle
        {
            get { return StatusFlags.GetFlag((int)eStatusFlags.Idle); }
        }

        /// <summary>
        /// The Idle flag overrides Running, so a runner with both flags set does not count as
        /// running.
        /// </summary>
        public bool IsRunning
        {
            get { return StatusFlags.GetFlag((int)eStatusFlags.Running) && !StatusFlags.GetFlag((int)eStatusFlags.Idle); }
        }

        public bool IsSwinging
        {
            get { return StatusFlags.GetFlag((int) eStatusFlags.Swinging); }
        }
                
        public bool IsBunting
        {
            get { return BattingState == BattingState.Bunting; }
        }

        public bool IsWalking
        {
            get { return StatusFlags.GetFlag((int) eStatusFlags.Walking); }
        }

        public bool IsTagging
        {
            get { return StatusFlags.GetFlag((int)eStatusFlags.Tagging); }
        }

        public bool IsWaitingForCatch
        {
            get { return StatusFlags.GetFlag((int)eStatusFlags.WaitingForCatch); }
        }

        public bool IsReturningToBase
        {
            get { return StatusFlags.GetFlag((int)eStatusFlags.ReturningToStartBase) || StatusFlags.GetFlag((int)eStatusFlags.ReturningToPreviousBase); }
        }

        public bool IsSliding
        {
            get { return StatusFlags.GetFlag((int) eStatusFlags.Sliding); }
        }

        public bool IsLeadingOff
        {
            get { return StatusFlags.GetFlag((int) eStatusFlags.LeadingOff); }
        }

        public bool IsChangingDirection
        {
            get { return StatusFlags.GetFlag((int)eStatusFlags.ChangingDirection); }
        }

        public bool CanChangeDirection
        {
            get;
            set;
        }

        public bool StealAttempt
        {
            get;
            set;
        }

        public bool IsBlocked
        {
            get;
            set;
        }

        /// <summary>
        /// ShouldSlide checks this first, so walks, tags, lead-offs and waits for a catch never
        /// slide.
        /// </summary>
        public bool RunningModeAllowingSlides
        {
            get { return RunningMode == eRunningMode.NextBase || RunningMode == eRunningMode.ReturningToPreviousBase; }
        }

        public float WalkSpeed
        {
            get { return ManagerSingleton<BallGameModel>.Instance.RunningConstants.WalkSpeed; }
        }

        /// <summary>
        /// Product of the player's speed stat, the per-play steal factor, the global running factor
        /// and the AI difficulty factor. For example, 8 × 1.1 × 1.0 × 0.9 = 7.92. Every timing
        /// helper below divides distances by this value.
        /// </summary>
        public float BaserunningSpeed
        {
            get
            {
                return _baserunningSpeed * _stealSpeedFactor * ManagerSingleton<BallGameModel>.Instance.RunningConstants.GlobalBaserunningSpeedFactor * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiBaserunningSpeedFactor);
            }
        }

        public bool BattingRighHanded
        {
            get;
            private set;
        }

        /// <summary>
        /// A right-handed batter holds the bat on the left weapon joint and a left-handed batter on
        /// the right one.
        /// </summary>
        public Transform BatJoint
        {
            get { return BattingRighHanded ? _leftWeaponJoint : _rightWeaponJoint; }
        }

        /// <summary>
        /// Inactive, batted-in or retired runners and a finished half inning are always ready. A
        /// batter in the middle of a swing never is. Otherwise the runner is ready when batting,
        /// leading off outside fielding mode, safe at a base, or when the ball is dead for any
        /// reason other than an awarded hit by pitch.
        /// </summary>
        public override bool IsReadyToEndPlay
        {
            get
            {
                if (ActiveState != eActiveState.Active || ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
                    return true;
                bool IsHittingBall = !IsOnBench && BatterController != null && IsBatting && BattingState == BattingState.Swinging;
                bool IsHitByPitch = ManagerSingleton<BallGameModel>.Instance.DeadBallType == eDeadBallType.HitByPitch && AwardedBaseType != eBaseType.ke_None;
                return !IsHittingBall && (IsBatting || (IsLeadingOff && !ManagerSingleton<BallGameModel>.Instance.FieldingMode) || IsSafeAtCurrentBase || (ManagerSingleton<BallGameModel>.Instance.IsBallDead && !IsHitByPitch));
            }
        }

        /// <summary>
        /// Like CurrentBase, the setter ignores repeated values and marks the runner out of sync in
        /// online games.
        /// </summary>
        public bool IsBatting
        {
            get
            {
                return _isBatting;
            }
            private set
            {
                if (value == _isBatting)
                    return;
                IsOutOfSync = MultiplayerManager.IsOnlineGame;
                _isBatting = value;
            }
        }
        /// <summary>
        /// Based on StartBase, so a batter who has left home plate is still the batter for the rest
        /// of the play.
        /// </summary>
        public bool IsBatter
        {
            get
            {
                return StartBase != null && StartBase.BaseType == eBaseType.ke_HomePlate;
            }
        }

        public bool IsPinchHitter
        {
            get;
            private set;
        }

        /// <summary>
        /// The change event fires before IsOnBench is updated, so handlers still see the old bench
        /// state.
        /// </summary>
        public eActiveState ActiveState
        {
            get
            {
                return _activeState;
            }
            set
            {
                if (ActiveState != value)
                {
                    IsOutOfSync = MultiplayerManager.IsOnlineGame;
                    _activeState = value;
                    OnActiveStateChanged();
                    if (ActiveState == eActiveState.Inactive)
                        IsOnBench = true;
                    else if (ActiveState == eActiveState.Active)
                        IsOnBench = false;
                }
            }
        }

        /// <summary>
        /// Moving to the bench parks the runner far away from the field. Leaving the bench moves
        /// nothing, and Reset then places the runner.
        /// </summary>
        public bool IsOnBench
        {
            get
            {
                return _isOnBench;
            }
            set
            {
                if (_isOnBench != value)
                {
                    _isOnBench = value;
                    if (IsOnBench)
                        SetPosition(new Vector3(-1000.0f, -1000.0f, -1000.0f));
                }
            }
        }

        private GameObject Helmet
        {
            get
            {
                return __helmet;
            }
        }

        /// <summary>
        /// The helmet is rebuilt only when the requested model index differs from the one in use.
        /// </summary>
        private bool ShouldInstantiateHelmet(int index)
        {
            return __helmetIndex != index;
        }

        /// <summary>
        /// Destroys any previous helmet before storing the new one. The new helmet gets the
        /// equipment render queue, is attached to the head joint and has its local scale set to
        /// one.
        /// </summary>
        private void SetHelmet(GameObject obj, int index)
        {
            if (Helmet != null)
                Destroy(Helmet);

            __helmet = obj;
            __helmetIndex = index;

            if (Helmet != null)
            {
                Utilities.CallOnChildren<Renderer>(Helmet.transform, SetEquipmentRenderQueueOnMaterials);
                Utilities.AttachObjectToTarget(Helmet.transform, HeadJoint);
                Helmet.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// The state machine is started, and StatusFlags created, before any method that reads them
        /// can run. The bat starts hidden until Reset enables it for a batter.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            ActiveState = eActiveState.Inactive;
            TargetBaseLocation = eThrowLocation.ke_None;

            _runnerStateMachine = GetComponent<RunnerStateMachine>();
            _runnerStateMachine.StartStateMachine();

            _eventReceiver = GetComponent<Sellaria_EventReceiver>();

            StatusFlags = new Flags();

            EnableBaseballBatOnReset = true;

            BaseballBatSetActive(false);

            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += OnPitcherSubstitution;
            ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution += OnBatterSubstitution;
            // Caches the model's base array. CurrentBase, TargetBase and the network reader all
            // index into it.
            Bases = ManagerSingleton<BallGameModel>.Instance.Bases;
        }
        #region Batter Attributes

        [DebugMenuInspect("", "")]
        float Stamina { get { return GamePlayerData.Stamina; } }

        [DebugMenuInspect("", "")]
        bool IsPitcher { get { return PlayerData.NaturalPosition.IsPitcher(); } }
        #endregion

        #region Debug Stuff
        [DebugMenuInvoke("")]
        void Stamina_Reduction_To_Switch() { GamePlayerData.Stamina = 1; } 
        #endregion

        /// <summary>
        /// Stops the state machine first. Substitution handlers are removed only if the model
        /// singleton still exists, which avoids touching a destroyed manager during shutdown.
        /// </summary>
        public override void Dispose()
        {
            _runnerStateMachine.StopStateMachine();
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= OnPitcherSubstitution;
                ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution -= OnBatterSubstitution;
            }
            // Explicitly disposing of the _batterController must happen before calling base.Dispose(), this is so _batterController.Dispose() can unsubscribe from the module that tells it when to update.
            BatterController = null;
            RunnerController = null;
            base.Dispose();
        }

        /// <summary>
        /// The refreshed speed stat feeds BaserunningSpeed.
        /// </summary>
        protected override void UpdateStats()
        {
            base.UpdateStats();
            _baserunningSpeed = PlayerData.BattingStats.Speed;
        }

        /// <summary>
        /// The local owner tells the other peers to activate their copy. An observer does not send,
        /// so an RPC that arrives does not bounce back. The runner's real setup waits for the
        /// barrier callback.
        /// </summary>
        public void ActivateNewRunner(LineupCard.BatterEntry lineupEntry, UniformInfo uniform, eBaseType currentBase)
        {
            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
                networkView.RPC("RPC_ActivateNewRunner", RPCMode.Others);
            HasBattingGloves = true;
            // OnActivateNewRunnerBarrier receives currentBase as the boxed data argument when the
            // barrier completes.
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ActivateNewRunner, OnActivateNewRunnerBarrier, currentBase);
            if (UIScreenFactory.HUDMenuViewInstance != null)
            {
                UIScreenFactory.HUDMenuViewInstance.UpdateRunnerTrackers(this);
            }
        }

        /// <summary>
        /// CurrentBase must be set before StartBase and Reset, because both read it. Reset also
        /// decides IsBatting, which controls whether a batter controller is created. Setting
        /// ActiveState to Active takes the runner off the bench.
        /// </summary>
        private void OnActivateNewRunnerBarrier(object data)
        {
            eBaseType currentBase = (eBaseType)data;
            CurrentBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)currentBase];
            StartBase = CurrentBase;
            ActiveState = eActiveState.Active;
            Reset();
            User user = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense();
            RunnerController = ControllerFactory.CreateRunnerController(this, user.Device);
            if (IsBatting)
                BatterController = ControllerFactory.CreateBatterController(this, user.Device);
        }
        
        /// <summary>
        /// Other peers only activate new batters, so the base is always home plate here.
        /// </summary>
        [RPC]
        private void RPC_ActivateNewRunner()
        {
            ActivateNewRunner(ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry(), ManagerSingleton<BallGameModel>.Instance.OffenseUniform, eBaseType.ke_HomePlate);
        }

        /// <summary>
        /// Puts the animation back to plain idle after the base class resets it.
        /// </summary>
        protected override void OnAnimationReset()
        {
            base.OnAnimationReset();
            PlayAnim(Character.AnimType.Idle, false);
        }

        /// <summary>
        /// Clears per-play running, sliding and pitch state, then sets up the runner either as the
        /// batter or at a lead-off spot next to its base. The controllers, state machine and flags
        /// are reset last, so the new start state applies.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            RunningMode = eRunningMode.None;
            StartBase = CurrentBase;
            TargetBase = null;
            RemainingTimeToChangeDirection = 0.0f;
            AwardedBaseType = eBaseType.ke_None;
            SlideType = eSlideType.None;
            ReturnToDugout = false;
            Swung = false;
            IsTouchingCurrentBase = false;
            IsStandingAtCurrentBase = false;
            StealAttempt = false;
            _stealSpeedFactor = 1.0f;
            // Batting is decided purely by standing at home plate. CurrentBase must already be
            // set.
            IsBatting = IsAtLocation(eBaseType.ke_HomePlate);
            ClearHitByPitch();
            ClearAvoidPitch();
            if (IsBatting)
            {
                AtBat currentAtBat = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat;
                bool rightHanded = currentAtBat.BattingRightHanded;

                // Only a fresh at-bat moves the batter into the box, so a reset partway through an
                // at-bat keeps the current position.
                if (!currentAtBat.Started)
                    SetBattingPosition(rightHanded);

                SetBattingHandedness(rightHanded);
                Utilities.AttachObjectToTarget(BaseballBat.transform, BatJoint);
                _runnerStateMachine.SetStartState(typeof(RunnerStateBatting));
                PlayAnim(Character.AnimType.Batting, false);
                EnableBat(true);
            }
            else
            {
                // Needs a non-null NextBase, which the CurrentBase setter always provides for a
                // non-null base.
                Vector3 currentBasePosition = CurrentBase.GetPosition();
                Vector3 nextBasePosition = NextBase.GetPosition();
                Vector3 currentBaseDir = nextBasePosition - currentBasePosition;
                Vector3 currentBaseLeadOffPosition = currentBasePosition;

                // The second base leadoff distance is intentionally not a function of distance-between-bases.
                switch (CurrentBase.BaseType)
                {
                    case eBaseType.ke_SecondBase:
                        currentBaseLeadOffPosition += currentBaseDir.normalized * LeadOffDistance2B;
                        break;
                    case eBaseType.ke_FirstBase:
                    case eBaseType.ke_ThirdBase:
                    case eBaseType.ke_HomePlate:
                    default:
                        currentBaseLeadOffPosition += currentBaseDir.normalized * LeadOffDistance1B3B;
                        break;
                }

                SetPosition(currentBaseLeadOffPosition);
                FaceDirection(currentBaseDir);
                _runnerStateMachine.SetStartState(typeof(RunnerStateLeadOff));
                // Gloves are shown only while batting. This assignment also refreshes hand colors
                // through the HasBattingGloves setter.
                HasBattingGloves = false;
                SetIdleBlendValue(GetIdleAnimBlendValue(Character.IdleType.ReadyToRun));
                PlayAnim(Character.AnimType.Idle, false);
            }

            if (RunnerController != null)
                RunnerController.Reset();
            if (BatterController != null)
                BatterController.Reset();
            _runnerStateMachine.Reset();
            StatusFlags.ClearAllFlags();
        }

        /// <summary>
        /// The current batter keeps the bat-toggling behaviour only when a new batter comes up. For
        /// the same batter between pitches, EnableBat does nothing.
        /// </summary>
        protected override void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            base.OnPlayReset(newHalfInning, newBatter);
            EnableBaseballBatOnReset = true;

            BallGameModel gameModel = ManagerSingleton<BallGameModel>.Instance;
            if (gameModel.CurrentBatter != null && (this == gameModel.CurrentBatter))
                EnableBaseballBatOnReset = newBatter;

            // If the runner is active, reset it. Note that, this includes the
            // current batter. It should have been reset when the half inning ended,
            // else there would be no current runner.
            if (ActiveState == eActiveState.Active)
            {
                // Inactive runners are skipped, so bench players keep their parked position.
                Reset();
            }

            if (newBatter && !IsBatting)
            {
                // When a new batter comes up, a runner who is no longer batting releases its
                // batter controller.
                BatterController = null;
            }

            UpdateVisibility(ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_FirstBase),
                             ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_ThirdBase));

            StealAttempt = false;
        }

        public void SetRandomIdleAnimTrigger()
        {
            Mecanim.SetTrigger(_batterRandomIdleHash);
        }

        public void SetBuntHitAnimTrigger()
        {
            Mecanim.SetTrigger(_buntHitOutHash);
        }

        public void SetBattingStance(eBodyType bodyType)
        {
            Mecanim.SetFloat(_batterStanceHash, (int)bodyType);
        }

        public void ResetSlide()
        {
            SlideType = eSlideType.None;
        }
        
        /// <summary>
        /// Forced substitutions are ignored. Otherwise only an active batter reacts: if the
        /// at-bat's side no longer matches the current handedness blend, the helmet and batting
        /// position are rebuilt before the reset.
        /// </summary>
        private void OnPitcherSubstitution(bool forcedSubstitution)
        {
            if (!forcedSubstitution && IsBatting && ActiveState == eActiveState.Active)
            {
                bool isRightBatter = false;
                // A blend value of 1 or more counts as right-handed.
                if (GetBattingHandedness() >= 1.0f)
                    isRightBatter = true;
                if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded!= isRightBatter)
                {
                    CreateHelmet();
                    SetBattingPosition(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded);
                }
                Reset();
            }
        }

        /// <summary>
        /// Swaps the active batter's player data for the new batter, keeping the same object, and
        /// returns it to the box. Assumes a batter controller exists, which
        /// OnActivateNewRunnerBarrier creates for a batting runner.
        /// </summary>
        private void OnBatterSubstitution()
        {
            if (IsBatting && ActiveState == eActiveState.Active)
            {
                var gameModel = ManagerSingleton<BallGameModel>.Instance;
                SetPlayerData(gameModel.GetCurrentBatterEntry(), gameModel.OffenseUniform, gameModel.GetOffenseSide());
                BatterController.BatterReadyToSubstitute = false;
                SetBattingPosition(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded);
                Reset();
                // Set after Reset, and Reset does not clear it, so the flag survives the reset.
                IsPinchHitter = true;
                // Because the textures are stored in _bodyMaterialOverrides which SetPlayerData resets, we need to do this next frame, else CreateBodyMaterialOverrideInstances will override our new textures with the old ones.
                _setPlayerTextureAfterSubstitution = true;
            }
        }

        /// <summary>
        /// Attaches and scales the bat and hides any hat. A helmet is built only while an at-bat
        /// exists, because CreateHelmet reads CurrentAtBat.
        /// </summary>
        protected override void SetAttachedItems()
        {
            Utilities.AttachObjectToTarget(BaseballBat.transform, BatJoint);
            Utilities.CallOnChildren<Renderer>(BaseballBat.transform, SetEquipmentRenderQueueOnMaterials);
            BaseballBat.transform.localScale = Vector3.one;

            if (Hat != null)
            {
                Hat.SetActive(false);
            }

            if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat != null)
            {
                CreateHelmet();
            }

            SetShaderOnBodyMaterials(ManagerSingleton<PlayerFactory>.Instance.BattingViewShader);
        }

        /// <summary>
        /// The helmet model depends on body type and batting side. The color is reapplied on every
        /// call, even when the existing helmet is kept.
        /// </summary>
        private void CreateHelmet()
        {
            int helmetIndex = ManagerSingleton<PlayerFactory>.Instance.GetBatterHelmetModelIndex(
                PlayerData.BodyType,
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded);

            if (ShouldInstantiateHelmet(helmetIndex))
            {
                SetHelmet((GameObject)Instantiate(
                    ManagerSingleton<PlayerFactory>.Instance.GetBatterHelmetModel(
                        PlayerData.BodyType,
                        ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)), helmetIndex);
            }

            Color helmetColor = default(Color);

            // The alternate uniform uses a fixed color. Every other uniform uses its own batting
            // helmet color.
            if (UniformInfo.Id == eUniform.TEX_alternate)
            {
                helmetColor = new Color32(255, 30, 30, 255);
            }
            else
            {
                helmetColor = UniformInfo.BattingHelmetColor;
            }

            Utilities.CallOnChildren<Renderer>(Helmet.transform, (r) => {
                SetHelmetColor(r, kHelmetMaterialName, helmetColor);
            });
        }

        /// <summary>
        /// Observers and bench players run only the base update. A runner heading to the dugout
        /// skips its controllers but still runs the state machine. The batter controller runs
        /// before the runner controller.
        /// </summary>
        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);
            if (IsNetworkObserver)
                return;
            if (IsOnBench)
                return;
            if (!ReturnToDugout)
            {
                if (IsBatting)
                    BatterController.Execute(deltaTime);
                RunnerController.Execute(deltaTime);
            }
            _runnerStateMachine.Execute(deltaTime);
            if (_setPlayerTextureAfterSubstitution)
            {
                _setPlayerTextureAfterSubstitution = false;
                SetPlayerNameTexture(ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry(), 
                                            ManagerSingleton<BallGameModel>.Instance.OffenseUniform, 
                                            ManagerSingleton<BallGameModel>.Instance.GetOffenseSide());
            }
        }

        /// <summary>
        /// Handles pending events before switching, so nothing queued earlier can override the idle
        /// state.
        /// </summary>
        public void ForceIdle()
        {
            _eventReceiver.ReceiveEvents();
            _runnerStateMachine.ChangeState(typeof(RunnerStateIdle));
        }

        /// <summary>
        /// NextFloat scaled by Count gives 0 or 1. If the generator returns exactly 1.0, the result
        /// 2 is stepped back to 1, so None is never returned.
        /// </summary>
        public eSlideType GetRandomSlideType()
        {
            int slideTypeId = Mathf.FloorToInt(ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat() * (int)eSlideType.Count);
            if (slideTypeId == (int)eSlideType.Count)
                slideTypeId--;
            return (eSlideType)slideTypeId;
        }

        /// <summary>
        /// Only these four flags are cleared. Running, Tagging, Sliding, ReturningToPreviousBase,
        /// ChangingDirection, Idle and Swinging stay as they are, which is why RunToNextBase clears
        /// Tagging itself.
        /// </summary>
        public void ClearActionFlags()
        {
            StatusFlags.ClearFlag((int)eStatusFlags.WaitingForCatch);
            StatusFlags.ClearFlag((int)eStatusFlags.LeadingOff);
            StatusFlags.ClearFlag((int)eStatusFlags.ReturningToStartBase);
            StatusFlags.ClearFlag((int)eStatusFlags.Walking);
        }

        /// <summary>
        /// Records the side and moves the player to the model's batter transform for that side.
        /// </summary>
        public void SetBattingPosition(bool battingRightHanded)
        {
            BattingRighHanded = battingRightHanded;
            Transform battingTransform = battingRightHanded ?
                ManagerSingleton<BallGameModel>.Instance.RightHandedBatterTransform :
                ManagerSingleton<BallGameModel>.Instance.LeftHandedBatterTransform;
            SetPosition(battingTransform.position);
            GetTransform().rotation = battingTransform.rotation;
        }

        private void BaseballBatSetActive(bool enable)
        {
            if (null != BaseballBat)
            {
                BaseballBat.SetActive(enable);
            }
        }

        /// <summary>
        /// Does nothing unless EnableBaseballBatOnReset is set. The early return when the bat is
        /// already in the requested state avoids sending a redundant RPC.
        /// </summary>
        public void EnableBat(bool enable)
        {
            if (EnableBaseballBatOnReset)
            {
                if (BaseballBat.activeSelf == enable)
                    return;
                if (MultiplayerManager.IsOnlineGame)
                    networkView.RPC("RPC_EnableBat", RPCMode.Others, enable);
                BaseballBatSetActive(enable);
            }
        }

        [RPC]
        private void RPC_EnableBat(bool enable)
        {
            BaseballBatSetActive(enable);
        }

        /// <summary>
        /// Compares by converting eBaseType to eThrowLocation, so the two enums must share numeric
        /// values for bases.
        /// </summary>
        public bool IsAtLocation(eBaseType location)
        {
            return CurrentBase.Type == (eThrowLocation)location;
        }

        /// <summary>
        /// Uses Unity's Vector3 equality, which treats vectors that are only approximately equal as
        /// equal.
        /// </summary>
        public bool IsAtTarget()
        {
            return RunTarget == GetPosition();
        }

        /// <summary>
        /// Slower runners get a wider and higher range. For example, with max speed 10, min speed 6
        /// and own speed 8: the difference is 2 and the range 4. MinFactorAtMaxSpeed 0.9 gives
        /// min(1, 0.9 + 2×0.1/4) = 0.95, and MaxFactorAtMaxSpeed 1.1 with weight 0.05 gives 1.2.
        /// The factor is drawn from [0.95, 1.2). Unity's global Random is used here, not the
        /// simulation generator.
        /// </summary>
        public void ApplyRandomStealSpeedFactor()
        {
            RunningConstants constants = ManagerSingleton<BallGameModel>.Instance.RunningConstants;
            
            float baserunningSpeedDiff = constants.MaxRunningSpeed - _baserunningSpeed;
            float stealSpeedRange = constants.MaxRunningSpeed - constants.MinRunningSpeed;
            float maxFactor = constants.MaxFactorAtMaxSpeed + (baserunningSpeedDiff * constants.MaxRangeWeight);
            float minFactor = Mathf.Min(1.0f, constants.MinFactorAtMaxSpeed + (baserunningSpeedDiff * (1.0f-constants.MinFactorAtMaxSpeed) / stealSpeedRange));
            maxFactor = Mathf.Max(minFactor, maxFactor);

            _stealSpeedFactor = UnityEngine.Random.Range(minFactor, maxFactor);
        }

        /// <summary>
        /// Moves partway toward the next base to wait for a fly ball. For example, with 3 s until
        /// the earliest catch, speed 8 and 27 units between bases: (3 − 0.5) × 8 = 20, which stays
        /// inside [1.35, 21.6]. With 0.2 s the distance would be 0 and is raised to the 1.35
        /// minimum.
        /// </summary>
        public void WaitForCatch()
        {
            Vector3 currentToNext = NextBase.GetPosition() - CurrentBase.GetPosition();
            float waitDuration = CurrentBase.BallArrivalTime - ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.EarliestCatchTime;
            float distanceToBase = currentToNext.magnitude;
            float distanceFromBase = Mathf.Max(0.0f, waitDuration - FlyBallBaseReturnDelay) * BaserunningSpeed;
            distanceFromBase = Mathf.Min(distanceToBase * MaxFlyBallDistanceRatio, Mathf.Max(distanceFromBase, distanceToBase * MinFlyBallDistanceRatio));
            ClearActionFlags();
            StatusFlags.SetFlag((int)eStatusFlags.WaitingForCatch);
            TargetBase = null;
            RunToTarget(CurrentBase.GetPosition() + currentToNext.normalized * distanceFromBase, BaserunningSpeed, eRunningMode.WaitForCatch, Character.AnimType.Running);
        }

        /// <summary>
        /// Heads back to the start base so the runner can tag up. RunningMode Tag does not allow
        /// slides.
        /// </summary>
        public void TagForSacrificeFly()
        {
            ClearActionFlags();
            StatusFlags.SetFlag((int)eStatusFlags.Tagging);
            RunToBase(StartBase, BaserunningSpeed, eRunningMode.Tag, Character.AnimType.Running);
        }

        /// <summary>
        /// Steps CurrentBase back one index. The CurrentBase setter then derives NextBase from the
        /// new base, which gives the base just left.
        /// </summary>
        public void ReturnToPreviousBase()
        {
            NextBase = CurrentBase;
            CurrentBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)CurrentBase.Type - 1];
            ReturnToCurrentBase();
        }

        public void ReturnToCurrentBase()
        {
            ClearActionFlags();
            StatusFlags.SetFlag((int)eStatusFlags.ReturningToPreviousBase);
            StatusFlags.SetFlag((int)eStatusFlags.Running);
            RunToBase(CurrentBase, BaserunningSpeed, eRunningMode.ReturningToPreviousBase, Character.AnimType.Running);
        }

        /// <summary>
        /// Clears Tagging itself because ClearActionFlags leaves it set.
        /// </summary>
        public void RunToNextBase()
        {
            if (IsTagging)
                StatusFlags.ClearFlag((int)eStatusFlags.Tagging);
            ClearActionFlags();
            StatusFlags.SetFlag((int)eStatusFlags.Running);
            RunToBase(NextBase, BaserunningSpeed, eRunningMode.NextBase, Character.AnimType.Running);
        }

        /// <summary>
        /// Marks the next base as awarded. DispatchBaseTouched clears the award when that base is
        /// touched.
        /// </summary>
        public void WalkToNextBase()
        {
            ClearActionFlags();
            StatusFlags.SetFlag((int)eStatusFlags.Walking);
            AwardedBaseType = NextBase.BaseType;
            RunToBase(NextBase, WalkSpeed, eRunningMode.Walk, Character.AnimType.Running);
        }

        /// <summary>
        /// Any previous slide is cancelled. If the target changes while the run-tag animation
        /// plays, the ChangingDirection flag is set, and TimeToBase then adds the remaining turn
        /// time.
        /// </summary>
        private void RunToBase(Base target, float speed, eRunningMode mode, Character.AnimType animation)
        {
            ResetSlide();
            if (TargetBase != null && target != TargetBase && IsAnimPlaying(RunnerStateRun.kRunTagHash))
                StatusFlags.SetFlag((int)eStatusFlags.ChangingDirection);
            TargetBase = target;
            RunToTarget(target.GetPosition(), speed, mode, animation);
        }

        /// <summary>
        /// Any run request ends batting and releases the base. The actual movement is left to the
        /// state machine, which is triggered by the Run event.
        /// </summary>
        private void RunToTarget(Vector3 position, float speed, eRunningMode mode, Character.AnimType animation)
        {
            IsBatting = false;
            IsTouchingCurrentBase = false;
            IsStandingAtCurrentBase = false;

            RunTarget = position;
            RunningSpeed = speed;
            RunningMode = mode;
            RunningAnimation = animation;
            SendEvent(RunnerEventList.eEvents.Run);
        }

        /// <summary>
        /// The Idle event is withheld while sliding, so an ongoing slide is not cut short.
        /// </summary>
        public void StayAtCurrentBase()
        {
            ClearActionFlags();
            TargetBase = null;
            RemainingTimeToChangeDirection = 0.0f;
            RunningMode = eRunningMode.None;
            SetIdleBlendValue(GetRandomNormalIdleBlend());
            if (!StatusFlags.GetFlag((int)eStatusFlags.Sliding))
                SendEvent(RunnerEventList.eEvents.Idle);
        }

        /// <summary>
        /// Schedules the slide around an estimated touch time. For example, 6 units away at speed 8
        /// at play time 10: touch ≈ 10 + 1.25×6/8 = 10.94, and slow-down lasts 4×2/8 = 1 s. The
        /// animation then runs from about 10.10 to 11.10 and the slow-down from 9.94 to 11.94.
        /// slideType must not be None, since it indexes SlideExtraReachDistances.
        /// </summary>
        public void SlideAtNextBase(eSlideType slideType)
        {
            float distanceToTargetBase = VectorTools.DistanceBetween_XZ(RunTarget, GetPosition());
            // Amount of distance that slide covers during slide animation
            float distanceCoveredBySlide = kPreSlideAnimationTime * RunningSpeed * 0.5f;
            float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            // This is estimated since we're slowing down
            float targetTouchingTime = currentTime + 1.25f * distanceToTargetBase / RunningSpeed;
            float slowDownDuration = 4.0f * SlideExtraReachDistances[(int)slideType] / RunningSpeed;

            SlideAnimStartTime = targetTouchingTime - kPreSlideAnimationTime;
            SlideSlowDownStartTime = targetTouchingTime - slowDownDuration;
            // The base touch time comes from TimeToBase, not from the 1.25-scaled estimate used
            // for the other times.
            SlideTouchBaseTime = TimeToBase(TargetBase);
            SlideSlowDownEndTime = targetTouchingTime + slowDownDuration;
            SlideAnimEndTime = targetTouchingTime + kPostSlideAnimationTime;
            SlideType = slideType;
        }

        /// <summary>
        /// Returns true for exactly the one frame whose time span contains the moment the slide
        /// animation must start, and only when there is a reason to slide.
        /// </summary>
        public bool ShouldSlide(float deltaTime)
        {
            if (RunningModeAllowingSlides)
            {
                // A runner advancing to home plate never slides.
                if (TargetBase == null || (TargetBase.Type == eThrowLocation.ke_HomePlate && RunningMode == eRunningMode.NextBase))
                    return false;

                float slideTime = TimeToBase(TargetBase);
                float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                float startSlideTime = slideTime - kPreSlideAnimationTime;
                float startOfIntersection = startSlideTime - deltaTime;
                // The window is [start − deltaTime, start]. For example, if the base is reached at
                // 12.0, the slide starts at 11.167, and at 30 FPS the window is [11.133, 11.167],
                // so only one frame falls inside it.
                bool isTimeToSlide = (currentTime >= startOfIntersection) &&
                                     (currentTime <= startSlideTime);

                Fielder receiverFielder = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.GetCoveringFielder(TargetBase.Type);
                bool isFielderWaitingOrReady = receiverFielder != null && receiverFielder.ReceiveNextThrow;

                bool isBallNearRunner = (ManagerSingleton<BallGameModel>.Instance.Baseball.GetXZPosition() - GetXZPosition()).sqrMagnitude <
                                        ManagerSingleton<BallGameModel>.Instance.RunningConstants.SqrBallDistanceToSlide;

                // A slide needs a steal attempt, a covering fielder ready for the throw, or the
                // ball within the squared slide distance of the runner.
                if (StealAttempt || isFielderWaitingOrReady || isBallNearRunner)
                {
                    if (isTimeToSlide)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The avoid move is centred on avoidTime and starts and ends by the pre and post times,
        /// for example 0.9 to 1.1 for avoidTime 1.0.
        /// </summary>
        public void AvoidPitch(float avoidTime, eAvoidPitchType avoidType)
        {
            AvoidPitchType = avoidType;
            AvoidPitchTime = avoidTime;
            AvoidPitchStartTime = AvoidPitchTime - kPreAvoidPitchAnimationTime;
            AvoidPitchEndTime = AvoidPitchTime + kPostAvoidPitchAnimationTime;
        }

        /// <summary>
        /// Only HitByPitchStartTime marks a pending hit. ClearHitByPitch resets it and leaves
        /// HitByPitchTime unchanged.
        /// </summary>
        public void HitByPitch(float contactTime)
        {
            HitByPitchTime = contactTime;
            HitByPitchStartTime = HitByPitchTime - kPreHitByPitchAnimationTime;

        }

        public bool WillAvoidPitch()
        {
            return AvoidPitchType != eAvoidPitchType.None;
        }

        public bool WillBeHitByPitch()
        {
            return HitByPitchStartTime != float.PositiveInfinity;
        }

        public void ClearAvoidPitch()
        {
            AvoidPitchType = eAvoidPitchType.None;
        }

        public void ClearHitByPitch()
        {
            HitByPitchStartTime = float.PositiveInfinity;
        }

        /// <summary>
        /// Counts the active runners that come before this one in ActiveRunnersReverse, skipping a
        /// batter while the ball has not been hit. The runner is forced when that count exceeds its
        /// base's numeric type, or when it stands at home plate. For example, on a base whose Type
        /// converts to 1, two counted runners force it. Inactive runners are never forced.
        /// </summary>
        public bool IsForcedToNextBase()
        {
            bool isForced = false;

            if (ActiveState == eActiveState.Active)
            {
                // Check if any runners are forcing this runner to next base.
                int numInfrontOfCurrentBase = 0;
                GameFramework.ListExtension.Filter<Runner> runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunnersReverse;
                foreach (var runner in runners)
                {
                    if (runner == this)
                        break;
                    if (runner.IsBatting && !ManagerSingleton<BallGameModel>.Instance.WasBallHit)
                        continue;
                    ++numInfrontOfCurrentBase;
                }

                isForced = CurrentBase != null && (numInfrontOfCurrentBase > (int)CurrentBase.Type || CurrentBase.Type == eThrowLocation.ke_HomePlate);
            }
            return isForced;
        }

        /// <summary>
        /// Returns the absolute play time at which the runner would touch theBase, not a duration,
        /// or infinity while blocked. It walks base by base from the runner's position, adds any
        /// turn time, then subtracts the touch distance.
        /// </summary>
        public float TimeToBase(Base theBase)
        {
            if (IsBlocked)
                return float.PositiveInfinity;

            float baseToTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

            // Home plate as the target or as the current base always counts as moving forward.
            bool isIncreasingThroughBasePath = theBase.Type > CurrentBase.Type || theBase.Type == eThrowLocation.ke_HomePlate || CurrentBase.Type == eThrowLocation.ke_HomePlate;
            int dir = isIncreasingThroughBasePath ? 1 : -1;
            eBaseType prevBaseType = isIncreasingThroughBasePath ? NextBase.BaseType : CurrentBase.BaseType;
            Vector2 curPos = GetXZPosition();

            // Moving forward starts at NextBase, moving back at CurrentBase. For example, a runner
            // between first and second heading to third adds the distance to second and then
            // second to third, each divided by BaserunningSpeed.
            for (eBaseType baseType = prevBaseType; isIncreasingThroughBasePath ? baseType <= theBase.BaseType : baseType >= theBase.BaseType; baseType = (eBaseType)((int)baseType + dir))
            {
                Base currentBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)baseType];
                baseToTime += (currentBase.GetXZPosition() - curPos).magnitude / BaserunningSpeed;
                curPos = currentBase.GetXZPosition();
            }

            // Add direction change time
            if (IsChangingDirection)
                baseToTime += RemainingTimeToChangeDirection;
            if (TargetBase != null && TargetBase.BaseType != prevBaseType)
                baseToTime += kDirectionChangeAnimationDuration;

            // The base counts as touched TouchBaseDistance before its centre, so that stretch is
            // removed from the time. The result is clamped to be no less than 0.
            baseToTime -= ManagerSingleton<BallGameModel>.Instance.RunningConstants.TouchBaseDistance / BaserunningSpeed;
            baseToTime = Mathf.Max(0f, baseToTime);

            return baseToTime;
        }

        /// <summary>
        /// Positive means the runner arrives before the ball. An unforced base needs a tag, so the
        /// fielder's longest pre-tag animation time is added in the runner's favour.
        /// </summary>
        public float GetRunnerLeadAtBase(Base targetBase, bool forced, float ballArrivalTime)
        {
            float timeToBase = TimeToBase(targetBase);
            float runnerLeadOnBase = ballArrivalTime - timeToBase;
            if (!forced)
                runnerLeadOnBase += Fielder.MaxPreTagAnimationTime;
            return runnerLeadOnBase;
        }

        /// <summary>
        /// Time from the catch to running from the current base to the next, compared with the
        /// ball's arrival at that base, plus kMinTagTime.
        /// </summary>
        public float GetRunnerLeadOnSacrificeFly(float catchTime)
        {
            return NextBase.BallArrivalTime - (catchTime + (NextBase.GetXZPosition() - CurrentBase.GetXZPosition()).magnitude / BaserunningSpeed) + kMinTagTime;
        }

        /// <summary>
        /// Margin between the tag time and the runner's arrival at TargetBase. Positive means the
        /// runner gets there first.
        /// </summary>
        public float GetRunnerLeadOnTag(TagInfo tagInfo)
        {
            float timeToBase = TimeToBase(TargetBase);
            return tagInfo.Time - timeToBase;
        }

        /// <summary>
        /// Adds the medium pre-pitch animation time, the pitch flight time at medium speed minus
        /// the stamina penalty, the catcher's throw time and kMinTagTime. The runner's time to
        /// reach the next base is subtracted from the total.
        /// </summary>
        public float GetRunnerLeadOnSteal()
        {
            Fielder catcher = ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Catcher);
            Fielder pitcher = ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher);

            float medSpeed = pitcher.PlayerData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Medium);
            float pitchSpeed = medSpeed - ManagerSingleton<PitchCalculator>.Instance.GetStaminaSpeedPenalty(PitchSpeedType.Medium, pitcher.GamePlayerData.Stamina);
            float pitchTime = FielderStatePitch.kPrePitchAnimationTimes[1]; // Medium

            float ballToCatcherTime = (catcher.GetXZPosition() - pitcher.GetXZPosition()).magnitude / pitchSpeed;
            float catcherToBaseTime = (NextBase.GetXZPosition() - catcher.GetXZPosition()).magnitude / catcher.ThrowSpeed;
            float baseToRunnerTime = (NextBase.GetXZPosition() - GetXZPosition()).magnitude / BaserunningSpeed;

            return pitchTime + ballToCatcherTime + catcherToBaseTime + kMinTagTime - baseToRunnerTime;
        }

        /// <summary>
        /// The constraint limits T to value types with enum-like interfaces, such as
        /// RunnerEventList.eEvents.
        /// </summary>
        private void SendEvent<T>(T ae_Event) where T : struct, IComparable, IFormattable, IConvertible
        {
            _eventReceiver.SendEvent(ae_Event);
        }

        /// <summary>
        /// Stores the runner's lead for this base against the ball's arrival, treating the base as
        /// forced only when it matches ForcedBaseType.
        /// </summary>
        public void OnOutAttemptTriggered(eBaseType baseType)
        {
            Base theBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)baseType];
            RunnerLeadOnBallForTargetBase = GetRunnerLeadAtBase(theBase, ForcedBaseType == baseType, theBase.BallArrivalTime);
        }

        /// <summary>
        /// While the ball has not been hit, a runner that started at home plate is never put out
        /// here. A force out counts only at the base this runner is forced to. Any other out type
        /// either confirms a safe runner or, for an active one, records the out.
        /// </summary>
        public void OnOutAttempt(eBaseType throwLocation, eOutType outType)
        {
            if (ManagerSingleton<BallGameModel>.Instance.WasBallHit == false && StartBase.Type == eThrowLocation.ke_HomePlate)
            {
                // runner tried to steal or something similar
                return;
            }
            
            if (outType == eOutType.ForceOut)
            {
                if (ForcedBaseType == throwLocation)
                    ManagerSingleton<BallGameModel>.Instance.RecordOut(this, outType);
            }
            else
            {
                if (ActiveState == eActiveState.BattedIn || IsSafeAtCurrentBase)
                    ManagerSingleton<BallGameModel>.Instance.SafeRunner(this, CurrentBase.BaseType);
                else if (ActiveState == eActiveState.Active)
                    ManagerSingleton<BallGameModel>.Instance.RecordOut(this, outType);
            }
        }

        /// <summary>
        /// CurrentBase is set before the touch flag, so NextBase and the touch timestamp refer to
        /// the new base. Touching the start base in sacrifice mode counts as tagging up, which
        /// stops that base from being forced.
        /// </summary>
        public void DispatchBaseTouched(Base touchedBase)
        {
            CurrentBase = touchedBase;
            IsTouchingCurrentBase = true;
            if (ManagerSingleton<BallGameModel>.Instance.SacrificeMode && touchedBase == StartBase)
            {
                TaggedStartBaseAfterCatch = true;
            }

            if (touchedBase.BaseType == AwardedBaseType)
                AwardedBaseType = eBaseType.ke_None;

            // Only the batter advancing with RunningMode NextBase reports a new base to the model,
            // and only while the ball is live.
            bool hasReachedABase = (IsBatter && RunningMode == eRunningMode.NextBase);
            if (hasReachedABase)
            {
                if (!ManagerSingleton<BallGameModel>.Instance.IsBallDead)
                {
                    ManagerSingleton<BallGameModel>.Instance.DispatchBatterReachedNewBase((eBaseType)touchedBase.Type);
                }
            }

            OnBaseTouched(this, touchedBase);
        }

        /// <summary>
        /// Marks the runner as standing still at its base, then notifies listeners.
        /// </summary>
        public void DispatchStandingAtCurrentBase()
        {
            IsStandingAtCurrentBase = true;
            OnStandingAtBase(this, CurrentBase);
        }

        /// <summary>
        /// Recomputed from the current position, so leaving the start base sets it back to false.
        /// </summary>
        public void UpdateTaggedStartBaseAfterCatch()
        {
            TaggedStartBaseAfterCatch = CurrentBase == StartBase && IsTouchingCurrentBase;
        }

        /// <summary>
        /// Execute stops running the controllers once this is set.
        /// </summary>
        public void GoBackToDugout()
        {
            ReturnToDugout = true;
        }

        protected override void UpdateVisibility(bool firstBaseCameraActive, bool thirdBaseCameraActive)
        {
            base.UpdateVisibility(firstBaseCameraActive, thirdBaseCameraActive);
        }

        protected override RuntimeAnimatorController GetRuntimeAnimationController()
        {
            return _offenseAnimationController;
        }

        /// <summary>
        /// UpdateHandColors runs on every assignment, even when the value does not change.
        /// </summary>
        protected override bool HasBattingGloves
        {
            get
            {
                return __hasGloves;
            }
            set
            {
                if (HasBattingGloves != value)
                {
                    __hasGloves = value;
                }
                UpdateHandColors();
            }
        }

        /// <summary>
        /// Set by the CurrentBase, IsBatting and ActiveState setters in online games, and cleared
        /// after every serialization pass.
        /// </summary>
        public bool IsOutOfSync
        {
            get;
            private set;
        }

        /// <summary>
        /// Hands the network-created instance to the player factory.
        /// </summary>
        private void OnNetworkInstantiate(NetworkMessageInfo info)
        {
            ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated(this);
        }

        /// <summary>
        /// Writes and reads active state, batting side, current base and batting flag in the same
        /// order. Both sides must keep that order for the stream to line up.
        /// </summary>
        protected override void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
            base.OnSerializeNetworkView(stream, info);

            int activeState = (int)ActiveState;
            // Without an at-bat the side is sent as left-handed.
            bool battingRightHanded = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat != null ? 
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded : false;

            if (stream.isWriting)
            {
                stream.Serialize(ref activeState);
                stream.Serialize(ref battingRightHanded);
                int baseType = (int)(null != CurrentBase ? CurrentBase.Type : eThrowLocation.ke_None);
                stream.Serialize(ref baseType);
                bool isBatting = IsBatting;
                stream.Serialize(ref isBatting);
            }
            else
            {
                stream.Serialize(ref activeState);
                ActiveState = (eActiveState)activeState;
                stream.Serialize(ref battingRightHanded);
                SetBattingHandedness(battingRightHanded);
                int currentBase = 0;
                stream.Serialize(ref currentBase);
                // -1 clears the base and an index inside Bases selects that base. Any other value
                // leaves CurrentBase unchanged.
                if (currentBase == -1)
                    CurrentBase = null;
                else if (Bases != null && currentBase >= 0 && currentBase < Bases.Length)
                    CurrentBase = Bases[currentBase];
                bool isBatting = false;
                stream.Serialize(ref isBatting);
                IsBatting = isBatting;
            }

            IsOutOfSync = false;
        }

        /// <summary>
        /// The owner forwards the drop to the other peers. An observer only performs it locally, so
        /// an incoming RPC is not sent on again.
        /// </summary>
        public void DropBat()
        {
            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
                networkView.RPC("RPC_DropBat", RPCMode.Others);
            ManagerSingleton<BallGameModel>.Instance.DropBat(this);
        }

        /// <summary>
        /// Reading renderer.materials gives per-renderer material instances, so each one is
        /// recorded in _materialsToDestroy by instance ID. Only materials with the matching name
        /// are recolored.
        /// </summary>
        void SetHelmetColor(Renderer renderer, string materialName, Color color)
        {
            foreach (var mat in renderer.materials)
            {
                _materialsToDestroy[mat.GetInstanceID()] = mat;

                if (mat.name == materialName)
                {
                    mat.color = color;
                    mat.SetColor("_Color", color);
                }
            }
        }

        /// <summary>
        /// Any hit ends a steal attempt.
        /// </summary>
        public void OnBallHit(eHitType hitType)
        {
            if (StealAttempt)
            {
                StealAttempt = false;
            }
        }
        
        #region Sat Net Methods
        [RPC]
        private void RPC_DropBat()
        {
            DropBat();
        }

        /// <summary>
        /// Starts the cutscene locally with this runner as its subject.
        /// </summary>
        [RPC]
        void RPC_StartCutscene(int cutsceneType, float delayToPlayCutscene, bool usingDebugMenu)
        {
            ManagerSingleton<CutsceneManager>.Instance.StartCutscene((CutsceneType)cutsceneType, this, delayToPlayCutscene, usingDebugMenu);
        }
        #endregion
    }
}
