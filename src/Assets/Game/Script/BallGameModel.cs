/*
 * Holds the state of one ball game as a singleton (inning and side, outs, score, current at-bat,
 * batting order, spawned field objects) and serves as the hub where gameplay code reports events
 * through Dispatch methods that update flags and re-raise public events. Setup spawns objects
 * through PlayerFactory and builds collections and dispatchers. Between plays, ResetPlay clears
 * per-play flags, starts the next at-bat and rebuilds objects through a chain of
 * MultiplayerManager barriers. EndPlay scores, checks for game over and advances the batter or the
 * half-inning, and Unsetup tears everything down. Online, the peer whose offense is not a network
 * device sends RPCs that the other peers replay.
 */
using GameFramework;
using UnityEngine;
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Game.debug;
using GameFramework.debug;
using eNetworkGroup = MultiplayerManager.Group;

namespace Game
{
    /// <summary>
    /// Derives from ManagerSingleton, so other code reaches it as BallGameModel.Instance or
    /// ManagerSingleton&lt;BallGameModel&gt;.Instance. Its coroutines and RPCs run on this
    /// component and its networkView.
    /// </summary>
    public class BallGameModel : ManagerSingleton<BallGameModel>
    {
        /// <summary>
        /// Run lead that ends the game early in GetGameOverType. It is checked only in the bottom
        /// half of an inning; for example, home 12 to away 2 with outs remaining gives a
        /// MercyEnding.
        /// </summary>
        public const uint kMercyRuleNumberOfRunsAhead = 10u;
        /// <summary>
        /// Outs that end a half-inning. IsHalfInningOver compares Outs against it, and
        /// OutsRemainingInHalfInning subtracts Outs from it, so 1 out leaves 2.
        /// </summary>
        public const int kOutPerInningSide = 3;

        #region BallGameModel_DelegateDefinition
        public delegate void Initialized();

        public delegate void GameOver(TeamSide winner);
        public delegate void PlayOverDelegate();

        public delegate void HalfInningChanged();
        #endregion BallGameModel_DelegateDefinition

        /// <summary>
        /// Result of GetGameOverType, stored in GameOverType once EndGame runs. Setup puts
        /// GameIsNotOver, the zero value, back at the start of each game.
        /// </summary>
        public enum eGameOverType
        {
            GameIsNotOver = 0,
            NormalEnding = 1,
            MercyEnding = 2,
        }

        /// <summary>
        /// Carries the two flags that ResetPlay decides, or that RPC_ResetPlay receives, through
        /// the ResetPlay barrier. The barrier hands them to OnResetPlayBarrier as a plain object
        /// that is cast back.
        /// </summary>
        class ResetPlayBarrierData
        {
            public ResetPlayBarrierData(bool newHalfInning, bool newBatter)
            {
                NewHalfInning = newHalfInning;
                NewBatter = newBatter;
            }

            public bool NewHalfInning { get; private set; }
            public bool NewBatter { get; private set; }
        }

        #region Beginning/Setting
        /// <summary>
        /// Gives every public event and callback field a no-op delegate. The Dispatch methods can
        /// then raise them without null checks, and ValidateOutOfGame can expect exactly one entry
        /// in each invocation list when no listener is attached.
        /// </summary>
        public BallGameModel()
        {
            _gameStartTime = -1;
            _gameEndTime = -1;
            _aiDifficulty = eAiDifficulty.Medium;
            // These timing and cutoff values are only starting values. Fields marked
            // SerializeField are overwritten by Unity with the values stored on the scene object
            // when the component is deserialized.
            _prePitchIdleTime = 1;
            _postPlayIdleTime = 1;
            _noRunnersOnResetDelay = 2;
            _runnersOnResetDelay = 2;
            _battingModeResetDelay = .5f;
            _cutoffDistance = 45;

            OnNeedToForcePitcherSelect = delegate { };
            OnForceAIPitcherSelect = delegate { };
            OnAiPitcherSelect = delegate {  };
            OnAiBatterSelect = delegate {  };
            OnAiBatterReadyToListen = delegate {  };

            // One flag per TeamSide. CurrentPitcherHasFacedOneBatter indexes it by casting the
            // defending side to int.
            _pitcherHasFacedOneBatter = new bool[2];
            _strikeCountDelegate = delegate { };
            _onBallPitched = delegate { };
            _onBallThrown = delegate { };

            _homeUniform = new UniformInfo();
            _awayUniform = new UniformInfo();

            _fixedBodyTypeCheat = eBodyType.None;

            // Both dugouts start at the origin until RegisterDugout stores a bench position.
            // UnregisterDugout puts the origin back.
            Dictionary<TeamSide, Vector3> dugouts = new Dictionary<TeamSide, Vector3>();
            dugouts.Add(TeamSide.Home, Vector3.zero);
            dugouts.Add(TeamSide.Away, Vector3.zero);
            Dugouts = dugouts;
            
            OnFocusedFielderChanged = delegate { };

            OnHalfInningOver = delegate { };
            OnHalfInningChanged = delegate { };
            OnGameOver = delegate { };
            
            OnAnimationReset = delegate { };
            OnPlayReset = delegate { };

            OnIntroStarted = delegate { };
            OnOutroStarted = delegate { };
            OnOutroGameResultsSaved = delegate { };
            OnOutroDone = delegate { };
            OnPlayStarted = delegate { };
            OnInfieldFly = delegate { };
            OnLeaveGame = delegate { };
            OnBetweenHalfInningStarted = delegate { };
            OnOut = delegate { };
			OnCatchFailed = delegate { };
			OnRunnerTouchedBase = delegate { };

            OnSeasonAchievementReached = delegate { };
            OnConsoleAchievementReached = delegate { };

            OnSafeCall = delegate { };

            OnRunScored = delegate { };

            OnStealAttempt = delegate { };

            OnPitchMotionStarted = delegate { };
            OnPickOffIntent = delegate { };
            OnPickOffPerformed = delegate { };
            
            OnBallDead = delegate { };
            OnBallHit = delegate { };
            OnBallFellInPlay = delegate { };

            OnBallThrownAttempt = delegate { };
            OnBasesBallArrivelTimes = delegate { };
            OnBallCaught = delegate { };
            OnBallCatchEnded = delegate { };

            OnRunToNextBase = delegate { };
            OnReturnToPreviousBase = delegate { };

            OnPitchStarted = delegate { };
            OnPitchCaught = delegate { };
            OnPitchResult = delegate { };
            OnPitch = delegate { };
            OnOffenseEvent = delegate { };
            OnCutsceneEvent = delegate { };
            OnScreenWipeAnimationCB = delegate { };
            EnableScreenWipeCB = delegate { };
            OnFieldingModeEnabled = delegate { };
            OnPitcherSubstitution = delegate { };
            OnBatterSubstitution = delegate { };

            OnSetupCompleted = delegate { };
            OnUnsetupCompleted = delegate { };
        }

        #endregion

        #region Events
        /// <summary>
        /// The events in this region are raised from this class's methods. Each starts as a no-op
        /// delegate, so subscribers use += and -= and raising needs no null check.
        /// </summary>
        public event System.Action<Player> OnFocusedFielderChanged;

        public event System.Action OnHalfInningOver;
        public event HalfInningChanged OnHalfInningChanged;
        public event GameOver OnGameOver;
        
        public event System.Action OnAnimationReset;
        /// <summary>
        /// Raised from ResetAnimationsThenEverythingElse with SetupNewHalfInning and then
        /// SetupNewBatter, just before the simulation is unpaused.
        /// </summary>
        public event System.Action<bool, bool> OnPlayReset;
        
        public event IntroStarted OnIntroStarted;
        public event OutroStarted OnOutroStarted;
        public event System.Action OnOutroGameResultsSaved;
        public event OutroDone OnOutroDone;
        public event PlayStarted OnPlayStarted;
        public event InfieldFly OnInfieldFly;
        public event LeaveGame OnLeaveGame;
        public event BetweenHalfInningStarted OnBetweenHalfInningStarted;
        public event Out OnOut;
        public event System.Action<Fielder> OnCatchFailed;
		public event RunnerSafeAtBase OnRunnerTouchedBase;
		
		public event System.Action<eTeam> OnSeasonAchievementReached;
		public event System.Action<int> OnConsoleAchievementReached;
		
        public event SafeCall OnSafeCall;
        
        public event RunScored OnRunScored;
        
        public event StealAttempt OnStealAttempt;
        
        public event PitchMotionStarted OnPitchMotionStarted;
        public event PickOffIntent OnPickOffIntent;
        public event PickOffPerformedEvent OnPickOffPerformed;       
       
        public event BallDead OnBallDead;
        public event BallHit OnBallHit;
        public event System.Action OnBallFellInPlay;
        
        public event BallThrownAttempt OnBallThrownAttempt;

        public event BasesBallArrivelTimes OnBasesBallArrivelTimes;
        public event System.Action<Fielder, CatchInfo> OnBallCaught;
        public event System.Action<Fielder> OnBallCatchEnded;

        public event System.Action<Runner, bool, bool> OnRunToNextBase;
        public event System.Action<Runner, eThrowLocation, bool> OnReturnToPreviousBase; 
        
        public event PitchStarted OnPitchStarted;
        public event System.Action OnPitchCaught; 
        public event System.Action<PlayResult> OnPitchResult;
        public event Pitch OnPitch;     
        
        public event OffenseEvent OnOffenseEvent;
        public event CutsceneEvent OnCutsceneEvent;

        public event ScreenWipeAnimationCB OnScreenWipeAnimationCB;
        public event EnableScreenWipe EnableScreenWipeCB;
        
        public event System.Action<bool,float> OnFieldingModeEnabled;
        public event System.Action<bool> OnPitcherSubstitution;
        public event System.Action OnBatterSubstitution;
        
        public event System.Action OnSetupCompleted;
        public event System.Action OnUnsetupCompleted;
        #endregion

        #region Delegates
        /// <summary>
        /// These three delegate types back private multicast fields that callers reach only through
        /// the Add and Remove methods below, not as events.
        /// </summary>
        public delegate void OnBallPitched();

        public delegate void OnBallThrown();

        /// <summary>
        /// foul is true only when DispatchFoulBall reports the change. pitchData is null when
        /// InitNextAtBat announces a fresh count with change None.
        /// </summary>
        public delegate void StrikeCountDelegate(eStrikeCountChange change, bool foul, PitchData pitchData);

        public delegate void BallDead(eDeadBallType type);
        public delegate void BallHit(eHitType hitType);
        public delegate void BallThrownAttempt(Fielder thrower, Fielder receiver, eThrowType throwType, bool willBeReceived, float catchTime);
        public delegate void BasesBallArrivelTimes();
        public delegate void BetweenHalfInningStarted();
        public delegate void CutsceneEvent(eCutsceneEvent cutsceneEvent, float delay, bool isGranSlam);
        public delegate void EnableScreenWipe(bool aEnable, eWipeState aState, bool usingWipeForIntro);
        public delegate void InfieldFly();
        public delegate void IntroStarted();
        public delegate void LeaveGame();
        public delegate void OffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase);
        public delegate void Out(Runner runner, eOutType outType, int playOutCount);
        public delegate void OutroDone();
        public delegate void OutroStarted();
        public delegate void PickOffIntent();
        public delegate void PickOffPerformedEvent(eThrowLocation location);
        public delegate void Pitch(PitchData pitch);
        public delegate void PitchMotionStarted();
        public delegate void PitchStarted();
        public delegate void PlayStarted();
        public delegate void RunScored(int qty);
        public delegate void RunnerSafeAtBase(Runner runner, eBaseType baseType);
        public delegate void SafeCall(Runner runner, eBaseType baseType);
        public delegate void ScreenWipeAnimationCB(bool aEndCB);
        public delegate void StealAttempt(eBaseType theBase, Runner runner);
        #endregion event

        #region BallGameModel_fields
        [SerializeField]
        BoxCollider _strikeZoneCollider;
        
        public BoxCollider StrikeZoneCollider
        {
            get { return _strikeZoneCollider; }
        }

        /// <summary>
        /// This returns the width of the strike zone
        /// </summary>
        public float StrikeZoneColliderWidth
        {
            get
            {
                // The width is read from the collider's local Z size; the depth below reads the X
                // size.
                return _strikeZoneCollider.size.z;
            }
        }
        /// <summary>
        /// This returns the depth of the strike zone
        /// </summary>
        public float StrikeZoneColliderDepth
        {
            get
            {
                return _strikeZoneCollider.size.x;
            }
        }

        public eAiDifficulty AIDifficulty
        {
            get { return _aiDifficulty; }
        }
        
        public DifficultyConstants DifficultyConstants
        {
            get { return _difficultyConstants; }
        }

        /// <summary>
        /// Drives the lifecycle. Setup sets Instantiation, ResetPlay and RPC_ResetPlay set Reset,
        /// and Unsetup sets Destruction. The creation callbacks branch on whether the state is
        /// Instantiation or Reset. Play is tested by PlayActive and IsValidSubstitutionTiming.
        /// </summary>
        [System.ComponentModel.DefaultValue(eBallGameState.Uninitialized)]
        public eBallGameState State { get; set; }
        #endregion

        #region Additional_Constants_Properties
        // -1 means "not started" or "reset", etc.
        // indicates the time when the game was started
        float _gameStartTime;
        /// <summary>
        /// Stays at -1 until StopTimer runs. While it is not positive, GetElapsedTimeInSeconds
        /// measures up to the current Time.time instead.
        /// </summary>
        float _gameEndTime;
        #endregion

        #region GameSet
        [SerializeField]
        eAiDifficulty _aiDifficulty;

        [SerializeField]
        DifficultyConstants _difficultyConstants;
        
        [SerializeField]
        FieldDimensionConstants _fieldDimensionConstants;
        
        [SerializeField]
        BatConstants _batConstants;
        
        [SerializeField]
        RunningConstants _runningConstants;
        
        [SerializeField]
        FielderConstants _fielderConstants;

        [SerializeField]
        UmpireConstants _umpireconstants;

        [SerializeField]
        float _prePitchIdleTime;

        [SerializeField]
        float _postPlayIdleTime;

        [SerializeField]
        float _noRunnersOnResetDelay;

        [SerializeField]
        float _runnersOnResetDelay;

        [SerializeField]
        float _battingModeResetDelay;

        public float PrePitchIdleTime
        {
            get { return _prePitchIdleTime; }
        }

        public float PostPlayIdleTime
        {
            get { return _postPlayIdleTime; }
        }

        public float NoRunnersOnResetDelay
        {
            get { return _noRunnersOnResetDelay; }
        }
        public float RunnersOnResetDelay
        {
            get { return _runnersOnResetDelay; }
        }

        public float BattingModeResetDelay
        {
            get { return _battingModeResetDelay; }
        }

        public FieldDimensionConstants FieldDimensionConstants
        {
            get { return _fieldDimensionConstants; }
        }

        public BatConstants BatConstants
        {
            get { return _batConstants; }
        }

        public RunningConstants RunningConstants
        {
            get { return _runningConstants; }
        }

        public FielderConstants FielderConstants
        {
            get { return _fielderConstants; }
        }

        [SerializeField]
        Base _basePrefab;
        
        /// <summary>
        /// Indexed by casting an eDefensePosition to int in GetFielderDefaultPosition and handed
        /// whole to FielderDispatcher, so its order must follow that enum.
        /// </summary>
        [SerializeField]
        Transform[] _defenseDefaultPositions;

        /// <summary>
        /// Indexed the same enum-ordered way by GetDefenseTransformWithRunnerOn.
        /// </summary>
        [SerializeField]
        Transform[] _defensePositionsWithRunnerOn;

        /// <summary>
        /// Passed to UmpireDispatcher when the dispatchers are first built for a new game.
        /// </summary>
        [SerializeField]
        Transform[] _defaultUmpireTransforms;

        /// <summary>
        /// Index i gives the position of the base that OnObjectsCreatedBarrier types as
        /// (eThrowLocation)i. Indices 3 and 0 are also passed to UmpireDispatcher as XZ points.
        /// </summary>
        [SerializeField]
        Transform[] _basePositions;

        [SerializeField]
        Transform _leftHandedBatterPosition;

        [SerializeField]
        Transform _rightHandedBatterPosition;
        
        [SerializeField]
        ThrowLocation _pitchOutLocation;

        [SerializeField]
        ThrowLocation _cutoffLocation;

        [SerializeField]
        Transform _cutoffAnchor;

        [SerializeField]
        float _cutoffDistance;

        [SerializeField]
        PositionStatsList _positionStatsList;

        public Transform LeftHandedBatterTransform
        {
            get { return _leftHandedBatterPosition; }
        }

        public Transform RightHandedBatterTransform
        {
            get { return _rightHandedBatterPosition; }
        }
        
        public ThrowLocation PitchOutLocation
        {
            get { return _pitchOutLocation; }
        }

        public ThrowLocation CutoffLocation
        {
            get { return _cutoffLocation; }
        }

        /// <summary>
        /// Reads the anchor transform's position on each access, so the value follows the transform
        /// if it moves.
        /// </summary>
        public Vector3 CutoffAnchor
        {
            get { return _cutoffAnchor.position; }
        }

        public float CutoffDistance
        {
            get { return _cutoffDistance; }
        }

        #endregion
        
        public PositionStatsList PositionStatsList
        {
            get
            {
                return _positionStatsList;
            }
        }

        #region BallGameModel_methods
        /// <summary>
        /// Set when the intro screen wipe starts. While it is set, the first wipe callback with
        /// aEndCB false runs Setup, and the next ResetAnimationsThenEverythingElse takes the intro
        /// branch and clears it.
        /// </summary>
        bool _usingScreenWipeForIntro = false;

        /// <summary>
        /// Plain public delegate fields rather than events, so outside code can also assign or
        /// invoke them. They start as no-ops. ResetPlay raises OnNeedToForcePitcherSelect when the
        /// defense has no pitcher entry.
        /// </summary>
        public System.Action OnNeedToForcePitcherSelect;
        public System.Action OnForceAIPitcherSelect;
        public System.Action<PlayerData> OnAiPitcherSelect;
        public System.Action<PlayerData> OnAiBatterSelect;
        public System.Action OnAiBatterReadyToListen;

        /// <summary>
        /// The SimulationManager instance. Setup captures it, and it is passed to each collection,
        /// each dispatcher and the ball.
        /// </summary>
        IExecute _executor;

        /// <summary>
        /// Position in each team's batting order, from 0 up to eOffensePosition.Count minus one.
        /// EndPlay advances only the batting side's index and wraps it to 0.
        /// </summary>
        int _homeTeamCurrentBatterIndex;
        int _awayTeamCurrentBatterIndex;

        /// <summary>
        /// Outs recorded during the current play only. ResetPlay zeroes it, and RecordOut passes
        /// the running count with each OnOut.
        /// </summary>
        int _currentPlayOutCount;

        bool[] _pitcherHasFacedOneBatter;
        /// <summary>
        /// Reads and writes the slot of whichever team is currently defending. The same property
        /// therefore refers to the other team's pitcher after each half-inning change.
        /// </summary>
        public bool CurrentPitcherHasFacedOneBatter
        {
            get
            {
                return _pitcherHasFacedOneBatter[(int) GetDefenseSide()];
            }
            private set
            {
                _pitcherHasFacedOneBatter[(int) GetDefenseSide()] = value;
            }
        }

        /// <summary>
        /// Stays GameIsNotOver until EndGame stores the ending type.
        /// </summary>
        public eGameOverType GameOverType { get; private set; }
        
        /// <summary>
        /// Picks the home card when the session's main user is the GameSetup home user. It picks
        /// the away card otherwise, including when the main user is neither.
        /// </summary>
        public LineupCard MainUserLineupCard
        {
            get
            {
                var teamSide = GlobalData.Session.MainUser == GlobalData.GameSetup.GetUser(TeamSide.Home) ? TeamSide.Home : TeamSide.Away;
                return teamSide == TeamSide.Home ? HomeLineupCard : AwayLineupCard;
            }
        }

        /// <summary>
        /// Not cached: each access asks GlobalData.GameSetup for the card.
        /// </summary>
        public LineupCard HomeLineupCard { get { return GlobalData.GameSetup.GetLineupCard(TeamSide.Home); } }
        public LineupCard AwayLineupCard { get { return GlobalData.GameSetup.GetLineupCard(TeamSide.Away); } }

        /// <summary>
        /// Both trackers stay null unless the trial, demo and season conditions in Setup allow
        /// them, and UnsetupBarrier nulls them again, so readers must check for null.
        /// </summary>
        public ConsoleAchievementTracker ConsoleAchievementTracker { get; private set; }
		public SeasonAchievementTracker SeasonAchievementTracker { get; private set; }

        /// <summary>
        /// Replaced in Setup and set to null in UnsetupBarrier, so it is only usable between the
        /// two.
        /// </summary>
        public GameScore Score { get; private set; }

        public AtBat CurrentAtBat { get; private set; }

        /// <summary>
        /// Zero-based: 0 is the first inning. The debug mirror uses Inning + 1.
        /// </summary>
        public uint Inning { get; private set; }
        public InningSide InningSide { get; private set; }
        /// <summary>
        /// True from Setup or EndHalfInning until the reset that follows the half-inning change.
        /// ResetPlay passes it as the newHalfInning flag that destroys and recreates the fielders,
        /// umpires and ball.
        /// </summary>
        public bool SetupNewHalfInning { get; private set; }
        /// <summary>
        /// ResetPlay decides it from IsNewAtBatRequired, and it is cleared together with
        /// SetupNewHalfInning once a normal reset finishes.
        /// </summary>
        bool SetupNewBatter { get; set; }

        public int Outs { get; private set; }
        public int OutsRemainingInHalfInning { get { return kOutPerInningSide - Outs; } }

        /// <summary>
        /// True while fielding is active. ResetAnimationsThenEverythingElse turns it off before
        /// each pitch; a hit, a pick-off throw or a pitch caught during a steal turns it on. Setup
        /// starts it at true, so the first EnableFieldingMode(false, false) counts as a change and
        /// raises OnFieldingModeEnabled.
        /// </summary>
        public bool FieldingMode { get; private set; }
        public bool StealAttemptOngoing { get; private set; }
        /// <summary>
        /// PickOff is cleared by the next catch. DuringPickOffPlay stays set until ResetPlay, which
        /// keeps substitutions blocked for the rest of the play.
        /// </summary>
        public bool PickOff { get; private set; }
        public bool DuringPickOffPlay { get; private set; }
        public bool InfieldFlyCalled { get; private set; }
        public bool WasBallPitched { get; private set; }
        public bool WasPitchCaught { get; private set; }
        
        /// <summary>
        /// Setup sets both to true and EndGame clears the pause flag. Their public setters let
        /// other code change them as well.
        /// </summary>
        public bool IsSubstitutionButtonPressAllowed { get; set; }
        public bool IsPauseButtonPressAllowed { get; set; }
        
        public bool WasBallTouchedByFielder { get; private set; }

        public eHitType HitType { get; private set; }
        /// <summary>
        /// HitType is reset to None in ResetPlay and set by DispatchBallHit, so these read false
        /// until a hit is reported in the current play.
        /// </summary>
        public bool WasBallHit { get { return HitType != eHitType.None; } }
        public bool WasBallBunted { get { return HitType == eHitType.Bunt; } }

        /// <summary>
        /// Set only through DispatchBallDead and cleared to None in ResetPlay. IsBallFoul also
        /// makes CheckPlayEnd report the play as over.
        /// </summary>
        eDeadBallType _deadBallType;
        public eDeadBallType DeadBallType { get { return _deadBallType; } }
        public bool IsBallDead { get { return _deadBallType != eDeadBallType.None; } }
        public bool IsBallFoul { get { return _deadBallType == eDeadBallType.Foul; } }
        public bool IsBallHomeRun { get { return _deadBallType == eDeadBallType.HomeRun; } }

        /// <summary>
        /// Invoked without null checks. The constructor's anonymous no-op entry keeps each one
        /// non-null, since outside code has no reference with which to remove it.
        /// </summary>
        StrikeCountDelegate _strikeCountDelegate;
        OnBallPitched _onBallPitched;
        OnBallThrown _onBallThrown;

        /// <summary>
        /// Created in ResetPlay while the defending side (pitcher controller) or the batting side
        /// (batter controller) is AI-controlled, and disposed when it is not.
        /// </summary>
        AIPitcherSubstitutionController _aiPitcherSubstitutionController = null;
        AIBatterSubstitionController _aiBatterSubstitutionController = null;

        /// <summary>
        /// Substitutions are allowed only in the Play state, outside a pick-off play, and before
        /// the ball has been pitched on the current play.
        /// </summary>
        public bool IsValidSubstitutionTiming
        {
            get
            {
                return State == eBallGameState.Play && !DuringPickOffPlay && !WasBallPitched;
            }
        }

        /// <summary>
        /// In the top half the home team fields, so DefenseUniform is the home uniform and
        /// OffenseUniform the away one. The bottom half swaps them.
        /// </summary>
        public UniformInfo DefenseUniform
        {
            get
            {
                return InningSide == InningSide.Top ? _homeUniform : _awayUniform;
            }
        }
        public UniformInfo OffenseUniform
        {
            get
            {
                return InningSide == InningSide.Top ? _awayUniform : _homeUniform;
            }
        }

		//this is for announcer purposes
		public bool IsFlyOutPossible
		{
			// For example, a fly caught once without bouncing leaves CatchCount at 1, so this and
			// SacrificeMode are both true. A ball that fell in play makes both false.
			get { return WasBallHit && !Baseball.BounceDetector.FellInPlay && (Baseball.CatchCount <= 1); }
		}
		public bool SacrificeMode
		{
            get { return WasBallHit && !Baseball.BounceDetector.FellInPlay && (Baseball.CatchCount >= 1); }
		}

        /// <summary>
        /// A new at-bat is needed when none exists yet, when the previous one reached a result, or
        /// when a half-inning change is pending.
        /// </summary>
        bool IsNewAtBatRequired
        {
            get { return CurrentAtBat == null || CurrentAtBat.IsAtBatComplete() || SetupNewHalfInning; }
        }

		private UniformInfo _homeUniform, _awayUniform;

        /// <summary>
        /// Accumulated in CheckPlayEnd while the play-end condition holds, and zeroed there and in
        /// ResetPlay.
        /// </summary>
        float _currentPlayEndTimer;
        const float _playEndTimer = 1;
        /// <summary>
        /// Created in Setup with this model and the score, and disposed in UnsetupBarrier. It
        /// receives runs, errors, play scoring and the game result from this class.
        /// </summary>
        private OfficialScorer _officialScorer;
        /// <summary>
        /// Objects that CheckPlayEnd asks whether they are ready to end the play: the ball and each
        /// runner and fielder added in OnObjectsCreated. They are removed again before destruction.
        /// </summary>
        private List<ISimulationObject> _simulationObjects;

        #region Body Type Cheat
        eBodyType _fixedBodyTypeCheat;
        public eBodyType FixedBodyTypeCheat
        {
            get { return _fixedBodyTypeCheat; }
        }
        #endregion

        /// <summary>
        /// DroppedBat and Bases exist from the first creation of a new game until UnsetupBarrier
        /// destroys them. Baseball is replaced on each new half-inning.
        /// </summary>
        public BaseballBatDrop DroppedBat { get; private set; }
        public Baseball Baseball { get; private set; }
        public Base [] Bases { get; private set; }
        public BatterBoxes BatterBoxes { get; private set; }
        
        /// <summary>
        /// Public field. The Home and Away keys exist from construction on, so RegisterDugout's
        /// indexer assignment only replaces positions.
        /// </summary>
        public Dictionary<TeamSide,Vector3> Dugouts;

        public RunnerCollection RunnerCollection { get; private set; }
        public FielderCollection FielderCollection { get; private set; }
        public UmpireCollection UmpireCollection { get; private set; }

        /// <summary>
        /// The newest active runner is the batter until he stops being the batter; after that the
        /// property returns null. Callers that read Swung or IsBatter state from it assume the
        /// batter is still at the plate.
        /// </summary>
        public Runner CurrentBatter 
        {
            get
            {
                // Takes the last element. This works because each batter's runner is added to the
                // collection after the runners already on base.
                Runner currentRunner = RunnerCollection.ActiveRunners.Last();
                if (currentRunner != null && currentRunner.IsBatter)
                {
                    return currentRunner;
                }
                return null;
            }
        }

        /// <summary>
        /// The three dispatchers are built once per game in OnObjectsCreated and disposed in
        /// UnsetupBarrier.
        /// </summary>
        public FielderDispatcher FielderDispatcher { get; private set; }
        public RunnerDispatcher RunnerDispatcher { get; private set; }
        public UmpireDispatcher UmpireDispatcher { get; private set; }

        /// <summary>
        /// Debug toggle flipped by ToggleAlwaysThrowStrikes. When it is set, OnReadyToCallPitch
        /// calls every caught pitch a strike.
        /// </summary>
        bool AlwaysThrowStrikes;

        [SerializeField]
        AIPitcherConstants _aiPitcherConstants;
        [SerializeField]
        AIBatterConstants _aiBatterConstants;

        public AIPitcherConstants AiPitcherConstants { get { return _aiPitcherConstants; } }
        public AIBatterConstants AIBatterConstants { get { return _aiBatterConstants; } }
        #endregion

        #region isActive
        public bool PlayActive { get { return State == eBallGameState.Play; } }
        #endregion

        /// <summary>
        /// A property of type GlobalData with the same name as its type, so GlobalData.Session and
        /// GlobalData.GameSetup inside this class read the singleton instance.
        /// </summary>
        GlobalData GlobalData
        {
            get { return ManagerSingleton<GlobalData>.Instance; }
        }

        #region Debug
        /// <summary>
        /// Mirrors Inning + 1 for the debug menu. It is rewritten whenever Inning changes.
        /// </summary>
        [DebugMenuInspect("", "")]
        uint _currentInningCheat = 1;

        [DebugMenuInspect("", "")]
        bool _noAIFielderReactionCheat = false;

        /// <summary>
        /// When it is set, CheckPlayEnd no longer returns true just because the ball was hit. A hit
        /// play then continues until the runner list is empty with the ball unowned.
        /// </summary>
        [DebugMenuInspect("", "")]
        [SerializeField]
        bool _infiniteFieldingCheat;
        #endregion

        #region Methods

        /// <summary>
        /// The Add and Remove pairs wrap += and -= on the private multicast fields. Removing a
        /// delegate that was never added leaves the field unchanged.
        /// </summary>
        public void AddStrikeCountDelegate(StrikeCountDelegate strikeCountDelegate)
        {
            _strikeCountDelegate += strikeCountDelegate;
        }

        public void RemoveStrikeCountDelegate(StrikeCountDelegate strikeCountDelegate)
        {
            _strikeCountDelegate -= strikeCountDelegate;
        }

        public void AddOnBallPitched(OnBallPitched onBallPitched)
        {
            _onBallPitched += onBallPitched;
        }

        public void RemoveOnBallPitched(OnBallPitched onBallPitched)
        {
            _onBallPitched -= onBallPitched;
        }

        public void AddOnBallThrown(OnBallThrown onBallThrown)
        {
            _onBallThrown += onBallThrown;
        }

        public void RemoveOnBallThrown(OnBallThrown onBallThrown)
        {
            _onBallThrown -= onBallThrown;
        }

        /// <summary>
        /// Returns the total current elapsed seconds since game start.
        /// Timekeeping stops when the game officially ends.
        /// </summary>
        float GetElapsedTimeInSeconds()
        {
            // When StopTimer has stored a positive end time, the clock is frozen there. Otherwise
            // it runs to the current frame's Time.time.
            float lEnd = _gameEndTime > 0f ? _gameEndTime : Time.time;

            return lEnd - _gameStartTime;
        }

        /// <summary>
        /// Returns the total number of elapsed hours as a <see cref="string"/> object.
        /// </summary> 
        public string GetElapsedHour()
        {
            float lElapsedSeconds = GetElapsedTimeInSeconds();

            // Whole hours, truncated; for example, 3725 seconds gives (int)1.03, which is "1".
            return ((int)(lElapsedSeconds / 3600f)).ToString();
        }

        /// <summary>
        /// Returns the elapsed minutes (remainder of hour count) as a <see cref="string"/> object.
        /// </summary>
        public string GetElapsedMinutes()
        {
            float lElapsedSeconds = GetElapsedTimeInSeconds();

            float lElapsedMinutes = lElapsedSeconds / 60f;

            // The cast applies before %, so whole minutes wrap at 60. For example, 3725 seconds is
            // 62.08 minutes, and 62 % 60 = 2, padded to "02".
            int lMinuteRemainder = (int)lElapsedMinutes % 60;

            return lMinuteRemainder.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Returns whether the timer has started (i.e. the game is in progress) or not.
        /// </summary> 
        public bool TimerIsStarted()
        {
            // ResetTimer and the constructor use -1 as the not-started value, so any positive
            // start time counts as running.
            return _gameStartTime > 0f;
        }

        /// <summary>
        /// Starts the timer to track the total time the game lasts.
        /// </summary> 
        public void StartTimer()
        {
            // reset just in case
            ResetTimer();

            // store the current in-game time
            _gameStartTime = Time.time;
        }

        /// <summary>
        /// Stops the timer that tracks the game duration. 
        /// </summary>
        public void StopTimer()
        {
            // EndPlay calls this right after EndGame, which freezes GetElapsedTimeInSeconds at
            // this moment.
            _gameEndTime = Time.time;
        }

        /// <summary>
        /// Resets the game timer. 
        /// </summary>
        public void ResetTimer()
        {
            _gameStartTime = -1f;
            _gameEndTime = -1f;
        }

        /// <summary>
        /// Overwrites the entry for the bench's side, so a second bench of the same side replaces
        /// the first position.
        /// </summary>
        public void RegisterDugout(Bench dugout)
        {
            Dugouts[dugout.Type] = dugout.GetPosition();
        }
        
        public void UnregisterDugout(Bench dugout)
        {
            Dugouts[dugout.Type] = Vector3.zero;
        }

        /// <summary>
        /// Builds a new game. It pauses the simulation, resets the order indices and flags, fills
        /// both uniforms, creates the score, scorer and achievement trackers, and queues the first
        /// object creation. The simulation resumes only in OnCreationCompleted, after every created
        /// object has been set up. DispatchScreenWipeAnimationCB calls it when the intro wipe is in
        /// use.
        /// </summary>
        public void Setup()
        {
			ManagerSingleton<SimulationManager>.Instance.SetPause(true);

            // When MultiplayerManager releases the Setup barrier, OnSetupBarrier runs
            // GenerateNetworkViewIDs.
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.Setup, OnSetupBarrier);

            State = eBallGameState.Instantiation;

            GameSetup gameSetup = GlobalData.GameSetup;
            eTeam homeTeam = gameSetup.GetTeam(TeamSide.Home);
            eTeam awayTeam = gameSetup.GetTeam(TeamSide.Away);
            
            _executor = ManagerSingleton<SimulationManager>.Instance;
			
			_homeTeamCurrentBatterIndex = 0;
			_awayTeamCurrentBatterIndex = 0;
			_pitcherHasFacedOneBatter[0] = false;
			_pitcherHasFacedOneBatter[1] = false;
			
			// The team info supplies the full-body texture and the colours loaded just below. Home
			// and away are filled the same way.
			CYVERATeamInfo homeTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam);
			CYVERATeamInfo awayTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(awayTeam);
			
            eUniform homeUniform = gameSetup.GetUniform(TeamSide.Home);
            _homeUniform.Id = homeUniform;
            _homeUniform.TextInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformTextInfo(homeUniform);
            _homeUniform.FullBodyTexture = homeTeamInfo.LoadFullBody(homeUniform);
            _homeUniform.TeamColor = homeTeamInfo.Color;
            _homeUniform.BattingGloveColor = homeTeamInfo.BattingGloveColor;
            _homeUniform.BattingHelmetColor = homeTeamInfo.BattingHelmetColor;

            eUniform awayUniform = gameSetup.GetUniform(TeamSide.Away);
            _awayUniform.Id = awayUniform;
            _awayUniform.TextInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformTextInfo(awayUniform);
            _awayUniform.FullBodyTexture = awayTeamInfo.LoadFullBody(awayUniform);
            _awayUniform.TeamColor = awayTeamInfo.Color;
            _awayUniform.BattingGloveColor = awayTeamInfo.BattingGloveColor;
            _awayUniform.BattingHelmetColor = awayTeamInfo.BattingHelmetColor;
            
            #region Cheat
            // Inning starts at 0, the first inning, in the top half with a half-inning setup
            // pending, so the first ResetPlay starts a new at-bat.
            Inning = 0;
            _currentInningCheat = Inning + 1;
            #endregion Cheat
            
            InningSide = InningSide.Top;
            SetupNewHalfInning = true;
            Outs = 0;

            IsSubstitutionButtonPressAllowed = true;
            IsPauseButtonPressAllowed = true;
            Score = new GameScore();
            CurrentAtBat = null;
            PickOff = false;
            DuringPickOffPlay = false;
            FieldingMode = true;
            GameOverType = eGameOverType.GameIsNotOver;
            // Recomputed on each reset barrier, since the offense changes sides. It is true when
            // this peer's offense user is a NetworkDevice, which makes this peer the receiving
            // side for the RPCs below.
            IsNetworkObserver = GlobalData.GameSetup.GetUserOffense().Device == Device.NetworkDevice;
            
            // The scorer is built before the creation chain starts, because OnObjectsCreated
            // passes it to the RunnerDispatcher constructor.
            _officialScorer = new OfficialScorer(this, Score);
			
			// Achievement tracking is skipped in trial mode and in demo games. The season tracker
			// is added only for an unfinished season whose user team has not yet earned its season
			// achievement.
			if (!GameContentAcessibilityManager.Instance.IsTrialMode && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
			{
				ConsoleAchievementTracker = new ConsoleAchievementTracker();

                if (GlobalData.GameSetup.GameMode == eGameMode.Season && !GlobalData.Session.MainUser.GameProgress.Season.Completed)
                {
                    var progress = GlobalData.Session.MainUser.GameProgress;
                    eTeam team = progress.Season.UserTeam;
                    
                    if (team != eTeam.None)
                    {
                        // For the all-star game the user's team is mapped to its all-star team, so
                        // the progress flag and the tracker class belong to that team.
                        if (progress.Season.NextIsAllStarGame)
                        {
                            team = team.CorrespondingAllStar();
                        }

                        if (!progress.SeasonAchievementProgress[(int)team])
                        {
                            // The tracker class is found by name: "Game.Achievement_" plus the
                            // team enum's name, with AL_AllStar spelled through nameof. Activator
                            // then creates it with its parameterless constructor.
                            var type = Type.GetType("Game.Achievement_" + (team == eTeam.AL_AllStar ? nameof(eTeam.AL_AllStar) : team.ToString()));
                            SeasonAchievementTracker = (SeasonAchievementTracker)Activator.CreateInstance(type);
                        }
                    }
                }
			}
			
            _simulationObjects = new List<ISimulationObject>();

			FoulDetector.FindFoulPoles();
			// Queues the bases and bat (new game) plus the ball, fielders, umpires and, online, a
			// network input (new half-inning). No runner is queued: the first batter's runner
			// comes from the first ResetPlay.
			HandleObjectsCreation(true, true, false);
        }

        /// <summary>
        /// Pauses the simulation and starts the intro wipe. DispatchEnableScreenWipeCB records that
        /// the wipe is an intro, so the wipe's first callback runs Setup.
        /// </summary>
        public void PlayIntroAnim()
        {            
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);

            DispatchEnableScreenWipeCB(true, eWipeState.Intro, true);
        }
        
        /// <summary>
        /// Runs once every peer has reached the Setup barrier. View IDs are allocated only on the
        /// sending peer.
        /// </summary>
        void OnSetupBarrier(object o)
        {
            GenerateNetworkViewIDs();
        }

        /// <summary>
        /// Coroutine that starts teardown. It cleans up the runners, then yields one frame for each
        /// runner found out of sync in a single pass. It then requests the Unsetup barrier, which
        /// leads to UnsetupBarrier destroying the objects and disposing the helpers.
        /// </summary>
        public IEnumerator Unsetup()
        {
            State = eBallGameState.Destruction;

            // Passes true, the same value ResetPlay passes when a new half-inning is being set up.
            RunnerDispatcher.CleanupRunners(true);

            foreach (Runner runner in RunnerCollection)
            {
                if (runner.IsOutOfSync)
                {
                    yield return 0;
                }
            }

            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.Unsetup, UnsetupBarrier);
            
            // Freeing the handle on the substitution controllers
            if (_aiBatterSubstitutionController != null)
            {
                _aiBatterSubstitutionController.Dispose();
                _aiBatterSubstitutionController = null;
            }
        }

        /// <summary>
        /// Destroys the inactive runners, ball, fielders, umpires, bases and bat. It then disposes
        /// the scorer, trackers, substitution controller, dispatchers and collections, and resets
        /// the game counters to their Setup values. The dispatchers are disposed before the
        /// collections they were built on.
        /// </summary>
        void UnsetupBarrier(object o)
        {           
            HandleObjectsDestruction(true, false);

            // On an observer peer, the online network input object is also destroyed through
            // Network.Destroy.
            if (IsNetworkObserver && ManagerSingleton<MultiplayerManager>.Instance.NetworkInput != null)
            {               
                Network.Destroy(ManagerSingleton<MultiplayerManager>.Instance.NetworkInput.gameObject);
            }

            _officialScorer.Dispose();
            _officialScorer = null;
            
            if (ConsoleAchievementTracker != null)
            {
                ConsoleAchievementTracker.Dispose();
                ConsoleAchievementTracker = null;
            }
            
			if(SeasonAchievementTracker != null)
			{
				SeasonAchievementTracker.Dispose();
				SeasonAchievementTracker = null;
			}

            if (_aiPitcherSubstitutionController != null)
            {
                _aiPitcherSubstitutionController.Dispose();
                _aiPitcherSubstitutionController = null;
            }

            _aiBatterSubstitutionController = null;

            RunnerDispatcher.Dispose();
            RunnerDispatcher = null;

            FielderDispatcher.Dispose();
            FielderDispatcher = null;

        	UmpireDispatcher.Dispose();
            UmpireDispatcher = null;

            RunnerCollection.Dispose();
            RunnerCollection = null;

            FielderCollection.Dispose();
            FielderCollection = null;
            
            UmpireCollection.Dispose();
            UmpireCollection = null;

            _homeUniform.Clear();
            _awayUniform.Clear();
            
            _homeTeamCurrentBatterIndex = 0;
            _awayTeamCurrentBatterIndex = 0;
            
            Inning = 0;
            _currentInningCheat = Inning + 1;
            InningSide = InningSide.Top;
            SetupNewHalfInning = true;
            Outs = 0;

            // Score becomes null here, so reading the score after teardown needs a new Setup.
            Score = null;
            CurrentAtBat = null;
            PickOff = false;
            DuringPickOffPlay = false;
            FieldingMode = true;
            
            _simulationObjects = new List<ISimulationObject>();
            
            BatterBoxes = null;

            // OnUnsetupCompleted is raised only after the destruction requested above has
            // finished.
            StartCoroutine(UnsetupCoroutine());
        }

        IEnumerator UnsetupCoroutine()
        {         
            // HandleObjectsDestruction sets IsDestroying and OnDestructionCompleted clears it.
            // This loop waits one frame at a time for that.
            while (IsDestroying)
            {
                yield return 0;
            }

            OnUnsetupCompleted();
        }

        /// <summary>
        /// Indexed by the enum value, like GetFielderDefaultPosition.
        /// </summary>
        public Transform GetDefenseTransformWithRunnerOn(eDefensePosition defensePosition)
        {
            return _defensePositionsWithRunnerOn[(int)defensePosition];
        }

        public void ResetAnimations()
        {
            OnAnimationReset();
        }
        
        /// <summary>
        /// Receiving side of ResetPlay's RPC. The observer pauses, enters Reset and joins the same
        /// ResetPlay barrier using the sender's flags instead of computing its own.
        /// </summary>
        [RPC]
        void RPC_ResetPlay(bool rpc_NewHalfInning, bool rpc_NewBatter)
        {
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);
            State = eBallGameState.Reset;  
	        MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetPlay, OnResetPlayBarrier, new ResetPlayBarrierData(rpc_NewHalfInning, rpc_NewBatter));
        }

        /// <summary>
        /// Coroutine run between plays. It pauses the simulation, clears the per-play flags and
        /// matches the AI substitution controllers to who controls each side. It waits for a
        /// pitcher if the defense has none, cleans up runners and waits until all are back in sync.
        /// It then starts a new at-bat when needed, tells the other peers, and enters the ResetPlay
        /// barrier that rebuilds objects. SetupNewHalfInning and SetupNewBatter must be settled
        /// before that barrier, because they decide what is destroyed and created.
        /// </summary>
        public IEnumerator ResetPlay()
        {         
            // Pausing the game
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);
            
            State = eBallGameState.Reset;
    		PickOff = false;
    		DuringPickOffPlay = false;
            WasBallPitched = false;
            _currentPlayEndTimer = 0;

            // The batter controller exists only while the current offense user is AI. It is
            // checked on every reset against that user's device.
            if(GlobalData.GameSetup.GetUserOffense().Device == Device.Ai)
            {
                if(_aiBatterSubstitutionController == null)
                {
                    _aiBatterSubstitutionController = new AIBatterSubstitionController();                   
                }
            }
            else
            {
                if(_aiBatterSubstitutionController != null)
                {
                    _aiBatterSubstitutionController.Dispose();
                }

                _aiBatterSubstitutionController = null;
            }

            if (GlobalData.GameSetup.GetUserDefense().Device == Device.Ai)
            {
                if(_aiPitcherSubstitutionController == null)
                {
                    _aiPitcherSubstitutionController = new AIPitcherSubstitutionController();
                }
            }
            else
            {           
                if(_aiPitcherSubstitutionController != null)
                {
                    _aiPitcherSubstitutionController.Dispose();
                }
                
                _aiPitcherSubstitutionController = null;
            }
            
            // With no pitcher entry, OnNeedToForcePitcherSelect asks for one. The coroutine then
            // polls each frame until GetCurrentPitcherEntry returns an entry, for example after
            // ReplacePitcher, and waits one more second.
            if (GetCurrentPitcherEntry() == null)
            {
                OnNeedToForcePitcherSelect();

                while (GetCurrentPitcherEntry() == null)
                {
                    yield return new WaitForEndOfFrame();
                }

                yield return new WaitForSeconds(1f);
            }

    		// These values describe only the play that just ended. A stale HitType or
    		// _deadBallType would make WasBallHit, IsBallFoul and CheckPlayEnd report the old
    		// play.
    		_currentPlayOutCount = 0;
    		_deadBallType = eDeadBallType.None;
            HitType = eHitType.None;
            StealAttemptOngoing = false;
            WasPitchCaught = false;
            WasBallTouchedByFielder = false;
    		InfieldFlyCalled = false;
    		
    		// Cleaning all runners
            RunnerDispatcher.CleanupRunners(SetupNewHalfInning);

            bool IsOutOfSync;

            // The scan restarts from the first runner after each waited frame. The loop ends only
            // after a full pass finds no runner out of sync.
            do
            {
                IsOutOfSync = false;

                foreach (Runner runner in RunnerCollection)
                {

                    // wait for a runner to sync to the next idle (outside of the out of play positions)
                    if (runner.IsOutOfSync)
                    {
                        IsOutOfSync = true;
                        yield return 0;
                        break;
                    }
                }
            } while (IsOutOfSync);

            // Computed after the cleanup above. A completed at-bat, a missing at-bat or a pending
            // half-inning each start a new at-bat here.
            SetupNewBatter = IsNewAtBatRequired;

            if (SetupNewBatter)
            {
                InitNextAtBat();
            }

            // Only the sending peer relays its flags. Observers get them through RPC_ResetPlay, so
            // both sides enter the barrier with the same values.
            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
            {
                networkView.RPC("RPC_ResetPlay", RPCMode.Others, SetupNewHalfInning, SetupNewBatter);
            }
            
	        MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetPlay, OnResetPlayBarrier, new ResetPlayBarrierData(SetupNewHalfInning, SetupNewBatter));			

			// Forces a garbage collection on memory heap
			// Does not guarantee that GC.Collect will recover all possible memory
            System.GC.Collect();
        }
        
        /// <summary>
        /// Runs after every peer has reached the ResetPlay barrier. It destroys the inactive
        /// runners (and, on a new half-inning, the ball, fielders and umpires) and recomputes the
        /// observer flag for the new offense. On a half-inning change it allocates new view IDs.
        /// Finally it queues creation of whatever the flags ask for.
        /// </summary>
        void OnResetPlayBarrier(object o)
        {
            ResetPlayBarrierData data = (ResetPlayBarrierData)o;
			HandleObjectsDestruction(false, data.NewHalfInning);

			// Uses the observer flag of the half-inning that just ended, before it is recomputed
			// below. HandleObjectsCreation queues a new network input for the new half-inning.
			if (data.NewHalfInning && IsNetworkObserver)
			{
				Network.Destroy(ManagerSingleton<MultiplayerManager>.Instance.NetworkInput.gameObject);
			}
			
            IsNetworkObserver = GlobalData.GameSetup.GetUserOffense().Device == Device.NetworkDevice;
			
			if (data.NewHalfInning)
			{
				GenerateNetworkViewIDs();
			}
			
			HandleObjectsCreation(false, data.NewHalfInning, data.NewBatter);
			
			// If nothing was queued for creation, PlayerFactory is idle and the ResetReady barrier
			// is requested here. Otherwise OnCreationCompleted or OnDestructionCompleted requests
			// it.
			if (!ManagerSingleton<PlayerFactory>.Instance.IsActive)
			{
				MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetReady, OnResetReadyBarrier);
			}
        }

        /// <summary>
        /// These two flags bracket PlayerFactory requests. IsCreating runs from
        /// HandleObjectsCreation until OnCreationCompleted, and IsDestroying from
        /// HandleObjectsDestruction until OnDestructionCompleted. Each completion callback checks
        /// the other flag.
        /// </summary>
        public bool IsCreating { get; set; }
        bool IsDestroying { get; set; }

        /// <summary>
        /// Builds one CreationInfo per type to spawn: a runner for a new batter; four umpires, one
        /// fielder per defense position, the ball and (online) a network input for a new
        /// half-inning; four bases and a dropped bat for a new game. Nothing is requested when all
        /// three flags are false.
        /// </summary>
        void HandleObjectsCreation(bool newGame, bool newHalfInning, bool newBatter)
        {
            Dictionary<Type, CreationInfo> creationData = new Dictionary<Type, CreationInfo>();
            // The last CreationInfo argument is a locality flag. The runner, umpires, fielders and
            // ball use whether the offense is local, the network input uses whether the defense is
            // local, and the bases and bat pass true.
            bool isOffenseLocal = GlobalData.GameSetup.GetUserOffense().Device != Device.NetworkDevice;
			bool isDefenseLocal = GlobalData.GameSetup.GetUserDefense().Device != Device.NetworkDevice;
            
            if (newBatter)
            {
                creationData.Add(typeof(Runner), new CreationInfo(typeof(Runner), 1, isOffenseLocal));
            }

        	if (newHalfInning)
            {
                creationData.Add(typeof(Umpire), new CreationInfo(typeof(Umpire), 4, isOffenseLocal));
                creationData.Add(typeof(Fielder), new CreationInfo(typeof(Fielder), (int)eDefensePosition.ke_Count, isOffenseLocal));
                creationData.Add(typeof(Baseball), new CreationInfo(typeof(Baseball), 1, isOffenseLocal));

		        if (MultiplayerManager.IsOnlineGame)
		        {
    		        // Add a network input to the instance creation queue
			        creationData.Add(typeof(NetworkInput), new CreationInfo(typeof(NetworkInput), 1, isDefenseLocal));
		        }

            }

        	if (newGame)
        	{
                creationData.Add(typeof(Base), new CreationInfo(typeof(Base), 4, true));
                creationData.Add(typeof(BaseballBatDrop), new CreationInfo(typeof(BaseballBatDrop), 1, true));
        	}
        	            
            if (creationData.Count > 0)
            {
                // IsCreating is set before the request, so OnDestructionCompleted does not request
                // ResetReady while objects are still being made.
                IsCreating = true;
                ManagerSingleton<PlayerFactory>.Instance.CreateInstances(transform, creationData, OnObjectsCreatedBarrier);
            }
        }

        /// <summary>
        /// PlayerFactory calls this with the same dictionary. Bases are numbered in creation order:
        /// the i-th created base becomes eThrowLocation i and is placed at _basePositions[i], so
        /// GetThrowLocation can index Bases by eThrowLocation.
        /// </summary>
        void OnObjectsCreatedBarrier(Dictionary<Type, CreationInfo> creationData)
        {
            if (creationData.ContainsKey(typeof(Base)))
            {
                // Sort the bases
                CreationInfo createInfo = creationData[typeof(Base)];
                Bases = new Base[4];

                int sortedBase = 0;

                foreach (var @base in createInfo.GetCreatedObjects<Base>())
                {
                    @base.Type = (eThrowLocation)sortedBase;
                    @base.Init(_basePositions[sortedBase].position);
                    Bases[sortedBase] = @base;
                    sortedBase++;
                }

                // The batter boxes are laid out around the base typed as home plate, so they need
                // the sorted array above.
                BatterBoxes = new BatterBoxes(Bases[(int)eThrowLocation.ke_HomePlate].transform, _fieldDimensionConstants);
            }

            // The rest of the setup waits on fonts and spreads work over frames, so it continues
            // in a coroutine.
            StartCoroutine(OnObjectsCreatedBarrierCoro(creationData));
        }
        
        IEnumerator OnObjectsCreatedBarrierCoro(Dictionary<Type, CreationInfo> creationData)
        {
            // The collections are created only for a new game. On resets the existing ones receive
            // the new objects.
            if (State == eBallGameState.Instantiation)
            {
                FielderCollection = new FielderCollection(_executor);
                RunnerCollection = new RunnerCollection(_executor);
                UmpireCollection = new UmpireCollection(_executor);
            }

            if (creationData.ContainsKey(typeof(Runner)))
            {
                CreationInfo createInfo = creationData[typeof(Runner)];

                // AsyncPrepareFont is called again on each iteration and its enumerator is stepped
                // once. The loop waits a frame while MoveNext reports more work, so the offense
                // uniform text is prepared before SetPlayerData.
                while (ManagerSingleton<UniformTextRenderer>.Instance.AsyncPrepareFont(OffenseUniform).MoveNext())
                {
                    yield return new WaitForEndOfFrame();
                }

                yield return 0;
                
                Runner runner = createInfo.CreatedObjects[0] as Runner;
                // The new runner gets the entry at the offense's current batting-order index, the
                // offense uniform and the offense side.
                runner.SetPlayerData(GetCurrentBatterEntry(), OffenseUniform, GetOffenseSide());
            }

            if (creationData.ContainsKey(typeof(Baseball)))
            {
                CreationInfo createInfo = creationData[typeof(Baseball)];
                Baseball = createInfo.CreatedObjects[0] as Baseball;
            }

            if (creationData.ContainsKey(typeof(Fielder)))
            {
                CreationInfo createInfo = creationData[typeof(Fielder)];
                List<Fielder> fielders = createInfo.GetCreatedObjects<Fielder>();
                FielderCollection.SetFielders(fielders);
                        
                while (ManagerSingleton<UniformTextRenderer>.Instance.AsyncPrepareFont(DefenseUniform).MoveNext())
                {
                    yield return new WaitForEndOfFrame();
                }

                // One frame is yielded before each fielder, which spreads the setup over
                // eDefensePosition.ke_Count frames. Fielder i gets the lineup entry of position i,
                // so the creation order must match the enum order.
                for (int i = 0; i < (int)eDefensePosition.ke_Count; i++)
                {
                    yield return 0;
                    
                    Fielder fielder = fielders[i];
                    
                    // Setup data on the fielder
                    fielder.SetPlayerData(GetDefenseLineup().GetCurrentFielderEntry((eDefensePosition)i), DefenseUniform, 
                        GetDefenseSide());
                }
            }

            if (creationData.ContainsKey(typeof(BaseballBatDrop)))
            {
                CreationInfo createInfo = creationData[typeof(BaseballBatDrop)];
                DroppedBat = createInfo.CreatedObjects[0] as BaseballBatDrop;
            }

            if (creationData.ContainsKey(typeof(Umpire)))
            {
                CreationInfo createInfo = creationData[typeof(Umpire)];
                List<Umpire> umpires = createInfo.GetCreatedObjects<Umpire>();
                UmpireCollection.SetUmpires(umpires);
            }
            
            // Notify this object that the instantiation is completed for all data
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ObjectsCreated, 
                                          OnObjectsCreated, creationData);
        }
        
        /// <summary>
        /// Runs after every peer has reached the ObjectsCreated barrier. On a new game it builds
        /// the three dispatchers. It then registers the created objects with the simulation list
        /// and the collections, turns on animation network syncing in online games, and finally
        /// calls OnCreationCompleted.
        /// </summary>
        void OnObjectsCreated(object data)
        {   
            Dictionary<Type, CreationInfo> creationData = (Dictionary<Type, CreationInfo>)data;
            if (State == eBallGameState.Instantiation)
            {
                FielderDispatcher = new FielderDispatcher(_executor, FielderCollection, _defenseDefaultPositions);
                RunnerDispatcher = new RunnerDispatcher(_executor, RunnerCollection, _officialScorer);
                // The umpire dispatcher receives the XZ positions of base slots 3 and 0 from
                // _basePositions, with the umpire constants and default transforms.
                UmpireDispatcher = new UmpireDispatcher(_executor, UmpireCollection, _defaultUmpireTransforms, _umpireconstants, _basePositions[3].position.ToVector2XZ(), _basePositions[0].position.ToVector2XZ());
            }
                
            if (creationData.ContainsKey(typeof(BaseballBatDrop)))
            {
                DroppedBat.Reset();
            }

            if (creationData.ContainsKey(typeof(Baseball)))
            {
                CreationInfo createInfo = creationData[typeof(Baseball)];
                 
                Baseball.Init(_executor);                           
                _simulationObjects.Add(Baseball);
            }

            if (creationData.ContainsKey(typeof(Runner)))
            {
                CreationInfo createInfo = creationData[typeof(Runner)];
                Runner runner = createInfo.CreatedObjects[0] as Runner;

                if (MultiplayerManager.IsOnlineGame)
                {
                    runner.Mecanim.networkEnabled = true;
                }
                
                // Registered with the collection only after the barrier. On a reset the new batter
                // thereby becomes the last active runner, which CurrentBatter returns.
                RunnerCollection.AddRunner(runner);
                _simulationObjects.Add(runner);
            }

            if (creationData.ContainsKey(typeof(Fielder)))
            {
                CreationInfo createInfo = creationData[typeof(Fielder)];
                List<Fielder> fielders = createInfo.GetCreatedObjects<Fielder>();

                foreach (Fielder fielder in fielders)
                {
                    if (MultiplayerManager.IsOnlineGame)
                    {
                        fielder.Mecanim.networkEnabled = true;
                    }

                    _simulationObjects.Add(fielder);
                }

                // Init Fielders
                if (FielderDispatcher != null)
                {
                    // The dispatcher exists from the first creation on, since it is built above
                    // when State is Instantiation.
                    FielderDispatcher.Init();
                }
            }

            if (creationData.ContainsKey(typeof(Umpire)))
            {
                CreationInfo createInfo = creationData[typeof(Umpire)];
                List<Umpire> umpires = createInfo.GetCreatedObjects<Umpire>();

                if (MultiplayerManager.IsOnlineGame)
                {
                    foreach (Umpire umpire in umpires)
                    {
                        umpire.Mecanim.networkEnabled = true;
                    }
                }
            }

            OnCreationCompleted();
        }
        
        /// <summary>
        /// If a destruction is still running, nothing is done here, and OnDestructionCompleted
        /// requests the ResetReady barrier instead. Otherwise a new game raises OnSetupCompleted,
        /// plays the crowd sound and unpauses, while a reset keeps the simulation paused and
        /// requests ResetReady.
        /// </summary>
        void OnCreationCompleted()
        {
            if (!IsDestroying)
            {
                if (State == eBallGameState.Instantiation)
                {
                    OnSetupCompleted();

                    ManagerSingleton<AudioScripts>.Instance.CrowdDefaultLowSound.Play();

                    //this pause will allow Clients to have their animations set _before_ the game starts.
                    ManagerSingleton<SimulationManager>.Instance.SetPause(false);
                }
                else if (State == eBallGameState.Reset)
                {
                    // the pause will wait for all to sync before resuming for Master
                    ManagerSingleton<SimulationManager>.Instance.SetPause(true);                    
                    MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetReady, OnResetReadyBarrier);
                }
            }
            // Cleared even when the branches are skipped, so a later OnDestructionCompleted sees
            // creation as finished.
            IsCreating = false;
        }
        
        /// <summary>
        /// Collects what to destroy and hands it to PlayerFactory in one batch: the inactive
        /// runners on every call; the ball, fielders and umpires on game end or a new half-inning;
        /// the bases and dropped bat on game end. Each object is removed from its collection and
        /// from _simulationObjects first, so CheckPlayEnd no longer queries it.
        /// </summary>
        void HandleObjectsDestruction(bool gameEnd, bool newHalfInning)
        {
            List<MonoBehaviour> instancesToDestroy = new List<MonoBehaviour>();
						
            List<Runner> runnersInactiveRunners = RunnerCollection.InactiveRunners.List();
            foreach (Runner inactiveRunner in runnersInactiveRunners)
            {
                RunnerCollection.RemoveRunner(inactiveRunner);
                _simulationObjects.Remove(inactiveRunner);
                instancesToDestroy.Add(inactiveRunner);
            }
            
            if (gameEnd || newHalfInning)
            {
                // The ball is detached from any parent and disposed before it is queued. Baseball
                // stays null until a new one is created.
                Baseball.transform.parent = null;
                Baseball.Dispose();
                _simulationObjects.Remove(Baseball);
                instancesToDestroy.Add(Baseball);
                Baseball = null;

                List<Fielder> fielders = FielderCollection.ClearFielders();
                foreach (Fielder fielder in fielders)
                {
                    _simulationObjects.Remove(fielder);
                    instancesToDestroy.Add(fielder);
                }

            	List<Umpire> umpires = UmpireCollection.ClearUmpires();
            	foreach (Umpire umpire in umpires)
            	{
            		instancesToDestroy.Add(umpire);
            	}
            }

            if (gameEnd)
            {	
                foreach (Base ball in Bases)
                {
                    instancesToDestroy.Add(ball);
                }

                instancesToDestroy.Add(DroppedBat);
                DroppedBat = null;
                Bases = null;
            }
                        
            // IsDestroying is set only when something is queued, so an empty batch does not hold
            // up UnsetupCoroutine or OnCreationCompleted.
            if (instancesToDestroy.Count > 0)
            {
                IsDestroying = true;
                ManagerSingleton<PlayerFactory>.Instance.DestroyInstances(instancesToDestroy, OnDestructionCompleted);
            }
        }
        
        /// <summary>
        /// For a reset with no creation in progress, this callback requests the ResetReady barrier.
        /// </summary>
        void OnDestructionCompleted()
        {
            if (!IsCreating && State == eBallGameState.Reset)
            {
                MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetReady, OnResetReadyBarrier);
            }

            IsDestroying = false;
        }
        /// <summary>
        /// ResetReady leads to the OnPlayReset barrier, and only that barrier starts
        /// ResetAnimationsThenEverythingElse, so all peers reset animations at the same step.
        /// </summary>
        void OnResetReadyBarrier(object o)
        {
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.OnPlayReset, OnPlayResetBarrier);
        }

        void OnPlayResetBarrier(object o)
        {
            StartCoroutine(ResetAnimationsThenEverythingElse());
        }

        /// <summary>
        /// Final reset step. OnAnimationReset puts animations back to idle, one frame passes, then
        /// OnPlayReset is raised with the half-inning and batter flags and the simulation resumes.
        /// After the intro wipe only the intro flag is cleared. After a normal reset both setup
        /// flags are cleared, fielding mode is turned off and the bat is reset.
        /// </summary>
        public IEnumerator ResetAnimationsThenEverythingElse()
        {
            // this forces all animations to reset to their idle states
            OnAnimationReset();

            //wait a step just in case something needs to handle the first step of this eg: Player
            yield return 0;

            if(_usingScreenWipeForIntro)
            {
                //if playing outro, don't need extra waits/frames, simulate should be paused after leaving game UI
                //this else statement is to stop this function from running twice, first time(screenwipe in) is intro state
                //second time (screenwipe out) is outro and we just want to kill this part and go to screenSwitch
                _usingScreenWipeForIntro = false;
                // The setup flags stay set in this branch. IntroWipeScreenReset clears
                // SetupNewHalfInning when the outro wipe is enabled.
                OnPlayReset(SetupNewHalfInning, SetupNewBatter);

                ManagerSingleton<SimulationManager>.Instance.SetPause(false);
            }
            else
            {              
                OnPlayReset(SetupNewHalfInning, SetupNewBatter);

                ManagerSingleton<SimulationManager>.Instance.SetPause(false);

                // Cleared after OnPlayReset, so listeners still see which kind of reset this was.
                SetupNewHalfInning = false;
                SetupNewBatter = false;

                // Enable Fielding Mode
                EnableFieldingMode(false, false);

                if (DroppedBat != null)
                {
                    DroppedBat.Reset();
                }
            }
		}
		
		public void DispatchFocusedFielderChanged(Player fielder)
		{
			OnFocusedFielderChanged(fielder);
		}
		
        /// <summary>
        /// PickOff ends at the next catch, while DuringPickOffPlay lasts until ResetPlay.
        /// </summary>
        public void DispatchPickOffIntent()
        {
            PickOff = true;
            DuringPickOffPlay = true;
            OnPickOffIntent();
        }

        /// <summary>
        /// A pick-off throw starts fielding mode. A throw to the pitch-out location also counts as
        /// a ball for the batter.
        /// </summary>
        public void DispatchPickOffPerformed(eThrowLocation location)
        {
            EnableFieldingMode(true, false);
            OnPickOffPerformed(location);

            if (location == eThrowLocation.ke_PitchOut)
            {
                DispatchPitchResult(PlayResult.Ball);
            }
        }
        
        /// <summary>
        /// Applies a foul to the count: a bunted foul is applied as a strike, other fouls as Foul.
        /// The reported change is Strike when the ball was bunted or the count had fewer than two
        /// strikes, and None at two strikes. For example, at 2 strikes a swung foul reports None,
        /// while a bunted foul reports Strike and records an out if the result becomes StrikeOut.
        /// </summary>
        public void DispatchFoulBall()
        {
            bool lLastStrike = CurrentAtBat.Strikes + 1 == 3;
            CurrentAtBat.ApplyPlayResult(WasBallBunted ? PlayResult.Strike : PlayResult.Foul);
            
            // The dead ball is raised before the strike-count change and any strikeout, so
            // listeners see the foul first.
            DispatchBallDead(eDeadBallType.Foul);

            eStrikeCountChange lStrikeCountChange = WasBallBunted || !lLastStrike ? 
                eStrikeCountChange.Strike : eStrikeCountChange.None;

            DispatchStrikeCountChanged(lStrikeCountChange, true, Baseball.PitchData); 

            if (CurrentAtBat.Result == AtBat.AtBatResult.StrikeOut)
            {
                RecordOut(CurrentBatter, eOutType.StrikeOut);
            }
        }
        public void DispatchBallFellInPlay()
        {
            OnBallFellInPlay();
        }

        public void NotifyPitchMotionStarted()
        {
            OnPitchMotionStarted();
        }

        /// <summary>
        /// Sets WasBallPitched, which closes the substitution window in IsValidSubstitutionTiming
        /// until ResetPlay clears it.
        /// </summary>
        public void DispatchBallPitched()
        {
            WasBallPitched = true;
            _onBallPitched();
        }

        public void DispatchBallThrownAttempt(Fielder thrower, Fielder receiver, eThrowLocation location, float catchTime, eThrowType throwType )
        {
            // FielderDispatcher decides whether the receiver will catch the throw, and that result
            // is what OnBallThrownAttempt reports.
            bool willBeReceived = FielderDispatcher.OnBallThrown(receiver, location, catchTime);
            OnBallThrownAttempt(thrower, receiver, throwType, willBeReceived, catchTime);
        }
        public void DispatchBallThrown()
        {
            _onBallThrown();
        }

        /// <summary>
        /// Records the hit type, then applies BallInPlay to the at-bat only when no foul trigger is
        /// active; fouls are applied by DispatchFoulBall. It informs the fielders and then the
        /// runners, raises OnBallHit and switches to fielding mode.
        /// </summary>
        public void DispatchBallHit(eHitType hitType)
        {
 			HitType = hitType;

			//only apply foulballs at this point, other results are applied later
			if(Baseball.FoulTrigger == eFoulTrigger.None)
			{
				CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);
			}

			FielderDispatcher.OnBallHit(hitType);
            RunnerDispatcher.OnBallHit(hitType);

            OnBallHit(HitType);

            EnableFieldingMode(true, false);
        }

        public void DispatchPitchStarted()
        {
            OnPitchStarted();
        }

        public void DispatchPitch(PitchData pitch)
        {
            Baseball.PitchData = pitch;
            OnPitch(pitch);
        }

        /// <summary>
        /// The dead ball is raised first in both cases. If the batter swung, the pitch is a strike
        /// through DispatchPitchResult, which can end the at-bat with a strikeout. Otherwise the
        /// at-bat gets HitByPitch and an offense event is raised.
        /// </summary>
        public void DispatchHitByPitch()
        {
            DispatchBallDead(eDeadBallType.HitByPitch);

            PlayResult hitByPitchResult;

            if (CurrentBatter.Swung)
            {
                hitByPitchResult = PlayResult.Strike;
                DispatchPitchResult(hitByPitchResult);
            }
            else
            {
                hitByPitchResult = PlayResult.HitByPitch;
                CurrentAtBat.ApplyPlayResult(hitByPitchResult);
                DispatchOffenseEvent(eOffenseEvent.HitByPitch);
            }
        }
        
        /* Just for announcer triggers */
        public void DispatchBatterReachedNewBase(eBaseType baseType)
        {
            // Maps the base the batter reached to a hit kind for the announcer: first base gives
            // Single, home plate gives HomeRun, and any other value gives None.
            eOffenseEvent offenseEvent;
            switch(baseType)
            {
                case eBaseType.ke_FirstBase: offenseEvent = eOffenseEvent.Single;
                    break;
                case eBaseType.ke_SecondBase: offenseEvent = eOffenseEvent.Double;
                    break;
                case eBaseType.ke_ThirdBase: offenseEvent = eOffenseEvent.Triple;
                    break;
                case eBaseType.ke_HomePlate: offenseEvent = eOffenseEvent.HomeRun;
                    break;
                default: offenseEvent = eOffenseEvent.None;
                    break;
            }

            DispatchOffenseEvent(offenseEvent);
        }

        /// <summary>
        /// Home runs and ground-rule doubles each mark the ball dead with their own type before
        /// raising the offense event.
        /// </summary>
        public void DispatchHomeRun()
        {
            DispatchBallDead(eDeadBallType.HomeRun);

            DispatchOffenseEvent(eOffenseEvent.HomeRun);
        }

        public void DispatchGroundRuleDouble()
        {
            DispatchBallDead(eDeadBallType.GroundRuleDouble);
			
            DispatchOffenseEvent(eOffenseEvent.GroundRuleDouble);
        }

        /// <summary>
        /// Apart from ResetPlay's clear, this is the only writer of _deadBallType.
        /// </summary>
        void DispatchBallDead(eDeadBallType deadBallType)
        {
            _deadBallType = deadBallType;
            OnBallDead(_deadBallType);
        }

        /// <summary>
        /// The batter is ruled out and the out recorded before OnInfieldFly is raised, so listeners
        /// see the updated out count.
        /// </summary>
        public void DispatchInfieldFlyRule()
        {
            InfieldFlyCalled = true;
            RecordOut(CurrentBatter, eOutType.InfieldFlyOut);
            OnInfieldFly();
        }

        public void DispatchIntroStarted()
        {
            OnIntroStarted();
        }

        public void DispatchOutroStarted()
        {
            OnOutroStarted();
        }
		public void DispatchGameResultsSaved()
		{
			OnOutroGameResultsSaved();
		}
        public void DispatchOutroDone()
        {
            OnOutroDone();
        }

        public void DispatchBetweenHalfInningStarted()
        {
            OnBetweenHalfInningStarted();
        }   

        public void DispatchOnAiPitcherSelect(PlayerData playerToUse)
        {
            OnAiPitcherSelect(playerToUse);
        }

        public void DispatchOnForceAIPitcherSelect()
        {
            OnForceAIPitcherSelect();
        }

        public void DispatchOnAiBatterSelect(PlayerData playerToUse)
        {
            OnAiBatterSelect(playerToUse);
        }

        public void DispatchAiBatterReadyToListen()
        {
            OnAiBatterReadyToListen();
        }

        /// <summary>
        /// The pitch is called at once unless the batter is mid-swing without a swing registered;
        /// in that case OnBatterSwung or OnBatterCheckedSwing calls it later. During a steal, a
        /// caught pitch also starts fielding mode with the steal flag.
        /// </summary>
        public void DispatchPitchCaught(Fielder ballCatcher, float catchTime)
        {
            WasPitchCaught = true;
            
            if (CurrentBatter.Swung || CurrentBatter.BattingState != BattingState.Swinging)
            {
                OnReadyToCallPitch();
            }
            
            if (StealAttemptOngoing)
            {
                EnableFieldingMode(true, true);
            }

            OnPitchCaught();
        }

        public void OnReadyToCallPitch()
        {
            // Does nothing until the pitch has been caught, so a swing reported before the catch
            // does not call the pitch.
            if (WasPitchCaught)
            {
                PlayResult pitchResult;

                // Strike if the batter swung, the ball passed through the strike zone, or the
                // always-strikes toggle is on; otherwise ball.
                if (CurrentBatter.Swung || Baseball.EnteredStrikeZone || AlwaysThrowStrikes)
                {
                    pitchResult = PlayResult.Strike;
                }
                else
                {
                    pitchResult = PlayResult.Ball;
                }

                DispatchPitchResult(pitchResult);
            }
        }

        public void OnBatterSwung()
        {
            OnReadyToCallPitch();
        }

        public void OnBatterCheckedSwing()
        {
            OnReadyToCallPitch();
        }

        #region Plays and Attempts

        /// <summary>
        /// Clears the pick-off flag and marks the ball touched, which can cancel a pending foul. It
        /// then gives the ball to the catcher and informs the fielders before raising OnBallCaught.
        /// </summary>
        public void DispatchBallCaught(Fielder ballCatcher, float catchTime)
        {
            if (PickOff)
            {
                PickOff = false;
            }

            OnBallTouched(true);
            
            Baseball.Catch(ballCatcher, catchTime);

            FielderDispatcher.OnBallCaught(ballCatcher, ballCatcher.Catch);
            OnBallCaught(ballCatcher, new CatchInfo(ballCatcher.Catch));
        }

        public void DispatchCatchEnded(Fielder ballCatcher)
        {
            OnBallCatchEnded(ballCatcher);
        }

        /// <summary>
        /// A foul trigger that has not yet become a dead foul is cancelled, and the at-bat becomes
        /// a ball in play, in two cases. One is when the ball is caught. The other is when it is
        /// only touched but the trigger came from crossing the first- or third-base line.
        /// </summary>
        void OnBallTouched(bool caught)
        {
            WasBallTouchedByFielder = true;
			
			// if it's foul and we touch it, revert state
			if (Baseball.FoulTrigger != eFoulTrigger.None && !IsBallFoul)
			{
                if (caught || (Baseball.FoulTrigger == eFoulTrigger.CrossFirstBaseLine || Baseball.FoulTrigger == eFoulTrigger.CrossThirdBaseLine))
				{
					Baseball.CancelFoulTrigger();
					CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);
				}
			}
        }

        /// <summary>
        /// ballTouched false covers a drop where the fielder never touched the ball, so neither the
        /// touch flag nor the ball drop is applied. An error is charged to the fielder's lineup
        /// entry before the listeners, the fielder and both dispatchers are told.
        /// </summary>
        public void DispatchCatchFailed(Fielder fielder, bool ballTouched, bool isError)
        {
            // sometimes dropping the ball doesn't mean touching it
            if (ballTouched)
            {
                OnBallTouched(false);
                Baseball.OnDropped(fielder);
            }

            if (isError)
            {
                _officialScorer.RecordError(fielder.LineupEntry);
            }

            OnCatchFailed(fielder);
            fielder.OnCatchFailed(isError);
            FielderDispatcher.OnCatchFailed();
            RunnerDispatcher.OnCatchFailed();
        }

        public void DispatchBasesBallArrivalTimes()
        {
            OnBasesBallArrivelTimes();
        }

        /// <summary>
        /// With steal true, OnStealAttempt follows and names the type of the base the runner is
        /// heading to.
        /// </summary>
        public void DispatchRunToNextBase(Runner runner, bool InputDriven, bool steal = false)
        {
            OnRunToNextBase(runner, InputDriven, steal);

            if (steal)
            {
                OnStealAttempt(runner.NextBase.BaseType, runner);
            }
        }

        public void DispatchReturnToPreviousBase(Runner runner, eThrowLocation location, bool InputDriven = false)
        {
            OnReturnToPreviousBase(runner, location, InputDriven);
        }

        /// <summary>
        /// Runs are scored first so GetGameOverType sees the new totals. If the game is decided,
        /// for example by a mercy lead or a walk-off, EndPlay is called at once; it checks again
        /// and ends the game.
        /// </summary>
        public void DispatchRunScored(List<RunInfo> runsInfo)
        {
			_officialScorer.ScoreRuns(runsInfo);
			
            OnRunScored(runsInfo.Count);
				
			//end game if mercy rule has been met
            eGameOverType gameOverType = GetGameOverType();
            
			if (gameOverType != eGameOverType.GameIsNotOver)
            {
                EndPlay();
            }
        }
        #endregion

        /// <summary>
        /// Applies a called ball or strike to the at-bat and reports it to the strike-count
        /// listeners. If the at-bat is complete, it records a strikeout or raises a Walk event, and
        /// then raises OnPitchResult.
        /// </summary>
        void DispatchPitchResult(PlayResult pitchResult)
        {
            CurrentAtBat.ApplyPlayResult(pitchResult);            
            // Any result other than Strike is reported as a Ball change, including the pitch-out
            // Ball from DispatchPickOffPerformed.
            DispatchStrikeCountChanged(pitchResult == PlayResult.Strike ? eStrikeCountChange.Strike : eStrikeCountChange.Ball, false, Baseball.PitchData);

            if (CurrentAtBat.IsAtBatComplete())
            {
                if (CurrentAtBat.Result == AtBat.AtBatResult.StrikeOut)
                {
                    RecordOut(CurrentBatter, eOutType.StrikeOut);
                }
                else if (CurrentAtBat.Result == AtBat.AtBatResult.Walk)
                {
                    DispatchOffenseEvent(eOffenseEvent.Walk);
                }
            }

            OnPitchResult(pitchResult);
        }
        #region Steal handling
        /// <summary>
        /// Marks a steal as in progress, so a caught pitch starts fielding mode, then reports the
        /// runner's run with the steal flag.
        /// </summary>
        public void DispatchStealAttempt(eBaseType baseType, Runner runner, bool inputDriven)
        {
            StealAttemptOngoing = true;
            
            DispatchRunToNextBase(runner, inputDriven, true);
        }

        /// <summary>
        /// Acts only when the mode changes, so repeated calls with the same value raise nothing.
        /// Listeners receive 0 as the second argument when fielding starts for a steal, and -1 in
        /// every other case.
        /// </summary>
        public void EnableFieldingMode(bool enable, bool stealing)
        {
            if (enable != FieldingMode)
            {
                FieldingMode = enable;

                if (enable && stealing)
                {
                    OnFieldingModeEnabled(FieldingMode, 0);
                }
                else
                {
                    OnFieldingModeEnabled(FieldingMode, -1);
                }

                // Only the sending peer forwards the change. RPC_EnableFieldingMode calls back in
                // here on observers, where IsNetworkObserver stops a second broadcast.
                if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
                {
                    networkView.RPC("RPC_EnableFieldingMode", RPCMode.Others, enable, false);
                }
            }
        }

        [RPC]
        void RPC_EnableFieldingMode(bool enable, bool stealing)
        {
            EnableFieldingMode(enable, stealing);
        }

		public void DispatchSeasonAchievementReached(eTeam team)
		{
            OnSeasonAchievementReached(team);
		}

        #endregion

        /// <summary>
        /// Outs counts the whole half-inning, and _currentPlayOutCount only this play. For example,
        /// a double play reports 1 and then 2 in successive OnOut calls.
        /// </summary>
        public void RecordOut(Runner runner, eOutType outType)
        {
            Outs++;

            _currentPlayOutCount++;

            OnOut(runner, outType, _currentPlayOutCount);
        }

        public void DispatchRunnerTouchedBase(Runner runner, eBaseType baseType)
		{
			OnRunnerTouchedBase(runner, baseType);
		}
		
        public void SafeRunner(Runner runner, eBaseType baseType)
        {
            OnSafeCall(runner, baseType);
        }

        /// <summary>
        /// Starts an at-bat for the current batter and pitcher, and announces a fresh count with
        /// change None and no pitch data.
        /// </summary>
        public void InitNextAtBat()
        {
            CurrentAtBat = new AtBat(GetCurrentBatter(), GetCurrentPitcher());
            DispatchStrikeCountChanged(eStrikeCountChange.None, false, null);
        }

        void DispatchStrikeCountChanged(eStrikeCountChange change, bool foul, PitchData pitchData)
        {
            _strikeCountDelegate(change, foul, pitchData);
        }

        public bool IsHalfInningOver()
        {
            return Outs >= kOutPerInningSide;
        }
        
        /// <summary>
        /// Mercy applies only in the bottom half: after the third out the away team must lead by 10
        /// or more, before it the home team must. From the last scheduled inning on (Inning + 1
        /// reaching NbInnings), the game also ends when home leads in the bottom, when home leads
        /// after the top's third out, or when home trails after the bottom's third out. For
        /// example, with 9 innings, Inning 8, bottom, home 4 to away 3, the result is NormalEnding.
        /// </summary>
        eGameOverType GetGameOverType()
        {
            int homeTotal = Score.GetTotalTeamRuns(TeamSide.Home);
            int awayTotal = Score.GetTotalTeamRuns(TeamSide.Away);

            if (InningSide == InningSide.Bottom)
            {
                if (IsHalfInningOver())
                {
                    if (awayTotal >= homeTotal + kMercyRuleNumberOfRunsAhead)
                    {
                        return eGameOverType.MercyEnding;
                    }
                }
                else
                {
                    if (homeTotal >= awayTotal + kMercyRuleNumberOfRunsAhead)
                    {
                        return eGameOverType.MercyEnding;
                    }
                }
            }

            if (Inning + 1 >= ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings)
            {
                bool homeIsLastAndWinning = InningSide == InningSide.Bottom && homeTotal > awayTotal;
                bool awayIsLastAndWinning = InningSide == InningSide.Top && IsHalfInningOver() && homeTotal > awayTotal;
                bool homeIsLastAndLosing = InningSide == InningSide.Bottom && IsHalfInningOver() && homeTotal < awayTotal;

                if (homeIsLastAndWinning || awayIsLastAndWinning || homeIsLastAndLosing)
                {
                    return eGameOverType.NormalEnding;
                }

                if (GameContentAcessibilityManager.Instance.IsTrialMode)
                {
                    // In trial mode, a tie after the third out of the last bottom half also ends
                    // the game.
                    if (InningSide == InningSide.Bottom && ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver() && homeTotal == awayTotal)
                    {
                        return eGameOverType.NormalEnding;
                    }
                }
            }

            return eGameOverType.GameIsNotOver;
        }
        
        public Fielder GetFielder(eDefensePosition defensePosition)
        {
            return FielderCollection.Get(defensePosition);
        }

        public Transform GetFielderDefaultPosition(eDefensePosition defensePosition)
        {
            return _defenseDefaultPositions[(int)defensePosition];
        }
       
        /// <summary>
        /// Cutoff and pitch-out map to their fixed locations. Every other value indexes Bases
        /// directly, which relies on the base order set in OnObjectsCreatedBarrier.
        /// </summary>
        public ThrowLocation GetThrowLocation(eThrowLocation throwLocationType)
        {
            ThrowLocation throwLocation = null;

            switch (throwLocationType)
            {
                case eThrowLocation.ke_Cutoff:
                    throwLocation = CutoffLocation;
                    break;

                case eThrowLocation.ke_PitchOut:
                    throwLocation = PitchOutLocation;
                    break;

                default:
                    throwLocation = Bases[(int)throwLocationType];
                    break;
            }

            return throwLocation;
        }

        #region Cutscene handling
        public void DispatchCutsceneEvent(eCutsceneEvent cutsceneEvent, float delay, bool isGranSlam)
        {
            OnCutsceneEvent(cutsceneEvent, delay, isGranSlam);
        }
        #endregion

        /// <summary>
        /// While the intro wipe is in use, the callback with aEndCB false starts Setup before the
        /// listeners hear about it.
        /// </summary>
        public void DispatchScreenWipeAnimationCB(bool aEndCB)
        {
            if(_usingScreenWipeForIntro == true && aEndCB == false)
            {
                Setup();

            }

            OnScreenWipeAnimationCB(aEndCB);
        }

        /// <summary>
        /// Skipped before any Setup and during teardown, since DroppedBat and the fielding state
        /// exist only in between.
        /// </summary>
        public void IntroWipeScreenReset()
        {
            if(State != eBallGameState.Uninitialized && State != eBallGameState.Destruction)
            {
                SetupNewHalfInning = false;
                // Reset Fielding Mode
                EnableFieldingMode(false, false);

                DroppedBat.Reset();
            }
        }

        /// <summary>
        /// Records an intro wipe; for an outro while the intro flag is set, it first resets the
        /// half-inning flag, fielding mode and bat. Listeners receive the stored intro flag, not
        /// the parameter, and the wipe animation plays for aState.
        /// </summary>
        public void DispatchEnableScreenWipeCB(bool aEnable, eWipeState aState, bool aUsingScreenWipeForIntro)
        {
            if(aEnable == true && aUsingScreenWipeForIntro == true)
            {
                if(aState == eWipeState.Intro)
                {
                    _usingScreenWipeForIntro = true;
                }
                else if(aState == eWipeState.Outro)
                {
                    IntroWipeScreenReset();
                }
            }

            EnableScreenWipeCB(aEnable, aState, _usingScreenWipeForIntro);

            ScreenWipe.PlayScreenWipeAnim(aState);
        }

        void DispatchOffenseEvent(eOffenseEvent offenseEvent)
        {
            // Counts the runners in the active, batted-in and retired lists minus one. For
            // example, the batter alone on the active list gives 0, and the batter plus two
            // runners gives 2.
            uint runnersOnBase = (uint)(RunnerCollection.ActiveRunners.Count + RunnerCollection.BattedInRunners.Count + RunnerCollection.RetiredRunners.Count - 1);
            OnOffenseEvent(offenseEvent, CurrentBatter, runnersOnBase);
        }
        #endregion

        #region play control

        /// <summary>
        /// The game timer starts with the first play only; later calls leave it running.
        /// </summary>
        public void StartPlay()
        {
            if (TimerIsStarted() == false)
            {
                StartTimer();
            }

            ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Bat, -1f);
            OnPlayStarted();
        }
        
        /// <summary>
        /// True as soon as any active runner is at that base.
        /// </summary>
        public bool IsRunnerAtLocation(eBaseType baseType)
        {
            bool isRunnerAtLocation = false;

            foreach (Runner _runner in RunnerCollection.ActiveRunners)
            {
                if (_runner.IsAtLocation(baseType))
                {
                    isRunnerAtLocation = true;
                    break;
                }
            }

            return isRunnerAtLocation;
        }

        /// <summary>
        /// Signal all the modules to check if a play is over
        /// </summary>
        public bool CheckPlayEnd()
        {
            bool endPlay = false;
            
            // If a simulation object is not ready, the method returns false at once, unless the
            // ball is foul or the empty-runners condition below held. Otherwise the final line
            // returns true when that condition held, the ball is foul, no hit happened, or the
            // infinite-fielding toggle is off.
            if (!IsBallFoul)
            {
                // foul ball is automatically judged to be end of play
                if (RunnerCollection != null && RunnerCollection.ActiveRunners.Count == 0)
                {
                    //  in case the input process is skip, the ball will never block us
                    if (Baseball.Owner == null)
                    {
                        // No active runners and no ball owner counts as the end of the play. The
                        // timer grows only while this holds and is zeroed while someone holds the
                        // ball.
                        _currentPlayEndTimer += Time.deltaTime;
                        endPlay = true;
                    }
                    else
                    {
                        _currentPlayEndTimer = 0;
                    }
                }
                
                if (!endPlay)
                {
                	foreach (ISimulationObject simulationObj in _simulationObjects)
	                {
	                    if (!simulationObj.IsReadyToEndPlay)
	                    {
	                        return false;
	                    }
	                }
                }
            }
            
            return endPlay || IsBallFoul || !WasBallHit || _infiniteFieldingCheat == false;
        }

        /// <summary>
        /// Hands the play to the official scorer, then checks for game over before touching the
        /// batting order, so a game-ending play does not advance it. When the at-bat finished, the
        /// offense's index moves on and wraps from the last position back to 0, and the pitcher is
        /// marked as having faced a batter. After the third out the half-inning ends.
        /// </summary>
        public void EndPlay()
        {
			_officialScorer.HandlePlayScoring();
			
			//end game if mercy rule has been met, regardless if score was not tallied
            eGameOverType gameOverType = GetGameOverType();
			if (gameOverType != eGameOverType.GameIsNotOver)
            {
                EndGame(gameOverType);
                StopTimer();
                return;
            }

            if (CurrentAtBat.IsAtBatComplete())
            {
                // next batter in the batting order...
                if (InningSide == InningSide.Top)
                {
                    _awayTeamCurrentBatterIndex++;

                    if (_awayTeamCurrentBatterIndex == (int)eOffensePosition.Count)
                    {
                        _awayTeamCurrentBatterIndex = 0;
                    }
                }
                else
                {
                    _homeTeamCurrentBatterIndex++;

                    if (_homeTeamCurrentBatterIndex == (int)eOffensePosition.Count)
                    {
                        _homeTeamCurrentBatterIndex = 0;
                    }
                }

                // From here on, a pitcher change counts as a change after facing a batter, until
                // ReplacePitcher clears the flag.
                CurrentPitcherHasFacedOneBatter = true;
            }
            
            // The flag is also set at the third out, even when the at-bat itself is not complete.
            if (IsHalfInningOver())
            {
                CurrentPitcherHasFacedOneBatter = true;
                EndHalfInning();
            }
        }

        #endregion

        public void DropBat(Runner runner)
        {
            DroppedBat.Drop(runner.transform);
        }
        
        /// <summary>
        /// Only the sending peer relays the reset. The RPC handler calls back in here on observers,
        /// where the guard stops a further relay.
        /// </summary>
        public void ResetDropBat()
        {
            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
            {
                networkView.RPC("RPC_ResetDropBat", RPCMode.Others);
            }

            DroppedBat.Reset();
        }

        [RPC]
        void RPC_ResetDropBat()
        {
            ResetDropBat();
        }

        #region half inning/game end
        /// <summary>
        /// Observer side of ChangeHalfInning. It also flags a new half-inning and drops the at-bat
        /// before swapping sides the same way.
        /// </summary>
        [RPC]
        void RPC_ChangeHalfInning()
        {
            SetupNewHalfInning = true;
            CurrentAtBat = null;
            ChangeHalfInning();
        }
        
        /// <summary>
        /// Flips Top to Bottom, or Bottom to Top with Inning increased. For example, the bottom of
        /// Inning 0 is followed by the top of Inning 1. Outs go back to 0 and OnHalfInningChanged
        /// is raised.
        /// </summary>
        public void ChangeHalfInning()
        {

            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
            {
                networkView.RPC("RPC_ChangeHalfInning", RPCMode.Others);
            }

            if (InningSide == InningSide.Top)
            {
                InningSide = InningSide.Bottom;
            }
            else
            {
                InningSide = InningSide.Top;
                ++Inning;
            }

            #region Cheat
            _currentInningCheat = Inning + 1;
            #endregion

            Outs = 0;
            
            if (OnHalfInningChanged != null)
            {
                OnHalfInningChanged();
            }
        }

        /// <summary>
        /// Waits one second, then shows the mobile batting or pitching controls unless the game is
        /// a demo.
        /// </summary>
        IEnumerator DelayShowHud()
        {
            yield return new WaitForSeconds(1);

            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
            {                
                UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(true);
            }
        }

        [RPC]
        void RPC_EndHalfInning()
        {
            EndHalfInning();
        }

        /// <summary>
        /// Relays to the other peers and adds zero runs to the offense's current inning in the
        /// score. It flags a new half-inning for the next ResetPlay, hides the mobile input and
        /// side camera views outside demo games, and raises OnHalfInningOver.
        /// </summary>
        void EndHalfInning()
        {  
            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
            {
                networkView.RPC("RPC_EndHalfInning", RPCMode.Others);
            }

			Score.AddRunsToInning(0, Inning, GetOffenseSide());
            SetupNewHalfInning = true;

            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
            {
                UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(false);
                UIScreenFactory.HUDMenuViewInstance.SetLeftSideCameraVisibility(false);
                UIScreenFactory.HUDMenuViewInstance.SetRightSideCameraVisibility(false);
            }

            OnHalfInningOver();
        }
        
        /// <summary>
        /// Blocks pausing, adds zero runs for the current offense and inning, lets the scorer close
        /// the game and stores the ending type. Home is the winner only when its total is strictly
        /// higher, so equal totals report Away.
        /// </summary>
        void EndGame(eGameOverType gameEndType)
        {
            IsPauseButtonPressAllowed = false;
            Score.AddRunsToInning(0, Inning, GetOffenseSide());
            _officialScorer.OnGameOver(gameEndType);
            GameOverType = gameEndType;
            TeamSide winner = Score.GetTotalTeamRuns(TeamSide.Home) > Score.GetTotalTeamRuns(TeamSide.Away) ? TeamSide.Home : TeamSide.Away;
            OnGameOver(winner);
        }

        public void DispatchLeaveGame()
        {
            OnLeaveGame();
        }
        #endregion

        #region Line Up
        /// <summary>
        /// Returns null when the offense has no lineup card. Otherwise it returns the entry at that
        /// team's current batting-order index.
        /// </summary>
        public LineupCard.BatterEntry GetCurrentBatterEntry()
        {
            LineupCard.BatterEntry currentBatter = null;

            LineupCard offenseLineup = GetOffenseLineup();
            if (offenseLineup != null)
            {
                currentBatter = offenseLineup.GetCurrentBatterEntry(GetTeamBatterIndex(GetOffenseSide()));
            }

            return currentBatter;
        }

        public LineupCard.PitcherEntry GetCurrentPitcherEntry()
        {
            LineupCard.PitcherEntry currentPitcher = null;

            LineupCard defenseLineup = GetDefenseLineup();
            if (defenseLineup != null)
            {
                currentPitcher = defenseLineup.GetCurrentPitcherEntry();
            }

            return currentPitcher;
        }

        public PlayerData GetCurrentBatter()
        {
            PlayerData batter = null;

            LineupCard.BatterEntry batterEntry = GetCurrentBatterEntry();
            if (batterEntry != null)
            {
                batter = batterEntry.PlayerData;
            }
            return batter;
        }

        public PlayerData GetCurrentPitcher()
        {
            PlayerData pitcher = null;

            LineupCard.PitcherEntry pitcherEntry = GetCurrentPitcherEntry();
            if (pitcherEntry != null)
            {
                pitcher = pitcherEntry.PlayerData;
            }

            return pitcher;
        }

        [RPC]
        void RPC_ReplaceBatter(int playerDataID)
        {
            // Resolves the id sent by ReplaceBatter in the current roster and then replaces the
            // batter locally.
            ReplaceBatter(ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(eRosterType.Current).GetPlayer(playerDataID));
        }

        /// <summary>
        /// Replaces the batter at the offense's current order position and on the running at-bat,
        /// so CurrentAtBat must exist. The RPC sends only the player id.
        /// </summary>
        public void ReplaceBatter(PlayerData replacementBatter)
        {

            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
            {
                networkView.RPC("RPC_ReplaceBatter", RPCMode.Others, replacementBatter.Id);
            }

            int currentBatterIndex = GetTeamBatterIndex(GetOffenseSide());
            LineupCard offenseLineup = GetOffenseLineup();
            offenseLineup.ReplaceBatter(currentBatterIndex, replacementBatter);
            CurrentAtBat.Batter = replacementBatter;

            OnBatterSubstitution();
        }

        [RPC]
        void RPC_ReplacePitcher(int playerDataID)
        {
            ReplacePitcher(ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(eRosterType.Current).GetPlayer(playerDataID));
        }

        /// <summary>
        /// If the defense had no pitcher yet, this fills the empty slot without touching
        /// CurrentAtBat, which ResetPlay creates only after a pitcher exists; listeners receive
        /// true in that case. Either way the new pitcher starts as not having faced a batter.
        /// </summary>
        public void ReplacePitcher(PlayerData replacementPitcher)
        {
            bool immediateReplacement = GetCurrentPitcherEntry() == null;

            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
            {
                networkView.RPC("RPC_ReplacePitcher", RPCMode.Others, replacementPitcher.Id);
            }

            LineupCard defenseLineup = GetDefenseLineup();
            defenseLineup.ReplacePitcher(replacementPitcher);

            if (!immediateReplacement)
            {
                CurrentAtBat.Pitcher = replacementPitcher;
            }

            OnPitcherSubstitution(immediateReplacement);

            CurrentPitcherHasFacedOneBatter = false;
        }

        /// <summary>
        /// In the top half home fields and away bats. These four methods all flip together on
        /// InningSide.
        /// </summary>
        public LineupCard GetDefenseLineup()
        {
            return InningSide == InningSide.Top ? HomeLineupCard : AwayLineupCard;
        }

        public LineupCard GetOffenseLineup()
        {
            return InningSide == InningSide.Top ? AwayLineupCard : HomeLineupCard;
        }

        public TeamSide GetOffenseSide()
        {
            return InningSide == InningSide.Top ? TeamSide.Away : TeamSide.Home;
        }

        public TeamSide GetDefenseSide()
        {
            return InningSide == InningSide.Top ? TeamSide.Home : TeamSide.Away;
        }

        public bool IsHomeTeamPitching()
        {
            return GetDefenseSide() == TeamSide.Home;
        }

        /// <summary>
        /// Returns the stored order index without wrapping. The values stay between 0 and
        /// eOffensePosition.Count minus one because EndPlay wraps them.
        /// </summary>
        public int GetTeamBatterIndex(TeamSide teamSide)
        {
            return teamSide == TeamSide.Home ? _homeTeamCurrentBatterIndex : _awayTeamCurrentBatterIndex;
        }

        #endregion

        #region cheat
        /// <summary>
        /// Sets Outs to the limit and ends the at-bat without RecordOut, so _currentPlayOutCount is
        /// left unchanged and OnOut receives 3 as the count.
        /// </summary>
        [DebugMenuInvoke("End half inning")]
        void EndHalfInningCheat()
        {
            // End half inning without recording any run, etc.
            Outs = kOutPerInningSide;
			CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);
			
            OnOut(CurrentBatter, eOutType.StrikeOut, Outs);
        }
        
        [DebugMenuInvoke("Runner walk")]
        void BaseOnBallCheat()
        {
            // Base on ball
            Fielder pitcher = FielderCollection.Get(eDefensePosition.ke_Pitcher);
            pitcher.SetIdle();
            
            // Applies balls until AtBat.kMaxBallCount is reached, with the pitcher held idle, then
            // raises a Walk event and resets the pitcher.
            while (CurrentAtBat.Balls < AtBat.kMaxBallCount)
            {
                CurrentAtBat.ApplyPlayResult(PlayResult.Ball);
            }

            DispatchOffenseEvent(eOffenseEvent.Walk);
            pitcher.Reset();
        }
        #region Body Type Cheat
        [DebugMenuInvoke("Fixed Player Size Type")]
        void FixedPlayerSizeCheat()
        {
            // Steps to the next body type and wraps past Count back to None.
            _fixedBodyTypeCheat = (eBodyType)(_fixedBodyTypeCheat + 1);

            if (_fixedBodyTypeCheat >= eBodyType.Count)
            {
                _fixedBodyTypeCheat = eBodyType.None;
            }
            
            Debug.Log("FixedPlayerSizeCheat Size : " + _fixedBodyTypeCheat);
        }
        #endregion

        /// <summary>
        /// Adds the away total plus one to the home team's current inning. For example, at 3 to 5
        /// home gains 6 and leads 9 to 5, and the game then ends as a mercy ending.
        /// </summary>
        [DebugMenuInvoke("Home team wins")]
        void HomeTeamWins()
        {
            // Home team gets 1 run more the current score of away team and the game ends
            Score.AddRunsToInning(Score.GetTotalTeamRuns(TeamSide.Away) + 1, Inning, TeamSide.Home);
            
            EndGame(eGameOverType.MercyEnding);
        }

        [DebugMenuInvoke("Away team wins")]
        void AwayTeamWins()
        {
            // Away team gets 1 run more the current score of home team and the game ends
            Score.AddRunsToInning(Score.GetTotalTeamRuns(TeamSide.Home) + 1, Inning, TeamSide.Away); 
            
            EndGame(eGameOverType.MercyEnding);
        }

        [DebugMenuInvoke("HomeRun Cutscene")]
        void HomeRunCutscene()
        {
            CutsceneManager.Instance.StartCutscene(CutsceneType.HomeRun, BallGameModel.Instance.CurrentBatter, 0, true);
        }

        [DebugMenuInvoke("Toggle Infinite Fielding")]
        void ToggleInfiniteFielding()
        {
            _infiniteFieldingCheat = !_infiniteFieldingCheat;
        }

        [DebugMenuInvoke("adding 1 run to away team")]
        void AddOneRunAwayTeam()
        {
            Score.AddRunsToInning(1, Inning, TeamSide.Away);

            // The HUD is updated directly, because adding runs through Score here raises no event.
            UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)BallGameModel.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false);
        }

        [DebugMenuInvoke("adding 1 run to local team")]
        void AddOneRunLocalTeam()
        {
            Score.AddRunsToInning(1, Inning, TeamSide.Home);

            UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)BallGameModel.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true);
        }
        
        [DebugMenuInvoke("Always hit homerun")]
        void ToggleAlwaysHitHomeRun()
        {
            Baseball.AlwaysHitHomeRun = !Baseball.AlwaysHitHomeRun; 
        }

        [DebugMenuInvoke("Always throw strikes")]
        void ToggleAlwaysThrowStrikes()
        {
            AlwaysThrowStrikes = !AlwaysThrowStrikes;
        }
		
        [DebugMenuInvoke("95 HR")]
        void Have95Homerun()
        {
            var cAchievement = GlobalData.Session.MainUser.GameProgress.ConsoleAchievement;
            // Adds the difference between 95 and the current homerun count.
            cAchievement.Stats.BattingResults.IncreaseStat(BattingResults.CumulativeStats.Homerun, 95 - cAchievement.Stats.BattingResults.Homeruns);
        }
		
        [DebugMenuInvoke("990 RBI")]
        void Have990RBI()
        {
            var cAchievement = GlobalData.Session.MainUser.GameProgress.ConsoleAchievement;
            // Adds the difference between 990 and the current pitching strikeout count.
            cAchievement.Stats.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.StrikeOut, 990 - cAchievement.Stats.PitchingResults.StrikeOuts);
        }
		
        [DebugMenuInvoke("3 Grand Slam")]
        void Have3GS()
        {
            var cAchievement = GlobalData.Session.MainUser.GameProgress.ConsoleAchievement;
            cAchievement.Stats.GrandSlamCount = 3;
        }

        [DebugMenuInvoke("IncrementInning")]
        void IncrementInning()
        {
            ++Inning;
            _currentInningCheat = Inning + 1;

            // Only the inning number moves; InningSide stays as it is.
            UIScreenFactory.HUDMenuViewInstance.SetInningCount(Inning, InningSide == InningSide.Top);
        }

        [DebugMenuInvoke("Toggle No AI Fielder Reaction")]
        void ToggleNoAIFielderReaction()
        {
            _noAIFielderReactionCheat = !_noAIFielderReactionCheat;
        }

        public bool NoAIFielderReactionCheat { get { return _noAIFielderReactionCheat; } set { _noAIFielderReactionCheat = value; } }

        #endregion cheat

        #region MULTIPLAYER
        /// <summary>
        /// Puts this object's networkView in the Game group, which GenerateNetworkViewIDs and
        /// OnSetNetworkViewIDBarrier switch off and on.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
    		
            networkView.group = (int)eNetworkGroup.Game;
        }

        /// <summary>
        /// Set in Setup and in every reset barrier. Each RPC-sending method here checks it, so only
        /// non-observers broadcast.
        /// </summary>
        public bool IsNetworkObserver { get; private set; }

        /// <summary>
        /// Only the sending peer allocates IDs. It pauses sending on the Game and Camera groups,
        /// allocates two view IDs and broadcasts them to all peers, itself included, through
        /// MultiplayerManager. SetNetworkViewID then assigns this object's ID and re-enables the
        /// Game group after its barrier.
        /// </summary>
        void GenerateNetworkViewIDs()
        {
            if (MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
            {
                // Disable network syncing
                Network.SetSendingEnabled((int)eNetworkGroup.Game, false);
                Network.SetSendingEnabled((int)eNetworkGroup.Camera, false);

                NetworkViewID viewID = Network.AllocateViewID();
                NetworkViewID playerViewID = Network.AllocateViewID();

                ManagerSingleton<MultiplayerManager>.Instance.networkView.RPC("RPC_SetNetworkViewIDs", RPCMode.All, viewID, playerViewID);
            }
        }

        public void SetNetworkViewID(NetworkViewID viewID)
        {
            networkView.viewID = viewID;
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.SetGameViewID, OnSetNetworkViewIDBarrier);
        }

        void OnSetNetworkViewIDBarrier(object data)
        {
            // Enable network syncing
            Network.SetSendingEnabled((int)eNetworkGroup.Game, true);
        }

        [RPC]
        void RPC_Score_AddRunsToInning(int runs, int inning, int teamSide)
        {
            // The arguments arrive as ints and are cast back to uint and TeamSide.
            Score.AddRunsToInning(runs, (uint)inning, (TeamSide)teamSide);
        }
        
        [RPC]
        void RPC_LineupCard_IncreaseBattingStat(int playerId, int stat, int qty)
        {
            var lineUp = GetOffenseLineup();
            // Batting stats go to the current offense's lineup, and pitching and fielding stats to
            // the current defense's, so they must arrive while the same half-inning is current.
            lineUp.IncreaseBattingStat(lineUp.GetBatterEntryByPlayerId(playerId), (BattingResults.CumulativeStats)stat, qty);
        }

        [RPC]
        void RPC_LineupCard_IncreasePitchingStat(int playerId, int stat, int qty)
        {
            var lineUp = GetDefenseLineup();
            lineUp.IncreasePitchingStat(lineUp.GetPitcherEntryByPlayerId(playerId), (PitchingResults.CumulativeStats)stat, qty);
        }

        [RPC]
        void RPC_LineupCard_IncreaseFieldingStat(int playerId, int stat, int qty)
        {
            var lineUp = GetDefenseLineup();
            lineUp.IncreaseFieldingStat(lineUp.GetPitcherEntryByPlayerId(playerId), (FieldingResults.CumulativeStats)stat, qty);
        }

        #region Ai Difficulty

        /// <summary>
        /// Returns a difficulty value for AI play. The difficulty comes from the CPU option of the
        /// session user found by the main user's device. Each constant applies only when its side
        /// is AI: defense for fielding, diving, throwing and zone, offense for running, close
        /// plays, aggressiveness, steals, swings and the offsets.
        /// </summary>
        public float GetAiDifficultyValue(eDifficultyConstantType difficultyType)
        {
            User currentUser;
            currentUser = GlobalData.Session.MainUser;

            User defenseUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense();
            User offenseUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense();

            if (currentUser != null)
            {
                eAiDifficulty currentDifficulty = GlobalData.Session.FindUser(currentUser.Device).Options.CpuDifficulty;

                switch (difficultyType)
                {
                    case eDifficultyConstantType.eGlobalAiFieldingReactionDelayFactor:
                        if (defenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiFieldingReactionDelay;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiDivingCatchFactor:
                        if (defenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiDivingCatchFactor;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiFieldingSpeedFactor:
                        if (defenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiFieldingSpeedFactor;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiThrowingSpeedFactor:
                        if (defenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiThrowingSpeedFactor;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiBaserunningReactionDelay:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiBaserunningReactionDelay;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiBaserunningSpeedFactor:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiRunningSpeedFactor;
                        }
                        break;
                    case eDifficultyConstantType.eClosePlaySafeLimit:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).ClosePlaySafeLimit;
                        }
                        break;
                    case eDifficultyConstantType.eClosePlayOutLimit:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).ClosePlayOutLimit;
                        }
                        break;
                    case eDifficultyConstantType.eAggressiveness:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).Aggressiveness;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalStealFrequency:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalStealFrequency;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiZoneFactor:
                        if (defenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiZoneFactor;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiZSwingFactor:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiZSwingFactor;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiOSwingFactor:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiOSwingFactor;
                        }
                        break;
                    case eDifficultyConstantType.eGlobalAiSpeedOffBatFactor:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).GlobalAiSpeedOffBatFactor;
                        }
                        break;
                    case eDifficultyConstantType.ePositioningOffsetStandardDeviation:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).PositioningOffsetStandardDeviation;
                        }
                        break;
                    case eDifficultyConstantType.eSwingTimingOffsetStandardDeviation:
                        if (offenseUser.Device == Device.Ai)
                        {
                            return _difficultyConstants.GetCurrentDifficultyData(currentDifficulty).SwingTimingOffsetStandardDeviation;
                        }
                        break;
                }
            }

            // 1 is the fallback for an unlisted type, for a side not controlled by AI, and for a
            // session with no main user.
            return 1f;
        }
        #endregion
        #endregion MULTIPLAYER

        #region other

        /// <summary>
        /// Passes 1 as the expected invocation count for each event and callback, matching the
        /// single no-op delegate each one got in the constructor, so any extra entry shows a
        /// listener still attached.
        /// </summary>
        public void ValidateOutOfGame()
        {
            // Check for delegate name mismatch out of game (most likely to happen when adding new code)
            DebugUtilities.ValidateDelegateRegistrationCount(OnFocusedFielderChanged.GetInvocationList(), 1, "OnFocusedFielderChanged");

            DebugUtilities.ValidateDelegateRegistrationCount(OnHalfInningOver.GetInvocationList(), 1, "OnHalfInningOver");
            DebugUtilities.ValidateDelegateRegistrationCount(OnHalfInningChanged.GetInvocationList(), 1, "OnHalfInningChanged");
            DebugUtilities.ValidateDelegateRegistrationCount(OnGameOver.GetInvocationList(), 1, "OnGameOver");

            DebugUtilities.ValidateDelegateRegistrationCount(OnPlayReset.GetInvocationList(), 1, "OnPlayReset");

            DebugUtilities.ValidateDelegateRegistrationCount(OnIntroStarted.GetInvocationList(), 1, "OnIntroStarted");
            DebugUtilities.ValidateDelegateRegistrationCount(OnOutroStarted.GetInvocationList(), 1, "OnOutroStarted");
            DebugUtilities.ValidateDelegateRegistrationCount(OnOutroGameResultsSaved.GetInvocationList(), 1, "OnOutroGameResultsSaved");
            DebugUtilities.ValidateDelegateRegistrationCount(OnOutroDone.GetInvocationList(), 1, "OnOutroDone");
            DebugUtilities.ValidateDelegateRegistrationCount(OnPlayStarted.GetInvocationList(), 1, "OnPlayStarted");
            DebugUtilities.ValidateDelegateRegistrationCount(OnLeaveGame.GetInvocationList(), 1, "OnLeaveGame");
            DebugUtilities.ValidateDelegateRegistrationCount(OnOut.GetInvocationList(), 1, "OnOut");
            DebugUtilities.ValidateDelegateRegistrationCount(OnCatchFailed.GetInvocationList(), 1, "OnCatchFailed");
			DebugUtilities.ValidateDelegateRegistrationCount(OnRunnerTouchedBase.GetInvocationList(), 1, "OnRunnerReachedBase");
			
			DebugUtilities.ValidateDelegateRegistrationCount(OnSeasonAchievementReached.GetInvocationList(), 1, "OnSeasonAchievementReached");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBetweenHalfInningStarted.GetInvocationList(), 1, "OnBetweenHalfInningStarted");

            DebugUtilities.ValidateDelegateRegistrationCount(OnConsoleAchievementReached.GetInvocationList(), 1, "OnConsoleAchievementReached");

            DebugUtilities.ValidateDelegateRegistrationCount(OnSafeCall.GetInvocationList(), 1, "OnSafeCall");

            DebugUtilities.ValidateDelegateRegistrationCount(OnRunScored.GetInvocationList(), 1, "OnRunScored");

            DebugUtilities.ValidateDelegateRegistrationCount(OnStealAttempt.GetInvocationList(), 1, "OnStealAttempt");

            DebugUtilities.ValidateDelegateRegistrationCount(OnPitchMotionStarted.GetInvocationList(), 1, "OnPitchMotionStarted");
            DebugUtilities.ValidateDelegateRegistrationCount(OnPickOffIntent.GetInvocationList(), 1, "OnPickOffIntent");
            DebugUtilities.ValidateDelegateRegistrationCount(OnPickOffPerformed.GetInvocationList(), 1, "OnPickOffPerformed");
            DebugUtilities.ValidateDelegateRegistrationCount(OnBallDead.GetInvocationList(), 1, "OnBallDead");
            DebugUtilities.ValidateDelegateRegistrationCount(OnBallHit.GetInvocationList(), 1, "OnBallHit");
            DebugUtilities.ValidateDelegateRegistrationCount(OnBallFellInPlay.GetInvocationList(), 1, "OnBallFellInPlay");

            DebugUtilities.ValidateDelegateRegistrationCount(OnBallThrownAttempt.GetInvocationList(), 1, "OnBallThrownAttempt");
            DebugUtilities.ValidateDelegateRegistrationCount(OnBasesBallArrivelTimes.GetInvocationList(), 1, "OnBasesBallArrivelTimes");
            DebugUtilities.ValidateDelegateRegistrationCount(OnBallCaught.GetInvocationList(), 1, "OnBallCaught");
            DebugUtilities.ValidateDelegateRegistrationCount(OnBallCatchEnded.GetInvocationList(), 1, "OnBallCatchEnded");

            DebugUtilities.ValidateDelegateRegistrationCount(OnRunToNextBase.GetInvocationList(), 1, "OnRunToNextBase");
            DebugUtilities.ValidateDelegateRegistrationCount(OnReturnToPreviousBase.GetInvocationList(), 1, "OnReturnToPreviousBase");

            DebugUtilities.ValidateDelegateRegistrationCount(OnPitchCaught.GetInvocationList(), 1, "OnPitchCaught");
            DebugUtilities.ValidateDelegateRegistrationCount(OnPitchResult.GetInvocationList(), 1, "OnPitchResult");
            
            DebugUtilities.ValidateDelegateRegistrationCount(OnOffenseEvent.GetInvocationList(), 1, "OnOffenseEvent");
            DebugUtilities.ValidateDelegateRegistrationCount(OnCutsceneEvent.GetInvocationList(), 1, "OnCutsceneEvent");
            DebugUtilities.ValidateDelegateRegistrationCount(OnScreenWipeAnimationCB.GetInvocationList(), 1, "OnScreenWipeAnimationCB");
            DebugUtilities.ValidateDelegateRegistrationCount(EnableScreenWipeCB.GetInvocationList(), 1, "EnableScreenWipeCB");

            DebugUtilities.ValidateDelegateRegistrationCount(OnPitch.GetInvocationList(), 1, "OnPitch");

            DebugUtilities.ValidateDelegateRegistrationCount(OnFieldingModeEnabled.GetInvocationList(), 1, "OnFieldingModeEnabled");
            DebugUtilities.ValidateDelegateRegistrationCount(OnPitcherSubstitution.GetInvocationList(), 1, "OnPitcherSubstitution");
            DebugUtilities.ValidateDelegateRegistrationCount(OnBatterSubstitution.GetInvocationList(), 1, "OnBatterSubstitution");

            DebugUtilities.ValidateDelegateRegistrationCount(OnSetupCompleted.GetInvocationList(), 1, "OnSetupCompleted");
            DebugUtilities.ValidateDelegateRegistrationCount(OnNeedToForcePitcherSelect.GetInvocationList(), 1, "OnNeedToForcePitcherSelect");
            DebugUtilities.ValidateDelegateRegistrationCount(OnForceAIPitcherSelect.GetInvocationList(), 1, "OnForceAIPitcherSelect");
            DebugUtilities.ValidateDelegateRegistrationCount(OnAiPitcherSelect.GetInvocationList(), 1, "OnAiPitcherSelect");
            DebugUtilities.ValidateDelegateRegistrationCount(OnAiBatterSelect.GetInvocationList(), 1, "OnAiBatterSelect");
            DebugUtilities.ValidateDelegateRegistrationCount(OnAiBatterReadyToListen.GetInvocationList(), 1, "OnAiBatterReadyToListen");
            DebugUtilities.ValidateDelegateRegistrationCount(OnUnsetupCompleted.GetInvocationList(), 1, "OnUnsetupCompleted");
            
            
            // The three private multicast fields are checked the same way.
            DebugUtilities.ValidateDelegateRegistrationCount(_strikeCountDelegate.GetInvocationList(), 1, "_strikeCountDelegate");
            DebugUtilities.ValidateDelegateRegistrationCount(_onBallPitched.GetInvocationList(), 1, "_onBallPitched");
            DebugUtilities.ValidateDelegateRegistrationCount(_onBallThrown.GetInvocationList(), 1, "_onBallThrown");

            DebugUtilities.ValidateDelegateRegistrationCount(OnPitchStarted.GetInvocationList(), 1, "OnPitchStarted");
        }

        #endregion
    }
}
