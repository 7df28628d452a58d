/*
 * Runs the ball game's top-level flow as a state machine over the Intro, Reset, Play,
 * BetweenHalfInning and Outro states. On each SimulationManager pre-logic tick it takes in pending
 * events, tests the transitions registered for the current state, then executes whichever state is
 * current. States report progress by sending events such as IntroCompleted, ResetCompleted or
 * PlayCompleted through the shared receiver. The CheckTransition methods read those events
 * together with model flags to choose the next state. The machine is stopped right after Start and
 * is started only by the model's setup-completed or play-reset notifications, and never on a
 * network observer. Each state writes its type into the model on entry and owns the timers,
 * controllers and subscriptions that it creates in In and releases in Out.
 */
using System;
using UnityEngine;

namespace Game
{
    // -------------------------------------------------------------------- //
    // BallGameStateMachine                                                 //
    // -------------------------------------------------------------------- //
    /// <summary>
    /// The main state machine for the
    /// game. This machine can be in the following states :
    /// - uninitilazed : the game is not yet initialized or has lost it's
    ///   initialization.
    /// - BallGameStateMachine.Intro : the game is initializing.
    /// - BallGameStateMachine.Outro : the game is closing down.
    /// - BallGameStateMachine.BetweenHalfInning : the game is switching from
    ///   a top to a bottom half inning.
    /// - BallGameStateMachine.Reset : the game is setting up for awaiting the next
    ///   pitch/batted ball.
    /// - BallGameStateMachine.Play : the game in in it's normal play.
    /// </summary>
    public class BallGameStateMachine : StateMachine, IBallGameStateMachine
    {
        // ---------------------------------------------------------------- //
        // Public Properties                                                //
        // ---------------------------------------------------------------- //
        public BallGameModel Model { get { return ManagerSingleton<BallGameModel>.Instance; } }
        /// <summary>
        /// This channel is shared by the machine and all of its states. States send events through
        /// it, and OnExecute takes events in from it before any transition is tested.
        /// </summary>
        public Sellaria_EventReceiver EventReceiver { get { return _eventReceiver; } }
        
        /// <summary>
        /// Uninitialized when no state is current or when the current state is not a BallGameState.
        /// Otherwise it is that state's own Type.
        /// </summary>
        public eBallGameState State 
        { 
            get 
            {
                eBallGameState state = eBallGameState.Uninitialized;
                BallGameState ballGameState = GetCurrentState() as BallGameState;

                if(ballGameState != null)
                {
                    state = ballGameState.Type;
                }

                return state;
            }
        }

        /// <summary>
        /// Null when the SimulationManager singleton is not valid. Start and OnDestroy then skip
        /// the OnPreLogic hook, so the machine never ticks.
        /// </summary>
        public IExecute Executer
        {
            get
            {
				if (ManagerSingleton<SimulationManager>.IsValid()) {
                    return ManagerSingleton<SimulationManager>.Instance;
                }
                return null;
            }
        }
        
        // ---------------------------------------------------------------- //
        // Protected Properties                                             //
        // ---------------------------------------------------------------- //

        // ---------------------------------------------------------------- //
        // Serialized Attributes                                            //
        // ---------------------------------------------------------------- //

        /// <summary>
        /// For sending and receiving message events to and from the rest
        /// of the gameplay components.
        /// </summary>
        [SerializeField]
        private Sellaria_EventReceiver      _eventReceiver;

        // ---------------------------------------------------------------- //
        // Protected Attributes                                             //
        // ---------------------------------------------------------------- //
        private OnBallGameStateChange      _onStateChange;

        // ---------------------------------------------------------------- //
        // Enumerations                                                     //
        // ---------------------------------------------------------------- //
        //! Each kind of transition we can do between state are assigned a flag,
        // a mask that allows for every transition to be reactivated at once if
        // the state manager is reseted.
        private enum eTransitions
        {
            /// <summary>
            /// Each transition gets its own bit, so every id is distinct. CheckAndExecuteTransition
            /// switches on these exact values, for example Play is 1 &lt;&lt; 5, which is 32.
            /// </summary>
            Instantiation       = (1 << 0),
            Intro               = (1 << 1),
            Outro               = (1 << 2),
            BetweenHalfInning   = (1 << 3),
            Reset               = (1 << 4),
            Play                = (1 << 5),
            /// <summary>
            /// All sets the low 16 bits, which covers every flag above.
            /// </summary>
            All                 = 0xFFFF
        }
        
        // ---------------------------------------------------------------- //
        // Methods                                                          //
        // ---------------------------------------------------------------- //
        /// <summary>
        /// Called when this MonoBehavior is loaded.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (Executer != null)
            {
                // Ties the machine to the simulation loop, so that OnExecute runs before each
                // logic step.
                Executer.OnPreLogic += OnExecute;
            }

            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += OnSetupCompleted;
            
            // Stays stopped until the model reports setup completed or a play reset, so no state
            // runs before then.
            StopStateMachine();
        }

        /// <summary>
        /// Called when this MonoBehavior is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Reset();

            if (Executer != null)
            {
                Executer.OnPreLogic -= OnExecute;
            }

			// Unsubscribing is guarded because the model singleton may no longer be valid while
			// this object is being destroyed.
			if (ManagerSingleton<BallGameModel>.IsValid()) {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= OnSetupCompleted;
            }
        }

        /// <summary>
        /// A network observer never runs the machine locally. On any other client an idle machine
        /// starts directly in the Reset state. A machine that is already running is left alone,
        /// because BallGameStateReset subscribes its own handler to this same event while it is
        /// current.
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            if (Model.IsNetworkObserver)
            {
                // stop the state machine.
                StopStateMachine();
            }
            else if (!IsStarted())
            {
                SetStartState(typeof(BallGameStateReset));
                StartStateMachine();
            }
        }

        private void OnSetupCompleted()
        {
            // Starts from whatever start state the base machine currently holds. Observers stay
            // stopped.
            if (!Model.IsNetworkObserver)
            {
                StartStateMachine();
            }
        }
        
        /// <summary>
        /// Specify which transitions are possible in the state machine for
        /// each kind of state. This method is called by the Start method of
        /// this MonoBehavior.
        /// </summary>
        protected override void CreateTransitions()
        {
            // BallGameStateIntro -> (Reset)
            SetTransitions<BallGameStateIntro>(new int[]
            {
                (int)eTransitions.Reset
            });

            // BallGameStateBetweenHalfInning -> (Reset)
            SetTransitions<BallGameStateBetweenHalfInning>(new int[]
            {
                (int)eTransitions.Reset
            });

            // BallGameStatePlay -> (Reset, Outro, BetweenHalfInning)
            SetTransitions<BallGameStatePlay>(new int[]
            {
                (int)eTransitions.Reset,
                (int)eTransitions.Outro,
                (int)eTransitions.BetweenHalfInning
            });

            // BallGameStateReset -> (Play)
            SetTransitions<BallGameStateReset>(new int[]
            {
                (int)eTransitions.Play
            });
        }
        

        /// <summary>
        /// Maps a transition id from the lists in CreateTransitions to its check-and-change method.
        /// Any id not in the switch, including Instantiation and All, returns false and changes
        /// nothing.
        /// </summary>
        public override bool CheckAndExecuteTransition(int transitionId)
        {
            switch (transitionId)
            {
            case (int)eTransitions.Intro:
                return CheckAndExecuteTransition_Intro();

            case (int)eTransitions.Outro:
                return CheckAndExecuteTransition_Outro();

            case (int)eTransitions.BetweenHalfInning:
                return CheckAndExecuteTransition_BetweenHalfInning();

            case (int)eTransitions.Reset:
                return CheckAndExecuteTransition_Reset();

            case (int)eTransitions.Play:
                return CheckAndExecuteTransition_Play();

            default:
                return false;
            }
        }

        private void OnExecute(float deltaTime)
        {
            // Order per tick: take events in, let the current state's registered transitions test
            // them, then execute whichever state is current after that.
            EventReceiver.ReceiveEvents();

            ExecuteTransitions();
            Execute(deltaTime);
        }

        //! Each state does a state test that indicates that it's time to do
        // a transition from the previous state to the next state. These 
        // checks are encapsuled into methods prefixed with "CheckTransition". 
        // These state calls the transition method to attempt a state change.
        // Method prefixed with "Transition_ indicates that it's possible
        // to Transit from state X->Y. The number suffixed to the function
        // is an integer enum that uniquely identifies it.
        // ---------------------------------------------------------------- //
        #region check transitions

        private bool CheckTransitionIntro()
        {
            if (EventReceiver.CheckEvent(BallGameEventList.eEvents.Initialized))
            {
                return true;
            }

            return false;
        }

        private bool CheckTransitionOutro()
        {
            // This depends only on the model's game-over state and not on an event, so once the
            // game is over the switch from Play can happen on any tick.
            return Model.GameOverType != BallGameModel.eGameOverType.GameIsNotOver;
        }

        private bool CheckTransitionBetweenHalfInning()
        {
            // Needs both PlayCompleted and a pending half-inning change. This is the opposite case
            // to the PlayCompleted branch of CheckTransitionReset.
            if (EventReceiver.CheckEvent(BallGameEventList.eEvents.PlayCompleted) && Model.SetupNewHalfInning)
            {
                return true;
            }

            return false;
        }

        private bool CheckTransitionReset()
        {
            // && binds tighter than ||, so this reads as IntroCompleted, or
            // BetweenHalfInningCompleted, or PlayCompleted with no half-inning change and the game
            // not over. That last branch rejects the cases that the BetweenHalfInning and Outro
            // checks accept.
            if (EventReceiver.CheckEvent(BallGameEventList.eEvents.IntroCompleted) ||
                EventReceiver.CheckEvent(BallGameEventList.eEvents.BetweenHalfInningCompleted) ||
                EventReceiver.CheckEvent(BallGameEventList.eEvents.PlayCompleted) && !Model.SetupNewHalfInning && Model.GameOverType == BallGameModel.eGameOverType.GameIsNotOver)
            {
                return true;
            }

            return false;
        }

        private bool CheckTransitionPlay()
        {
            // ResetCompleted is sent by BallGameStateReset.OnPlayReset once the model reports that
            // the play has been reset.
            if (EventReceiver.CheckEvent(BallGameEventList.eEvents.ResetCompleted))
            {
                return true;
            }

            return false;
        }

        #endregion
        
        // ---------------------------------------------------------------- //

        //! Each state checks if a transition is possible and attempts
        // to change state.
        // ---------------------------------------------------------------- //
        #region check and execute transitions

        private bool CheckAndExecuteTransition_Intro()
        {
            // Each of these five methods pairs one check with ChangeState. It returns
            // ChangeState's result, or false when the check fails.
            if (CheckTransitionIntro())
            {
                return ChangeState(typeof (BallGameStateIntro));
            }

            return false;
        }

        private bool CheckAndExecuteTransition_Outro()
        {
            if (CheckTransitionOutro())
            {
                return ChangeState(typeof (BallGameStateOutro));
            }

            return false;
        }

        private bool CheckAndExecuteTransition_BetweenHalfInning()
        {
            if (CheckTransitionBetweenHalfInning())
            {
                return ChangeState(typeof (BallGameStateBetweenHalfInning));
            }

            return false;
        }

        private bool CheckAndExecuteTransition_Reset()
        {
            if (CheckTransitionReset())
            {
                return ChangeState(typeof (BallGameStateReset));
            }

            return false;
        }

        private bool CheckAndExecuteTransition_Play()
        {
            if (CheckTransitionPlay())
            {
                return ChangeState(typeof (BallGameStatePlay));
            }

            return false;
        }

        #endregion
    }

    // -------------------------------------------------------------------- //
    // BallGameState : base class of all state of the state machine         //
    // -------------------------------------------------------------------- //
    [RequireComponent(typeof(BallGameStateMachine))]
    public abstract class BallGameState : State
    {
        // ---------------------------------------------------------------- //
        // Public Properties                                                //
        // ---------------------------------------------------------------- //
        public abstract eBallGameState Type { get; }

        // ---------------------------------------------------------------- //
        // Protected Properties                                             //
        // ---------------------------------------------------------------- //
        protected BallGameModel Model	{ get { return (GetSM() as BallGameStateMachine).Model; } }

        protected IExecute Executer { get { return (GetSM() as BallGameStateMachine).Executer; } }

        /// <summary>
        /// Goes through the owning machine's receiver, so the event reaches that machine's
        /// transition checks.
        /// </summary>
        protected void SendEvent(BallGameEventList.eEvents ballGameEvent)
        {
            (GetSM() as BallGameStateMachine).EventReceiver.SendEvent(ballGameEvent);
        }

        public override bool In()
        {
            // Set before base.In, so that anything run from base.In and from the subclass In
            // methods already reads the new state from the model.
            ManagerSingleton<BallGameModel>.Instance.State = Type;
            return base.In();
        }
    }

    // -------------------------------------------------------------------- //

    // BallGameStateBetweenHalfInning                                       //
    // -------------------------------------------------------------------- //
    public class BallGameStateBetweenHalfInning : BallGameState
    {
        // ---------------------------------------------------------------- //
        // Public Properties                                                //
        // ---------------------------------------------------------------- //
        public override eBallGameState Type	{ get { return eBallGameState.BetweenHalfInning; } }
                
        // ---------------------------------------------------------------- //
        // Protected Properties                                             //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Serialized Attributes                                            //
        // ---------------------------------------------------------------- //

        [SerializeField]
        private float                   _halfInningDurationDelay = 6f;
        /// <summary>
        /// Both delays count from In. With the defaults, the scoreboard camera and music come at 4
        /// and the half-inning change at 6, so the view moves first.
        /// </summary>
        [SerializeField]
        private float _scoreboardCameraTransitionDelay = 4f;

        // ---------------------------------------------------------------- //
        // Protected Attributes                                             //
        // ---------------------------------------------------------------- //
        private DelayedCallbackMockup   _halfInningDoneCallback;
        private DelayedCallbackMockup _scoreboardCameraTransitionCallback;
        // ---------------------------------------------------------------- //
        // Methods                                                          //
        // ---------------------------------------------------------------- //

        /// <summary>
        /// Run by the State Machine when switching in this state.
        /// It executes some set up code to prepare this state to execute.
        /// and to display on screen.
        /// </summary>
        /// <returns>bool : the in process was successfull.</returns>
        public override bool In()
        {
            bool retVal = base.In();

            // Both callbacks are recreated on every entry. Out disposes them without checking for
            // null, so Out relies on In having run first.
            _halfInningDoneCallback = new DelayedCallbackMockup(
                _halfInningDurationDelay,
                OnHalfInningDone);
            _scoreboardCameraTransitionCallback = new DelayedCallbackMockup(_scoreboardCameraTransitionDelay, OnScoreboardCameraTransition);

            Model.DispatchBetweenHalfInningStarted();

            return retVal;
        }

        /// <summary>
        /// Run by the State Machine when switching out of this state.
        /// It executes some shut down code to cleanup this state
        /// before transitioning to the next state.
        /// </summary>
        public override void Out()
        {
            base.Out();

            _halfInningDoneCallback.Dispose();
            _scoreboardCameraTransitionCallback.Dispose();
        }
        
        /// <summary>
        /// ChangeHalfInning runs before the event is sent, so by the time CheckTransitionReset sees
        /// BetweenHalfInningCompleted the half inning has already switched.
        /// </summary>
        private void OnHalfInningDone()
        {
            Model.ChangeHalfInning();
            SendEvent(BallGameEventList.eEvents.BetweenHalfInningCompleted);
        }

        /// <summary>
        /// Camera and music only. The state change is driven by OnHalfInningDone.
        /// </summary>
        private void OnScoreboardCameraTransition()
        {
            ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Scoreboard, -1f);
            ManagerSingleton<AudioScripts>.Instance.MusicHalfInnings.Play();
        }
    }

    // -------------------------------------------------------------------- //

    // BallGameStateIntro                                                   //
    // -------------------------------------------------------------------- //
    public class BallGameStateIntro : BallGameState
    {
        // ---------------------------------------------------------------- //
        // Public Properties                                                //
        // ---------------------------------------------------------------- //
        public override eBallGameState Type	{ get { return eBallGameState.Intro; } }
        
        // ---------------------------------------------------------------- //
        // Protected Properties                                             //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Serialized Attributes                                            //
        // ---------------------------------------------------------------- //
                
        // ---------------------------------------------------------------- //
        // Protected Attributes                                             //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Methods                                                          //
        // ---------------------------------------------------------------- //

        /// <summary>
        /// Run by the State Machine when switching in this state.
        /// It executes some set up code to prepare this state to execute.
        /// and to display on screen.
        /// </summary>
        /// <returns>bool : the in process was successfull.</returns>
        public override bool In()
        {
            bool retVal = base.In();
            
            Model.DispatchIntroStarted();

            // The wipe-screen reset is skipped in Demo mode.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
            {
                Model.IntroWipeScreenReset();
            }

            // In does all of its work at once and sends IntroCompleted before returning. The state
            // therefore lasts only until the Reset check picks up that event.
            SendEvent(BallGameEventList.eEvents.IntroCompleted);
            return retVal;
        }

    }

    // -------------------------------------------------------------------- //

    // BallGameStateOutro                                                   //
    // -------------------------------------------------------------------- //
    public class BallGameStateOutro : BallGameState
    {
        // ---------------------------------------------------------------- //
        // Public Properties                                                //
        // ---------------------------------------------------------------- //
        public override eBallGameState Type	{ get { return eBallGameState.Outro; } }
        
        // ---------------------------------------------------------------- //
        // Protected Properties                                             //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Serialized Attributes                                            //
        // ---------------------------------------------------------------- //
        
        [SerializeField]
        private float                   _leaveGameDurationDelay = 4.95f;

        [SerializeField]
        private float _scoreboardCameraTransitionDelay = 4f;
                
        // ---------------------------------------------------------------- //
        // Protected Attributes                                             //
        // ---------------------------------------------------------------- //

        /// <summary>
        /// Leave game callback.
        /// </summary>
        private DelayedCallbackMockup   _leaveGameTimerCallback;
        private DelayedCallbackMockup _scoreboardCameraTransitionCallback;
        /// <summary>
        /// These two flags are the conditions that AttemptToLeaveGame waits on. Leaving needs the
        /// save finished and the leave timer elapsed, in either order.
        /// </summary>
        private bool                    _pendingSave;
        private bool                    _leaveGameTimerElapsed;

        /// <summary>
        /// Leaderboard ids passed to ReportScore in SaveProgress.
        /// </summary>
        private const string kWinLeaderboardKey = "Wins";
        private const string kWinPercentageLeaderboardKey = "WinPercentage";
        private const string kHomeRunsLeaderboardKey = "HomeRuns";
        private const string kRunsLeaderboardKey = "Runs";
        private const string kStolenBasesLeaderboardKey = "StolenBases";
        private const string kBattingAverageLeaderboardKey = "BattingAverage";
        private const string kERALeaderboardKey = "Era";
        private const string kStrikeoutsLeaderboardKey = "Strikeouts";
        // ---------------------------------------------------------------- //
        // Methods                                                          //
        // ---------------------------------------------------------------- //

        /// <summary>
        /// Run by the State Machine when switching in this state.
        /// It executes some set up code to prepare this state to execute.
        /// and to display on screen.
        /// </summary>
        /// <returns>bool : the in process was successfull.</returns>
        public override bool In()
        {
            bool retVal = base.In();

            // Cleared on every entry so that values left over from an earlier Outro cannot affect
            // this one.
            _pendingSave = false;
            _leaveGameTimerElapsed = false;

            // Statistics, including the postseason-elimination flag, are computed before
            // SaveProgress applies this game's result. The elimination check therefore runs
            // against progress that does not yet include this game.
            FillLastGameStatistics();

            // Demo games apply no result, save nothing and report no leaderboard scores.
            // _pendingSave stays false, so leaving waits only for the timer.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
            {
                SaveProgress();
            }

            // Both timers count from In: the leave timer defaults to 4.95 and the scoreboard
            // transition to 4, so the scoreboard view normally comes first.
            _leaveGameTimerCallback = new DelayedCallbackMockup(
                _leaveGameDurationDelay,
                OnLeaveGameTimerElapsed);

            _scoreboardCameraTransitionCallback = new DelayedCallbackMockup(_scoreboardCameraTransitionDelay, OnScoreboardCameraTransition);
            Model.DispatchOutroStarted();

            return retVal;
        }

        /// <summary>
        /// Run by the State Machine when switching out of this state.
        /// It executes some shut down code to cleanup this state
        /// before transitioning to the next state.
        /// </summary>
        public override void Out()
        {
            base.Out();

            // Either callback may already have been disposed and nulled by AttemptToLeaveGame,
            // which is why both are checked for null.
            if (_leaveGameTimerCallback != null)
            {
                _leaveGameTimerCallback.Dispose();
                _leaveGameTimerCallback = null;
            }

            if(_scoreboardCameraTransitionCallback != null)
            {
                _scoreboardCameraTransitionCallback.Dispose();
                _scoreboardCameraTransitionCallback = null;
            }

			if (ManagerSingleton<BallGameModel>.IsValid()) {
                Model.DispatchOutroDone();
            }

            // If a save is still running when the state exits, the handler is removed so that
            // OnSaveDone is not called on this state later.
            if (_pendingSave)
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveFileGameProgress.OnSaveDone -= OnSaveDone;
            }
        }

        /// <summary>
        /// Copies this game's teams, score, per-side batting and pitching totals and the
        /// postseason-elimination flag into GlobalData.LastGameStatistics, then records the
        /// leaderboard stats.
        /// </summary>
        private void FillLastGameStatistics()
        {
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            GameStatistic lastGameStatistics = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;

            lastGameStatistics.HomeTeam = gameSetup.GetTeam(TeamSide.Home);
            lastGameStatistics.AwayTeam = gameSetup.GetTeam(TeamSide.Away);
            lastGameStatistics.Score = ManagerSingleton<BallGameModel>.Instance.Score;

            // Built from each side's total runs, only for the elimination checks below.
            IGameResult gameResult = new LWGameScore(
                lastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Home),
                lastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Away));

            switch(gameSetup.GameMode)
            {
            // In Season mode, elimination is possible only once the season's postseason is
            // initialized. Standalone Postseason mode always asks its own postseason. Every other
            // mode sets the flag to false.
            case eGameMode.Season:
                Game.SaveGame.GameProgress progress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress;
                Postseason postseason = progress.Season.Postseason;

                lastGameStatistics.UserEliminatedFromPostseason =
                    postseason.Initialized
                    && postseason.GameResultWillEliminateUser(gameResult);

                break;
            case eGameMode.Postseason:
                Game.SaveGame.GameProgress gameProgress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress;
                Postseason standalonePostseason = gameProgress.StandalonePostseason;

                lastGameStatistics.UserEliminatedFromPostseason = standalonePostseason.GameResultWillEliminateUser(gameResult);
                break;
            default:
                lastGameStatistics.UserEliminatedFromPostseason = false;
                break;
            }

            LineupCard homeLineupCard = ManagerSingleton<BallGameModel>.Instance.HomeLineupCard;
            LineupCard awayLineupCard = ManagerSingleton<BallGameModel>.Instance.AwayLineupCard;

            ManagerSingleton<GlobalData>.Instance.LastGameStatistics.SetBattingResult(TeamSide.Home, homeLineupCard.GetTotalBattingResults());
            ManagerSingleton<GlobalData>.Instance.LastGameStatistics.SetPitchingResult(TeamSide.Home, homeLineupCard.GetTotalPitchingResults());
            ManagerSingleton<GlobalData>.Instance.LastGameStatistics.SetBattingResult(TeamSide.Away, awayLineupCard.GetTotalBattingResults());
            ManagerSingleton<GlobalData>.Instance.LastGameStatistics.SetPitchingResult(TeamSide.Away, awayLineupCard.GetTotalPitchingResults());

            Game.Leaderboard.Leaderboard.RecordStats();
        }

        /// <summary>
        /// Applies the game result to the main user's progress, starts a save when a save file
        /// exists, reports leaderboard values and then notifies the model.
        /// </summary>
        private void SaveProgress()
        {
            User mainUser = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            Game.SaveGame.GameProgress gameProgress = mainUser.GameProgress;
            // The main user's side is Home when the main user is the home user, and Away in every
            // other case.
            TeamSide teamSide = mainUser == gameSetup.GetUser(TeamSide.Home) ? TeamSide.Home : TeamSide.Away;
            GameScore gameScore = ManagerSingleton<BallGameModel>.Instance.Score;
            LWGameScore gameResultScore = new LWGameScore(
                gameScore.GetTotalTeamRuns(TeamSide.Home),
                gameScore.GetTotalTeamRuns(TeamSide.Away));
            // Built only from whether the home side won, whichever side the user played.
            GameResult gameResult = new GameResult(gameResultScore.WinningSide == TeamSide.Home);

            // Applied as well when it eliminates the user (the flag is set just before): the postseason then comes to its end.
            {
                // Season mode applies the score together with the user's uniform, and Postseason
                // mode applies only the win flag. Other modes change no progress here.
                switch (gameSetup.GameMode)
                {
                case eGameMode.Season:
                    gameProgress.Season.ApplyUserGameResult(gameResultScore, gameSetup.GetUniform(teamSide));
                    break;
                case eGameMode.Postseason:
                    gameProgress.StandalonePostseason.ApplyUserGameResult(gameResult);
                    break;
                }
            }

            // With no save file, no save starts and _pendingSave stays false, so leaving depends
            // only on the timer.
            if (mainUser.SaveFileGameProgress != null)
            {
                _pendingSave = true;
                // Subscribed before the save is started, so that a completion reported during
                // SaveGameProgressData itself still reaches OnSaveDone.
                mainUser.SaveFileGameProgress.OnSaveDone += OnSaveDone;
                mainUser.SaveGameProgressData();
            }

            // Every leaderboard value below is read from the main user's ConsoleAchievement stats.
            GamePlatformServicesManager.Instance.ReportScore(kWinLeaderboardKey,
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.
                GameProgress.ConsoleAchievement.Stats.PitchingResults.Wins);

            // Win percentage is reported as an integer in thousandths. With no losses it is 1000
            // when there are any wins and 0 otherwise, which keeps the division below from having
            // a zero denominator.
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.
                GameProgress.ConsoleAchievement.Stats.PitchingResults.Losses == 0)
            {
                GamePlatformServicesManager.Instance.ReportScore(kWinPercentageLeaderboardKey,
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.
                    GameProgress.ConsoleAchievement.Stats.PitchingResults.Wins == 0 ? 0 : 1000);
            }
            else
            {
                // Multiplying by 1000 before dividing keeps three digits: 7 wins and 3 losses give
                // 7000 / 10 = 700.
                GamePlatformServicesManager.Instance.ReportScore(kWinPercentageLeaderboardKey,
                    1000 * ManagerSingleton<GlobalData>.Instance.Session
                    .MainUser.GameProgress.ConsoleAchievement.Stats.PitchingResults.Wins / 
                    (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.
                    ConsoleAchievement.Stats.PitchingResults.Wins +
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.
                    ConsoleAchievement.Stats.PitchingResults.Losses));
            }

            GamePlatformServicesManager.Instance.ReportScore(kHomeRunsLeaderboardKey,
                ManagerSingleton<GlobalData>.Instance.Session
                .MainUser.GameProgress.ConsoleAchievement.Stats.BattingResults.Homeruns);

            GamePlatformServicesManager.Instance.ReportScore(kRunsLeaderboardKey,
                ManagerSingleton<GlobalData>.Instance.Session
                .MainUser.GameProgress.ConsoleAchievement.Stats.BattingResults.Runs);

            GamePlatformServicesManager.Instance.ReportScore(kStolenBasesLeaderboardKey,
                ManagerSingleton<GlobalData>.Instance.Session
                .MainUser.GameProgress.ConsoleAchievement.Stats.BattingResults.StolenBases);

            // Scaled by 1000 and truncated by the cast, so an average of 0.2869 is reported as
            // 286.
            GamePlatformServicesManager.Instance.ReportScore(kBattingAverageLeaderboardKey,
                (long)(ManagerSingleton<GlobalData>.Instance.Session
                .MainUser.GameProgress.ConsoleAchievement.Stats.BattingResults.BattingAverage * 1000f));

            // ERA is reported in hundredths and truncated, so 3.456 becomes 345.
            GamePlatformServicesManager.Instance.ReportScore(kERALeaderboardKey,
                (long)(ManagerSingleton<GlobalData>.Instance.Session
                .MainUser.GameProgress.ConsoleAchievement.Stats.PitchingResults.EarnedRunAverage * 100f));

            GamePlatformServicesManager.Instance.ReportScore(kStrikeoutsLeaderboardKey,
                ManagerSingleton<GlobalData>.Instance.Session
                .MainUser.GameProgress.ConsoleAchievement.Stats.PitchingResults.StrikeOuts);

            GamePlatformServicesManager.Instance.SendScores();

            // Dispatched right after the save is started, without waiting for OnSaveDone.
            ManagerSingleton<BallGameModel>.Instance.DispatchGameResultsSaved();
        }

        /// <summary>
        /// The timer half of the two-condition leave.
        /// </summary>
        private void OnLeaveGameTimerElapsed()
        {
            _leaveGameTimerElapsed = true;
            AttemptToLeaveGame();
        }

        /// <summary>
        /// Any completion, whatever its result, unsubscribes, clears the pending flag and tries to
        /// leave again.
        /// </summary>
        private void OnSaveDone(GameFramework.SaveGame.Operation.eResult result, object context)
        {
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveFileGameProgress != null)
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveFileGameProgress.OnSaveDone -= OnSaveDone;
            }
            _pendingSave = false;

            AttemptToLeaveGame();
        }

        private void AttemptToLeaveGame()
        {
            // Called from both the timer and the save completion, and only the later of the two
            // passes this test. For example, a save done at 2 with the timer at 4.95 leaves at
            // 4.95, while a save done at 6 leaves at 6.
            if (!_pendingSave && _leaveGameTimerElapsed)
            {
                // Nulled after disposal so that Out's null checks skip them.
                _leaveGameTimerCallback.Dispose();
                _leaveGameTimerCallback = null;
                _scoreboardCameraTransitionCallback.Dispose();
                _scoreboardCameraTransitionCallback = null;
                ManagerSingleton<BallGameModel>.Instance.DispatchLeaveGame();
            }
        }
        /// <summary>
        /// Camera and music only. Leaving is handled by AttemptToLeaveGame.
        /// </summary>
        private void OnScoreboardCameraTransition()
        {
            ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Scoreboard, -1f);
            ManagerSingleton<AudioScripts>.Instance.MusicGameOutroWin.Play();
        }
    }

    // -------------------------------------------------------------------- //


    // BallGameStatePlay                                                    //
    // -------------------------------------------------------------------- //
    public class BallGameStatePlay : BallGameState
    {
        // ---------------------------------------------------------------- //
        // Public Properties                                                //
        // ---------------------------------------------------------------- //
        public override eBallGameState Type	{ get { return eBallGameState.Play; } }
        
        // ---------------------------------------------------------------- //
        // Protected Properties                                             //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Serialized Attributes                                            //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Protected Attributes                                             //
        // ---------------------------------------------------------------- //

        private float                       _endPlayTimer;

        /// <summary>
        /// The controllers survive Out and are reused by the next In unless the user's device for
        /// that role has changed.
        /// </summary>
        private FielderDispatcherController _fielderDispatcherController;
        private RunnerDispatcherController  _runnerDispatcherController;

        /// <summary>
        /// The device each controller was created for. In compares these to decide whether to
        /// recreate a controller.
        /// </summary>
        private GameFramework.Device        offenseDevice;
        private GameFramework.Device        defenseDevice;
        
        // ---------------------------------------------------------------- //
        // Methods                                                          //
        // ---------------------------------------------------------------- //

        /// <summary>
        /// Run by the State Machine when switching in this state.
        /// It executes some set up code to prepare this state to execute.
        /// and to display on screen.
        /// </summary>
        /// <returns>bool : the in process was successfull.</returns>
        public override bool In()
        {
            bool retVal = base.In();

            // Restarts the executer's clock at the start of every play.
            Executer.ResetTime();

            // These locals share the fields' names, so the fields are reached through this.
            GameFramework.Device offenseDevice = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;
            GameFramework.Device defenseDevice = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device;

            // The old controller is disposed before its replacement is created, so only one exists
            // per role.
            if (_fielderDispatcherController == null || defenseDevice != this.defenseDevice)
            {
                if(_fielderDispatcherController != null)
                {
                    _fielderDispatcherController.Dispose();
                }

                this.defenseDevice = defenseDevice;
                _fielderDispatcherController = ControllerFactory.CreateFielderDispatcherController(Model.FielderDispatcher, defenseDevice);
            }

            // Same rule for the runner side, keyed on the offense device.
            if (offenseDevice != this.offenseDevice || _runnerDispatcherController == null)
            {
                if (_runnerDispatcherController != null)
                {
                    _runnerDispatcherController.Dispose();
                }

                this.offenseDevice = offenseDevice;
                _runnerDispatcherController = ControllerFactory.CreateRunnerDispatcherController(Model.RunnerDispatcher, offenseDevice);
            }

            // Subscribed on each entry and removed in Out, so OnOut is attached only while Play is
            // current.
            ManagerSingleton<BallGameModel>.Instance.OnOut += OnOut;
            ManagerSingleton<BallGameModel>.Instance.StartPlay();
            return retVal;
        }

        /// <summary>
        /// Update is called once every graphics simulation frame.
        /// Run the State Machine in it's current state by executing 
        /// </summary>
        public override bool Execute()
        {
            bool retVal = base.Execute();

            float deltaTime = GetSM().DeltaTime;

            // Both controllers advance with the machine's delta time before the end-of-play test.
            _fielderDispatcherController.Execute(deltaTime);
            _runnerDispatcherController.Execute(deltaTime);

            // The countdown advances only while the model reports that the play can end. Any tick
            // where it cannot restores the full delay. For example, with a delay of 2 and ticks of
            // 0.5, the play ends on the fourth tick in a row that reports an end.
            if (ManagerSingleton<BallGameModel>.Instance.CheckPlayEnd())
            {
                _endPlayTimer -= deltaTime;

                if (_endPlayTimer <= 0)
                {
                    EndPlay();
                }
            }
            else
            {
                ResetPlayEndTimer();
            }

            return retVal;
        }

        /// <summary>
        /// Run by the State Machine when switching out of this state.
        /// It executes some shut down code to cleanup this state
        /// before transitioning to the next state.
        /// </summary>
        public override void Out()
        {
            // Guarded for the case where the model singleton is no longer valid.
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                if(ManagerSingleton<BallGameModel>.Instance.FielderDispatcher != null)
                {
                    ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.ClearFocusedFielder();
                }

                ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
            }
        }

        /// <summary>
        /// An out that ends the half inning ends the play at once, without the end-of-play
        /// countdown.
        /// </summary>
        private void OnOut(Runner runner, eOutType outType, int playOutCount)
        {
            if (ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
            {
                EndPlay();
            }
        }

        /// <summary>
        /// Tells the model first, then sends PlayCompleted, which the Reset and BetweenHalfInning
        /// checks read together with SetupNewHalfInning.
        /// </summary>
        private void EndPlay()
        {
            ManagerSingleton<BallGameModel>.Instance.EndPlay();
            SendEvent(BallGameEventList.eEvents.PlayCompleted);
        }

        /// <summary>
        /// Sets the wait before a finished play ends. In fielding mode it depends on whether any
        /// runners are active. Otherwise it is the batting-mode delay.
        /// </summary>
        public void ResetPlayEndTimer()
        {
            if (ManagerSingleton<BallGameModel>.Instance.FieldingMode)
            {
                _endPlayTimer = !ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Empty ? 
                    ManagerSingleton<BallGameModel>.Instance.RunnersOnResetDelay :
                    ManagerSingleton<BallGameModel>.Instance.NoRunnersOnResetDelay;
            }
            else
            {
                _endPlayTimer = ManagerSingleton<BallGameModel>.Instance.BattingModeResetDelay;
            }
        }
    }

    // -------------------------------------------------------------------- //


    // BallGameStateReset                                                   //
    // -------------------------------------------------------------------- //
    public class BallGameStateReset : BallGameState
    {

        // ---------------------------------------------------------------- //
        // Public Properties                                                //
        // ---------------------------------------------------------------- //
        public override eBallGameState Type	{ get { return eBallGameState.Reset; } }
        
        // ---------------------------------------------------------------- //
        // Protected Properties                                             //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Serialized Attributes                                            //
        // ---------------------------------------------------------------- //
        
        // ---------------------------------------------------------------- //
        // Protected Attributes                                             //
        // ---------------------------------------------------------------- //

        
        // ---------------------------------------------------------------- //
        // Methods                                                          //
        // ---------------------------------------------------------------- //

        /// <summary>
        /// Run by the State Machine when switching in this state.
        /// It executes some set up code to prepare this state to execute.
        /// and to display on screen.
        /// </summary>
        /// <returns>bool : the in process was successfull.</returns>
        public override bool In()
        {
            bool retVal = base.In();

            // The simulation stays paused for the whole reset, and Out unpauses it.
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);

            // Subscribed before the reset coroutine starts, because Unity runs a coroutine up to
            // its first yield inside StartCoroutine. A completion reported in that first step
            // still reaches OnPlayReset.
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;

            // The reset coroutine runs offline, and online only on a client that is not a network
            // observer. An online observer only waits for OnPlayReset.
            if (!MultiplayerManager.IsOnlineGame || !ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<BallGameModel>.Instance.StartCoroutine(ManagerSingleton<BallGameModel>.Instance.ResetPlay());
            }

            return retVal;
        }

        /// <summary>
        /// Turns the model's reset notification into ResetCompleted, which CheckTransitionPlay uses
        /// to move to Play. The parameters are not used here.
        /// </summary>
        public void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            SendEvent(BallGameEventList.eEvents.ResetCompleted);
        }

        /// <summary>
        /// Run by the State Machine when switching out of this state.
        /// It executes some shut down code to cleanup this state
        /// before transitioning to the next state.
        /// </summary>
        public override void Out()
        {
			// Each singleton is checked before use, so Out can run even when either one is no
			// longer valid.
			if (ManagerSingleton<BallGameModel>.IsValid()) {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            }
			if (ManagerSingleton<SimulationManager>.IsValid()) {
                ManagerSingleton<SimulationManager>.Instance.SetPause(false);
            }
        }
    }
}
