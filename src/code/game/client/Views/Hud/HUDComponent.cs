/*
 * Drives the in-game baseball HUD by turning events from BallGameModel, CameraManager and the HUD
 * view into calls on UIScreenFactory.HUDMenuViewInstance. Enter subscribes to those events and
 * fills the score panel, minimap and player panels, and Leave removes the same handlers and resets
 * all state through Clean. Timed hides and follow-up messages are TaskSequence objects, each a
 * TimerTask followed by a DelegateTask, stored in fields. Run executes each one every frame and
 * nulls it once it succeeds, so assigning a new sequence to a field restarts that timer. Run also
 * counts home-run scores up one run at a time and follows changes of the current batter's
 * controller. Unfocus records which timers were pending so that Focus can restart them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using GameFramework.debug;
using GameFramework.debug.control;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	/// <summary>
	/// Runs while its context is entered, as set by the run scope passed to the base constructor.
	/// </summary>
	public class HUDComponent : GFContextComponent
	{
		/// <summary>
		/// Seconds a game event line stays up. It is also the wait before the follow-up Out or Walk
		/// text, and before the score updater closes after a home-run count-up.
		/// </summary>
		private const float kGameEventDelay = 1;
		/// <summary>
		/// Seconds the pitch speed replaces the ball and strike counts. OnGameOver also waits this
		/// long before hiding the score updater.
		/// </summary>
		private const float kPitchSpeedTextDelay = 1.5f;
		/// <summary>
		/// Serves as the wait before the score updater closes in OnUpdaterTimerFinished. It is also
		/// the total time a home-run count-up is spread over, so 4 runs give 0.5 s per step.
		/// </summary>
		private const float kTopScorePanelDelay = 2;
		/// <summary>
		/// Seconds the strikeout K box stays visible before OnStrikeOutTimerFinished hides it.
		/// </summary>
		private const float kKboxDelay = 3;
		private const float kPitcherPanelDelay = 4;
		private const float kAchievementDisplayTime = 5;
		/// <summary>
		/// Pixel margin from each screen edge used by AllBasesVisible.
		/// </summary>
		private const float kBaseDeltaPosition = 20.0f;
		private const float kBatterPanelDelay = 4.0f;
		/// <summary>
		/// Delay before batting input reappears when the camera returns to Bat from Scoreboard.
		/// </summary>
		private const float kShowInputDelay = 0.1f;

		/// <summary>
		/// Run counter for the non-home-run score updater, idle at -1. OnRuns adds the runs scored,
		/// so one run moves it from -1 to 0. OnUpdaterTimerFinished decrements it and closes the
		/// updater once it has reached 0.
		/// </summary>
		private int _moreRunsScored = -1;

		/// <summary>
		/// A null task field means that timer is idle. Run executes each non-null task and clears
		/// it once it returns Succeeded.
		/// </summary>
		private Task _achievementTask = null;
		/// <summary>
		/// One hide timer per GameEventLine, indexed by the enum value. Slot 0 is also used by the
		/// cutscene event text.
		/// </summary>
		private Task[] _gameEventTasks = null;
		private Task _strikeOutWalkTask = null;
		private Task _kBoxTask = null;
		private Task _scorePanelPitchSpeedTask = null;
		private Task _pitcherPanelTask = null;
		private Task _scoreUpdaterTask = null;
		private Task _closeScoreUpdaterTask = null;
		private Task _infieldFlyTask = null;

		/// <summary>
		/// Set by OnOut on a strikeout. It keeps the default score box hidden and stops OnPlayReset
		/// from zeroing the counts while the K box shows. It is cleared by the K box timer, the
		/// Fielding camera and the end of a half inning.
		/// </summary>
		private bool _recentStrikeout = false;
		/// <summary>
		/// Set on a walk or an unswung hit-by-pitch. OnPlayReset reads it and then clears it.
		/// </summary>
		private bool _walkOrHBP = false;
		/// <summary>
		/// Lets OnCameraModeChanged show the minimap input in its caught state. OnPlayReset resets
		/// it.
		/// </summary>
		private bool _ballHasBeenCaught = false;

		/// <summary>
		/// Marks that the runs just scored came from a home run. ShowScoreUpdater then animates
		/// instead of refreshing at once, and OnUpdaterScoreTimerFinished clears the flag.
		/// </summary>
		private bool _justHitHomeRun = false;
		/// <summary>
		/// Home-run runs still to be counted up. OnRuns adds to it and Run removes one per step.
		/// </summary>
		private int _homeRunScore = 0;
		/// <summary>
		/// Seconds between count-up steps, set by ShowScoreUpdater. _currentScoreUpdateDelay
		/// accumulates time toward it.
		/// </summary>
		private float _scoreUpdateDelay = 0;
		private float _currentScoreUpdateDelay = 0;
		/// <summary>
		/// While true, Run advances the home-run count-up.
		/// </summary>
		private bool _updateCutsceneScore = false;
		/// <summary>
		/// Previous camera mode, used to delay input after leaving the Scoreboard camera.
		/// </summary>
		private CameraMode _lastCameraMode = CameraMode.Bat;
		
		/// <summary>
		/// True only while the camera is in Fielding mode. Run then keeps the minimap visible every
		/// frame.
		/// </summary>
		private bool _basesVisibilityTracking = false;

		/// <summary>
		/// Set by Unfocus when a pitch-speed timer was pending, so that Focus can restart it.
		/// </summary>
		private bool _needToResetScorePanelPitchSpeedTimer = false;
		/// <summary>
		/// Set by Unfocus when a score-updater close timer was pending, so that Focus can restart
		/// it.
		/// </summary>
		private bool _needToResetScoreUpdaterTimer = false;

		/// <summary>
		/// Fielder focused while the camera was not in Fielding mode. It is applied and cleared on
		/// the next switch to Fielding.
		/// </summary>
		Player _currentFocusFielder = null;

		/// <summary>
		/// Controller whose OnSetState currently feeds the bunt state display. Run swaps it when
		/// the current batter's controller changes.
		/// </summary>
		BatterController _cachedBatterController = null;

		private GameFramework.Task _batterPanelTask = null;
		private GameFramework.Task _delayedShowInputTask = null;

		/// <summary>
		/// Sizes the event-line timer array to one slot per GameEventLine before any event can
		/// arrive.
		/// </summary>
		public HUDComponent() : base( new ActionTaskCount( 0, 0, 1, 1, 1, 1 ), GFContextRunScope.eRunWhenEntered )
		{
			_gameEventTasks = new Task[(int)GameEventLine.Count];
		}

		/// <summary>
		/// Shortcut to the GlobalData singleton, used for the game setup.
		/// </summary>
		private GlobalData GlobalData
		{
			get
			{
				return ManagerSingleton<GlobalData>.Instance;
			}
		}

		/// <summary>
		/// Subscribes every handler that Leave removes, with the strike count going through Add and
		/// Remove methods instead of an event. It then fills the score panel, minimap and player
		/// panels before base.Enter runs.
		/// </summary>
		protected override GFAsyncTask Enter( uint aActionTask )
		{
			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled          += OnFieldingModeEnabled;
			ManagerSingleton<BallGameModel>.Instance.OnSeasonAchievementReached     += OnSeasonAchievementReached;
			ManagerSingleton<BallGameModel>.Instance.OnLeaveGame                    += OnLeaveGame;
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset                    += OnPlayReset;
			ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent                 += OnOffenseEvent;
			ManagerSingleton<BallGameModel>.Instance.OnOut                          += OnOut;
			ManagerSingleton<BallGameModel>.Instance.OnRunScored                    += OnRuns;
			ManagerSingleton<BallGameModel>.Instance.AddStrikeCountDelegate         (OnStrikeCount);
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver               += OnHalfInningOver;
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningChanged            += OnHalfInningChanged;
			ManagerSingleton<BallGameModel>.Instance.OnSafeCall                     += OnSafeCall;
			ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged		+= OnFocusedFielderChanged;
			ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution           += OnBatterSubstitution;
			ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution          += OnPitcherSubstitution;
			ManagerSingleton<CameraManager>.Instance.OnSideCameraChange             += OnSideCameraChange;
			ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged            += OnCameraModeChanged;
			ManagerSingleton<BallGameModel>.Instance.EnableScreenWipeCB             += OnEnableScreenWipeCB;
			ManagerSingleton<BallGameModel>.Instance.OnCutsceneEvent                += OnCutsceneEvent;
			ManagerSingleton<BallGameModel>.Instance.OnBallCaught                   += OnBallCaught;
			ManagerSingleton<BallGameModel>.Instance.OnInfieldFly                   += OnInfieldFly;
			ManagerSingleton<BallGameModel>.Instance.OnGameOver                     += OnGameOver;

			UIScreenFactory.HUDMenuViewInstance.OnUIScreenViewEvent                 += OnUICallback;

			InitScorePanel();
            InitMiniMap();
			
			SetCurrentPitcherInformations( );

             // Starts the pitcher panel hide timer. Focus replaces this timer with a fresh one.
             _pitcherPanelTask = new TaskSequence( new TimerTask( kPitcherPanelDelay, true ), new DelegateTask( () => { OnPitcherTimerFinished(); } ) ) ;
			SetCurrentBatterInformations( );

            // Registers this component's debug page, which Leave removes.
            page = new ObjectPage("Hud", this);
            ManagerSingleton<DebugMenu>.Instance.Add(page);

            // Handles the camera mode already active at entry. Later switches go through
            // OnCameraModeChanged.
            if(ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
            {
                UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(true);
            }

            return base.Enter( aActionTask );
		}

		/// <summary>
		/// Shows the HUD and restarts the batter and pitcher panel timers with full durations. It
		/// also gives every event line a fresh hide timer, so messages left over from before the
		/// unfocus hide after kGameEventDelay.
		/// </summary>
		protected override GFAsyncTask Focus( uint aActionTask )
		{
			base.Focus( aActionTask );

			UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(true);

			_batterPanelTask  = new TaskSequence( new TimerTask( kBatterPanelDelay, true ), new DelegateTask( () => { OnBatterTimerFinished(); } ) ) ;
			_pitcherPanelTask = new TaskSequence( new TimerTask( kPitcherPanelDelay, true ), new DelegateTask( () => { OnPitcherTimerFinished(); } ) ) ;

			// Restarts the pitch-speed timer only if one was pending when focus was lost.
			if( _needToResetScorePanelPitchSpeedTimer )
			{
				_needToResetScorePanelPitchSpeedTimer = false;
				_scorePanelPitchSpeedTask = new TaskSequence( new TimerTask( kPitchSpeedTextDelay, true ), new DelegateTask( () => { OnPitchSpeedTimerFinished(); } ) ) ;
			}

			for( GameEventLine currentLine = GameEventLine.eEventLine0; currentLine < GameEventLine.Count; ++currentLine )
			{
				// Copies the loop variable so each lambda captures its own line. A captured
				// for-loop variable is shared, and every callback would otherwise see
				// GameEventLine.Count.
				var tempCurrentLine = currentLine;
				_gameEventTasks[(int)tempCurrentLine] = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnGameEventTimerFinished(tempCurrentLine);  } ) ) ;
			}

			// Restarts the score updater close timer only if one was pending at Unfocus, and
			// clears the request.
			if( _needToResetScoreUpdaterTimer )
			{
				_needToResetScoreUpdaterTimer = false;
				_closeScoreUpdaterTask = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnUpdaterScoreTimerFinished(); } ) ) ;
			}

			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Hides the HUD and records which pitch-speed and score-updater timers were still pending.
		/// </summary>
		protected override GFAsyncTask Unfocus( uint aActionTask )
		{
			base.Unfocus( aActionTask );

			UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(false);

			_needToResetScorePanelPitchSpeedTimer = ( _scorePanelPitchSpeedTask != null );
			_needToResetScoreUpdaterTimer		  = ( _closeScoreUpdaterTask != null );

			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Removes the debug page and every subscription made in Enter, then resets all state with
		/// Clean.
		/// </summary>
		protected override GFAsyncTask Leave( uint aActionTask )
		{
			base.Leave( aActionTask );

			ManagerSingleton<DebugMenu>.Instance.Remove(page);

			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled -= OnFieldingModeEnabled;
			ManagerSingleton<BallGameModel>.Instance.OnSeasonAchievementReached -= OnSeasonAchievementReached;
			ManagerSingleton<BallGameModel>.Instance.OnLeaveGame -= OnLeaveGame;
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
			ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent -= OnOffenseEvent;
			ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
			ManagerSingleton<BallGameModel>.Instance.OnRunScored -= OnRuns;
			ManagerSingleton<BallGameModel>.Instance.RemoveStrikeCountDelegate( OnStrikeCount );
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver -= OnHalfInningOver;
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningChanged -= OnHalfInningChanged;
			ManagerSingleton<BallGameModel>.Instance.OnSafeCall -= OnSafeCall;
			ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged -= OnFocusedFielderChanged;
			ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution           -= OnBatterSubstitution;
			ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution          -= OnPitcherSubstitution;
			ManagerSingleton<CameraManager>.Instance.OnSideCameraChange             -= OnSideCameraChange;
			ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged            -= OnCameraModeChanged;
			ManagerSingleton<BallGameModel>.Instance.EnableScreenWipeCB             -= OnEnableScreenWipeCB;
			ManagerSingleton<BallGameModel>.Instance.OnCutsceneEvent                -= OnCutsceneEvent;
			ManagerSingleton<BallGameModel>.Instance.OnBallCaught                   -= OnBallCaught;
			ManagerSingleton<BallGameModel>.Instance.OnInfieldFly                   -= OnInfieldFly;
			ManagerSingleton<BallGameModel>.Instance.OnGameOver                     -= OnGameOver;

			UIScreenFactory.HUDMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

			Clean();

			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Returns the fields to their initial values, clearing every timer and home-run count-up
		/// state. The event-line array is kept with its slots emptied.
		/// </summary>
		private void Clean()
		{
			for( int i = 0; i < _gameEventTasks.Length; ++i )
			{
				_gameEventTasks[i] = null;
			}

			_achievementTask = null;
			_strikeOutWalkTask = null;
			_kBoxTask = null;
			_scorePanelPitchSpeedTask = null;
			_pitcherPanelTask = null;
			_scoreUpdaterTask = null;
			_closeScoreUpdaterTask = null;
			_infieldFlyTask = null;

			_recentStrikeout = false;
			_walkOrHBP = false;

			_justHitHomeRun = false;
			_homeRunScore = 0;
			_scoreUpdateDelay = 0;
			_currentScoreUpdateDelay = 0;
			_updateCutsceneScore = false;
			_moreRunsScored = -1;
			_basesVisibilityTracking = false;

			_needToResetScorePanelPitchSpeedTimer = false;

			_currentFocusFielder = null;

			_cachedBatterController = null;

			_batterPanelTask = null;
			_lastCameraMode = CameraMode.Bat;

			_delayedShowInputTask = null;
		}

		/// <summary>
		/// Advances every pending timer by aDeltaTime. It then steps the home-run count-up, keeps
		/// the minimap visible during fielding and follows changes of the current batter's
		/// controller.
		/// </summary>
		protected override void Run( float aDeltaTime )
		{
			// run taks
			if( _achievementTask != null && _achievementTask.Execute( aDeltaTime ) == Task.Status.Succeeded )
			{
				_achievementTask = null;
			}

			// Each event line has its own timer, so several lines can hide independently.
			for( int i = 0; i < _gameEventTasks.Length; ++i )
			{
				if( _gameEventTasks[i] != null )
				{
					Task.Status status = _gameEventTasks[i].Execute( aDeltaTime );
					if( status == Task.Status.Succeeded)
					{
						_gameEventTasks[i] = null;	
					}				
				}
			}

			if( _kBoxTask != null )
			{
				Task.Status status = _kBoxTask.Execute( aDeltaTime );

				if( status == Task.Status.Succeeded )
				{
					_kBoxTask = null;
				}
			}

			if( _scorePanelPitchSpeedTask != null )
			{
				Task.Status status = _scorePanelPitchSpeedTask.Execute( aDeltaTime );

				if( status == Task.Status.Succeeded )
				{
					_scorePanelPitchSpeedTask = null;
				}
			}

			if( _batterPanelTask != null )
			{
				Task.Status status = _batterPanelTask.Execute( aDeltaTime );

				if( status == Task.Status.Succeeded )
				{
					_batterPanelTask = null;
				}
			}

			if( _delayedShowInputTask != null )
			{
				Task.Status status = _delayedShowInputTask.Execute( aDeltaTime );

				if( status == Task.Status.Succeeded )
				{
					_delayedShowInputTask = null;
				}
			}

			if( _pitcherPanelTask != null )
			{
				Task.Status status = _pitcherPanelTask.Execute( aDeltaTime );

				if( status == Task.Status.Succeeded )
				{
					_pitcherPanelTask = null;
				}
			}

			if( _strikeOutWalkTask != null )
			{
				Task.Status status = _strikeOutWalkTask.Execute( aDeltaTime );
				if( status == Task.Status.Succeeded )
				{
					_strikeOutWalkTask = null;
				}
			}

			if ( _scoreUpdaterTask != null )
			{
				Task.Status status = _scoreUpdaterTask.Execute( aDeltaTime );
				if ( status == Task.Status.Succeeded )
				{
					_scoreUpdaterTask = null;
				}
			}

			if ( _closeScoreUpdaterTask != null )
			{
				Task.Status status = _closeScoreUpdaterTask.Execute( aDeltaTime );
				if ( status == Task.Status.Succeeded )
				{
					_closeScoreUpdaterTask = null;
				}
			}

			if ( _infieldFlyTask != null )
			{
				Task.Status status = _infieldFlyTask.Execute( aDeltaTime );
				if ( status == Task.Status.Succeeded )
				{
					_infieldFlyTask = null;
				}
			}

			// Each step removes one run and shows the offense's total minus the runs still
			// pending. With a 3-run homer that brings the total to 5, the steps show 3, 4 and 5.
			// The step time comes from Time.deltaTime.
			if ( _updateCutsceneScore )
			{
				_currentScoreUpdateDelay += Time.deltaTime;

				if ( _currentScoreUpdateDelay >= _scoreUpdateDelay )
				{
					int runCount = 0;
					--_homeRunScore;
                    ManagerSingleton<AudioScripts>.Instance.ScoreUpdate.Play();
					// The home column gets the running count when the home team is on offense. The
					// calls ending in false receive both final totals.
					if ( ManagerSingleton<BallGameModel>.Instance.GetOffenseSide() == TeamSide.Home )
					{
						// update the DOM
						runCount = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Home ) - _homeRunScore;

						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)runCount, true, true );
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Away ), false, true );

						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Home ), true, false );
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Away ), false, false );
					}
					else
					{
						// update the DOM
						runCount = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Away ) - _homeRunScore;

						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Home ), true, true );
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)runCount, false, true );

						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Home ), true, false );
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore( (uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns( TeamSide.Away ), false, false );
					}

					// are we done with the cutscene update?
					if ( _homeRunScore == 0 )
					{
						_updateCutsceneScore = false;
						_scoreUpdateDelay = 0;
						_currentScoreUpdateDelay = 0;
						_closeScoreUpdaterTask = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnUpdaterScoreTimerFinished(); } ) ) ;
					}
					else
					{
						// Restarts the step interval for the next run.
						_currentScoreUpdateDelay = 0;
					}
				}
			}

			if ( _basesVisibilityTracking )
			{
				UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility( true, false );
			}

			// Keep track when the batter updated its state
			if ( ManagerSingleton<BallGameModel>.Instance.CurrentBatter != null && ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController != null )
			{
				if (_cachedBatterController == null || _cachedBatterController != ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController)
				{
					if ( _cachedBatterController != null )
					{
						_cachedBatterController.OnSetState -= OnSetBatterState;
					}

					_cachedBatterController = ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController;
					UIScreenFactory.HUDMenuViewInstance.SetBuntState( BattingState.Idle );
					ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController.OnSetState += OnSetBatterState;
				}
			}
		}

		private void OnCutsceneCameraChange( bool aEnable )
		{
			UIScreenFactory.HUDMenuViewInstance.EnableHudCutscene( aEnable );
		}

		/// <summary>
		/// Forwards the wipe to the view. The intro flag is not used here.
		/// </summary>
		private void OnEnableScreenWipeCB( bool aEnable, eWipeState aState, bool aUsingWipeForIntro )
		{
			UIScreenFactory.HUDMenuViewInstance.EnableScreenWipe( aEnable, aState );
		}

		/// <summary>
		/// Applies HUD layout per camera mode. Fielding clears the strikeout flag and applies any
		/// deferred focused fielder. The score panel shows only outside Scoreboard while the game
		/// is not over, and the input for each mode is set before the mode is recorded.
		/// </summary>
		private void OnCameraModeChanged( CameraMode mode )
		{
			_basesVisibilityTracking = ( mode == CameraMode.Fielding );

			if(mode == CameraMode.Fielding)
            {
                _recentStrikeout = false;
				if( _currentFocusFielder != null )
				{
					UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder( _currentFocusFielder );

					_currentFocusFielder = null;
				}
			}

			// special case for camera transition to score board
			SetHudElementsVisibility(((mode != CameraMode.Scoreboard) && (ManagerSingleton<BallGameModel>.Instance.GameOverType == BallGameModel.eGameOverType.GameIsNotOver)));
			SetHudScoreBoardVisibility(mode == CameraMode.Scoreboard);
			SetHudCutsceneVisibility(mode == CameraMode.Cutscene);

			// Shows the default score box unless a strikeout K box is active. The second argument
			// is whether the camera is in Bat mode.
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelDefaultBoxVisibility( !_recentStrikeout, ( mode == CameraMode.Bat ) );

			if(mode != CameraMode.Fielding)
			{
				UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(false, false);
			}

			switch(mode)
			{
			case CameraMode.Bat:
				// Coming back from Scoreboard, it shows batting input after kShowInputDelay
				// through _delayedShowInputTask instead of at once.
				if( _lastCameraMode == CameraMode.Scoreboard )
				{
					_delayedShowInputTask = new TaskSequence( new TimerTask( kShowInputDelay, true ), new DelegateTask( () => { UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility( true ); } ) ) ;
				}
				else
				{
					UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility( true );
				}
				break;
			case CameraMode.Fielding:
				// The second argument tells the minimap input whether the ball has already been
				// caught in this play.
				UIScreenFactory.HUDMenuViewInstance.SetMinimapMobileInputVisibility( true, _ballHasBeenCaught );
				break;
			case CameraMode.Scoreboard:
			case CameraMode.Cutscene:
				UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility( false );
				UIScreenFactory.HUDMenuViewInstance.SetMinimapMobileInputVisibility( false, false );
				break;
			}

			_lastCameraMode = mode;
		}

		/// <summary>
		/// Projects each base to screen space with the main camera and returns false as soon as one
		/// lies within kBaseDeltaPosition pixels of an edge or beyond it. On a 1920-pixel-wide
		/// screen, a base at x = 1905 exceeds 1900 and fails.
		/// </summary>
		private bool AllBasesVisible()
		{
			Camera mainCamera = ManagerSingleton<CameraManager>.Instance.GetCamera( CameraManager.CameraInstance.Main );

			for(uint i = 0; i < (uint)eBaseType.ke_Count; i++)
			{
				Vector3 screenPos = mainCamera.WorldToScreenPoint(ManagerSingleton<BallGameModel>.Instance.Bases[i].transform.position);
				if(screenPos.x < kBaseDeltaPosition || screenPos.x > Screen.width - kBaseDeltaPosition ||
				   screenPos.y < kBaseDeltaPosition || screenPos.y > Screen.height - kBaseDeltaPosition)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Shows a side camera when a runner is on that base and fielding mode is off, or when the
		/// debug toggle forces it. A runner on first with enabled false shows the right camera.
		/// </summary>
		private void UpdateFieldingMode(bool enabled)
		{
			bool showRightSideCam = false;
			showRightSideCam = ((ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_FirstBase) && !enabled) || firstBaseCameraAlwaysVisible);
			SetRightSideCameraVisibility(showRightSideCam);

			bool showLeftSideCam = false;
			showLeftSideCam = ((ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_ThirdBase) && !enabled) || thirdBaseCameraAlwaysVisible);
			SetLeftSideCameraVisibility(showLeftSideCam);
		}

		/// <summary>
		/// The first-base camera maps to the right side view and the third-base camera to the left
		/// side view.
		/// </summary>
		private void OnSideCameraChange(bool first, bool third)
		{
			UIScreenFactory.HUDMenuViewInstance.SetLeftSideCameraVisibility(third);
			UIScreenFactory.HUDMenuViewInstance.SetRightSideCameraVisibility(first);
		}

		private void OnFieldingModeEnabled(bool enabled, float forceDelay)
		{
			UpdateFieldingMode(enabled);
		}

		/// <summary>
		/// Updates the out count. For outs other than strikeouts it picks Out, Double Play or
		/// Triple Play from playOutCount, and any other count shows nothing. Strikeout text comes
		/// from OnStrikeCount instead.
		/// </summary>
		private void OnOut(Runner runner, eOutType outType, int playOutCount)
		{
			UIScreenFactory.HUDMenuViewInstance.SetOutCount(ManagerSingleton<BallGameModel>.Instance.Outs);

			if(outType != eOutType.StrikeOut)
			{
				string message;

				switch(playOutCount)
				{
				case 1:
					message = UILocalization.kOut;
					break;
				case 2:
					message = UILocalization.kDoublePlay;
					break;
				case 3:
					message = UILocalization.kTriplePlay;
					break;
				default:
					message = null;
					break;
				}

				if(message != null)
				{
					// Runs on GlobalData, so the message waits until any out message already
					// playing has finished.
					ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayOutMessage(message));
				}
			}

			_recentStrikeout = ( outType == eOutType.StrikeOut );
		}

		private void OnSafeCall(Runner runner, eBaseType baseType)
		{
			string message =  UILocalization.kSafe;
			DisplayMessage( message, GameEventLine.eEventLine1 , kGameEventDelay );
		}

		/// <summary>
		/// A home run outside Demo mode only accumulates runs and arms the screen wipe, and the
		/// cutscene event shows them later. Otherwise it refreshes both totals at once and, for a
		/// positive qty, adds the runs to _moreRunsScored.
		/// </summary>
		private void OnRuns(int qty)
		{
			if ( ManagerSingleton<BallGameModel>.Instance.IsBallHomeRun && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
			{
				_homeRunScore += qty;
				_justHitHomeRun = true;
				UIScreenFactory.HUDMenuViewInstance.HomeRunScreenWipe = true;
			}
			else
			{
				UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true);
				UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false);

				if ( qty > 0 )
				{
					_moreRunsScored += ( qty );
					ShowScoreUpdater();
				}
			}
		}

		private void OnStrikeCount(eStrikeCountChange change, bool foul, PitchData pitchData)
		{
			uint strikes = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes;
			uint balls = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls;

			string message;
			string message2;
			string speedMessage = null;

			if(change != eStrikeCountChange.None && pitchData != null)
			{
				// The speed is rounded to a whole number, so a HUDSpeed of 91.6 shows as 92
				// followed by the unit text.
				speedMessage = string.Format ("{0} {1}", Mathf.RoundToInt(pitchData.HUDSpeed), UILocalization.kMilesPerHour);
			}
			else
			{
				speedMessage = string.Empty;
			}

			switch(change)
			{
				case eStrikeCountChange.Ball:
					message = UILocalization.kBall;
					DisplayMessage( message, GameEventLine.eEventLine1 , kGameEventDelay );
					DisplayMessage( speedMessage, GameEventLine.eEventLine2 , kGameEventDelay );
					break;
				case eStrikeCountChange.Strike:
					if(foul)
					{
						message = UILocalization.kFoul;
						// Compares the strike count read at entry with the maximum to decide
						// whether this foul ended the at-bat.
						message2 = (strikes == AtBat.kMaxStrikeCount)? UILocalization.kStrikeOut : UILocalization.kStrike;
						if(strikes == AtBat.kMaxStrikeCount)
						{
							 _strikeOutWalkTask = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnOutTypeTextFinished(); } ) ) ;
						}
						DisplayMessage( message2, GameEventLine.eEventLine2 , kGameEventDelay );
					}
					else
					{
						DisplayMessage( speedMessage, GameEventLine.eEventLine2 , kGameEventDelay );
						if(strikes == AtBat.kMaxStrikeCount)
						{
							message = UILocalization.kStrikeOut;
							// Shows the K box, queues the Out text after kGameEventDelay and hides
							// the box after kKboxDelay.
							UIScreenFactory.HUDMenuViewInstance.SetScorePanelKBoxVisibility( true );
							_strikeOutWalkTask = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnOutTypeTextFinished(); } ) ) ;
							_kBoxTask = new TaskSequence( new TimerTask( kKboxDelay, true ), new DelegateTask( () => { OnStrikeOutTimerFinished(); } ) ) ;
						}
						else
						{
							message = UILocalization.kStrike;
						}
					}
					DisplayMessage( message, GameEventLine.eEventLine1 , kGameEventDelay );
					break;
				case eStrikeCountChange.None:
					if(foul)
					{
						message = UILocalization.kFoul;
						DisplayMessage( message, GameEventLine.eEventLine1 , kGameEventDelay );
					}
					break;
			}

			// Shows the speed on the score panel. A new timer starts only if none is pending, so
			// the counts return kPitchSpeedTextDelay after the first pitch in a burst.
			UIScreenFactory.HUDMenuViewInstance.SetPitchSpeed( speedMessage );

			if( _scorePanelPitchSpeedTask == null )
			{
				_scorePanelPitchSpeedTask = new TaskSequence( new TimerTask( kPitchSpeedTextDelay, true ), new DelegateTask( () => { OnPitchSpeedTimerFinished(); } ) ) ;
			}
		}

		/// <summary>
		/// Falls back to Device.Invalid when there is no session or main user, then requests the
		/// game-over transition with the leave-game action.
		/// </summary>
		private void OnLeaveGame()
		{
			Device device = Device.Invalid;
			Session session = ManagerSingleton<GlobalData>.Instance.Session;
			if(session != null)
			{
				User user = session.MainUser;
				if(user != null)
					device = user.Device;
			}
			ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition( (uint)GameFlowState.GameOver, (uint)GameOverAction.eLeaveGame, device, true );
		}

		/// <summary>
		/// Resets per-play state and refreshes the panels. The batter section runs before
		/// _walkOrHBP is cleared, because both count checks read that flag and _recentStrikeout.
		/// </summary>
		private void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			_ballHasBeenCaught = false;
			
			_currentFocusFielder = null;
			UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(null);

			if ( newBatter )
			{
				if ( _walkOrHBP )
				{
					UIScreenFactory.HUDMenuViewInstance.SetScorePanelBox( true, true );
				}

				OnBatterSubstitution();

				// Zeroes the counts only when no strikeout display is active, and drops any
				// pending pitch-speed restore.
				if ( !_recentStrikeout )
				{
					UIScreenFactory.HUDMenuViewInstance.SetBatterBallScore( 0 );
					UIScreenFactory.HUDMenuViewInstance.SetBatterStrikeScore( 0 );
					_scorePanelPitchSpeedTask = null;
					UIScreenFactory.HUDMenuViewInstance.UpdateBatterBallStrikeScore();
				}
			}

			// Runs unless a strikeout display is active. A walk or hit-by-pitch always runs it.
			if ( !_recentStrikeout || _walkOrHBP )
			{
				UIScreenFactory.HUDMenuViewInstance.UpdateBatterBallStrikeScore();
				UIScreenFactory.HUDMenuViewInstance.RequestPitchCountAnimation();
				UIScreenFactory.HUDMenuViewInstance.SetScorePanelDefaultBoxVisibility( true, true );
			}

			_walkOrHBP = false;

			if ( newBatter )
			{
				UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true, true);

				// Shows the new batter's panel and hides it after kBatterPanelDelay.
				_batterPanelTask = new TaskSequence( new TimerTask( kBatterPanelDelay, true ), new DelegateTask( () => { OnBatterTimerFinished(); } ) ) ;
			}

			UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility( true );

			// A new half inning refreshes the pitcher and shows both panels with fresh hide
			// timers.
			if(newHalfInning)
			{
				SetCurrentPitcherInformations();

				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility( true, true );
				UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true, true);

				_batterPanelTask  = new TaskSequence( new TimerTask( kBatterPanelDelay, true ), new DelegateTask( () => { OnBatterTimerFinished(); } ) ) ;
				_pitcherPanelTask = new TaskSequence( new TimerTask( kPitcherPanelDelay, true ), new DelegateTask( () => { OnPitcherTimerFinished(); } ) ) ;
			}

			// Re-evaluates the side cameras for the runners now on base, with fielding mode off.
			UpdateFieldingMode(false);
		}

		/// <summary>
		/// Shows text for offensive events. A home run shows nothing here because the cutscene
		/// event handles it. A walk shows Ball, then Walk after kGameEventDelay, and a hit-by-pitch
		/// shows only if the batter did not swing.
		/// </summary>
		private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
			string message = null;

			switch(offenseEvent)
			{
			case eOffenseEvent.HomeRun:
				break;
			case eOffenseEvent.GroundRuleDouble:
				message = UILocalization.kGroundRuleDouble;
				break;
			case eOffenseEvent.Walk:
				message = UILocalization.kBall;

				_strikeOutWalkTask = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnWalkTextFinished(); } ) ) ;

				_walkOrHBP = true;
				break;
			case eOffenseEvent.HitByPitch:
				if(!ManagerSingleton<BallGameModel>.Instance.CurrentBatter.Swung)
				{
					message = UILocalization.kHitByPitch;
					_walkOrHBP = true;
				}
				break;
			default:
				message = null;
				break;
			}

			if(message != null)
			{
				DisplayMessage(message, GameEventLine.eEventLine1, kGameEventDelay);
			}

			// Both events turn fielding mode on for the side cameras, which hides them unless a
			// debug toggle forces them.
			if(offenseEvent == eOffenseEvent.HitByPitch || offenseEvent == eOffenseEvent.Walk)
			{
				UpdateFieldingMode(true);
			}
		}

		/// <summary>
		/// Records the catch. During fielding it also switches the minimap input to its caught
		/// state at once.
		/// </summary>
		private void OnBallCaught(Fielder ballCatcher, CatchInfo catchInfo)
		{
			_ballHasBeenCaught = true;
			if(_basesVisibilityTracking)
			{
				UIScreenFactory.HUDMenuViewInstance.SetMinimapMobileInputVisibility(true, true);
			}
		}

		/// <summary>
		/// For a home-run cutscene it shows Grand Slam or Home Run, refreshes both totals and
		/// starts the count-up if home-run runs are pending.
		/// </summary>
		private void OnCutsceneEvent(eCutsceneEvent cutsceneEvent, float delay, bool isGranSlam)
		{
			string message = null;

			switch(cutsceneEvent)
			{
			case eCutsceneEvent.HomeRun:
				if(isGranSlam)
				{
					message = UILocalization.kGrandSlam;
				}
				else
				{
					message = UILocalization.kHomeRun;
				}
				break;
			default:
				message = null;
				break;
			}

			if(message != null)
			{
				DisplayCutsceneEvent(message, delay);

				UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true);
				UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false);

				if ( _homeRunScore > 0 )
				{
					ShowScoreUpdater();
				}
			}
		}

		private void OnBatterSubstitution()
		{
			SetCurrentBatterInformations();

			SetCurrentBatterInformationsSide();
		}

		/// <summary>
		/// Forced substitutions leave the panels unchanged. Otherwise it refreshes the pitcher,
		/// shows the panel with a fresh timer and updates the batter side.
		/// </summary>
		private void OnPitcherSubstitution(bool forcedSubstitution)
		{
			if(!forcedSubstitution)
			{
				SetCurrentPitcherInformations();

				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility( true, true );

				_pitcherPanelTask = new TaskSequence( new TimerTask( kPitcherPanelDelay, true ), new DelegateTask( () => { OnPitcherTimerFinished(); } ) ) ;

				SetCurrentBatterInformationsSide();
			}
		}

		/// <summary>
		/// Hides the minimap and side cameras and clears the strikeout flag for the next half
		/// inning.
		/// </summary>
		private void OnHalfInningOver()
		{
			UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(false, false);
			_recentStrikeout = false;
			SetRightSideCameraVisibility(false);
			SetLeftSideCameraVisibility(false);
			SetCutsceneCameraVisibility(false);
		}

		private void OnHalfInningChanged()
		{
			UIScreenFactory.HUDMenuViewInstance.SetOutCount(ManagerSingleton<BallGameModel>.Instance.Outs);
			UIScreenFactory.HUDMenuViewInstance.SetInningCount(ManagerSingleton<BallGameModel>.Instance.Inning, ManagerSingleton<BallGameModel>.Instance.InningSide == InningSide.Top);
		}

		/// <summary>
		/// In Bat mode it hides the score updater. In other modes it hides the batter and pitcher
		/// panels, and both cases then apply the score panel visibility.
		/// </summary>
		private void SetHudElementsVisibility(bool isVisible)
		{
			if( ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat )
			{
				// only time to show the score panel
				UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility( false, _justHitHomeRun );
			}
			else
			{
				// only time to show the pitcher/batter panel
				UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility( false, false );
				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility( false, false );
			}
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelVisibility(isVisible);
		}

		private void SetHudScoreBoardVisibility(bool isVisible)
		{
			UIScreenFactory.HUDMenuViewInstance.SetScoreBoardVisibility(isVisible);
		}

		private void SetHudCutsceneVisibility(bool isVisible)
		{
			UIScreenFactory.HUDMenuViewInstance.EnableHudCutscene(isVisible);
		}

		private void OnGameOver( TeamSide side )
		{
			// there's a delay between the score update and the time it takes for the game to end
			ManagerSingleton<GlobalData>.Instance.StartCoroutine( DelayHideScoreUpdater() );
		}

		/// <summary>
		/// Waits kPitchSpeedTextDelay before hiding the updater, so the final score updates can
		/// finish first.
		/// </summary>
		private IEnumerator DelayHideScoreUpdater()
		{
			// wait for all the updates to happen
			yield return new WaitForSeconds( kPitchSpeedTextDelay );

			// then hide the score updater
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility( false, false );
		}

		private void OnInfieldFly()
		{
			DisplayMessage( UILocalization.kInFieldFly, GameEventLine.eEventLine1, kGameEventDelay );
			_infieldFlyTask = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnOutTypeTextFinished(); } ) ) ;
		}

		private void SetRightSideCameraVisibility(bool isVisible)
		{
			ManagerSingleton<CameraManager>.Instance.SetSideCameraActive(eThrowLocation.ke_FirstBase, isVisible);
		}

		private void SetLeftSideCameraVisibility(bool isVisible)
		{
			ManagerSingleton<CameraManager>.Instance.SetSideCameraActive(eThrowLocation.ke_ThirdBase, isVisible);
		}

		private void SetCutsceneCameraVisibility(bool isVisible)
		{

		}

		/// <summary>
		/// Acts only when the defending user is not AI. Outside the Fielding camera the fielder is
		/// stored and applied on the next switch to Fielding.
		/// </summary>
		private void OnFocusedFielderChanged( Player fielder )
		{
			if ( ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device != GameFramework.Device.Ai )
			{
				if( ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding )
				{
					UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder( fielder );
				}
				else
				{
					_currentFocusFielder = fielder;
				}
			}
		}

		/// <summary>
		/// Fills the score panel, scoreboard and both score updater variants with each team's
		/// color, abbreviation and logo path. The logo path is TeamLogoPrefixPath plus abbreviation
		/// plus TeamSmallLogoSuffixPath. It then sets runs, inning and outs from the model.
		/// </summary>
		private void InitScorePanel()
		{
			GameSetup setup = GlobalData.GameSetup;
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Color,
			                                                       UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
			                                                       ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation,
			                                                       true);
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Color,
			                                                       UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
			                                                       ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation,
			                                                       false);
			
			UIScreenFactory.HUDMenuViewInstance.SetScoreBoardTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Color,
			                                                       UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
			                                                       ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation,
			                                                       true);
			UIScreenFactory.HUDMenuViewInstance.SetScoreBoardTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Color,
			                                                       UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
			                                                       ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation,
			                                                       false);


			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Color,
			                                                       		UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
			                                                       		ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation,
			                                                       		true, false);
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Color,
			                                                       		UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
			                                                       		ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation,
																		false, false);

			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Color,
				                                                     UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
				                                                     ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Abbreviation,
				                                                     true, true);
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Color,
				                                                     UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
				                                                     ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Abbreviation,
				                                                     false, true);


			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true);
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false);

			UIScreenFactory.HUDMenuViewInstance.SetInningCount(ManagerSingleton<BallGameModel>.Instance.Inning, ManagerSingleton<BallGameModel>.Instance.InningSide == InningSide.Top);
			UIScreenFactory.HUDMenuViewInstance.SetOutCount(ManagerSingleton<BallGameModel>.Instance.Outs);
		}

		private void InitCurrentBatterPanel()
		{
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(false, false);
		}

		/// <summary>
		/// Starts the minimap hidden and creates its runner markers.
		/// </summary>
		private void InitMiniMap()
		{
            UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(false, false);

            UIScreenFactory.HUDMenuViewInstance.CreateMiniMapRunners();
		}

		/// <summary>
		/// Uses event-line slot 0 for the timer, replacing any pending line-0 hide. The text hides
		/// kGameEventDelay before the given delay, so a delay of 4 hides it after 3 s.
		/// </summary>
		private void DisplayCutsceneEvent(string msg, float delayBeforeHiding)
		{
			UIScreenFactory.HUDMenuViewInstance.SetCutsceneEventText(msg);
			UIScreenFactory.HUDMenuViewInstance.EnableCutsceneEventText(true);

			_gameEventTasks[0] = new TaskSequence( new TimerTask( delayBeforeHiding - kGameEventDelay, true ), new DelegateTask( () => { OnCutsceneEventTimerFinished();  } ) ) ;
		}

		private void OnCutsceneEventTimerFinished()
		{
			// The view may be gone by the time the timer fires, so the hide is skipped then.
			if(UIScreenFactory.HUDMenuViewInstance != null)
			{
				UIScreenFactory.HUDMenuViewInstance.EnableCutsceneEventText(false);
			}
		}

		/// <summary>
		/// Shows the achievement for the team and hides it after kAchievementDisplayTime.
		/// </summary>
		private void OnSeasonAchievementReached( eTeam team )
		{
			UIScreenFactory.HUDMenuViewInstance.SetAchievementVisibility( true, team );
			_achievementTask = new TaskSequence( new TimerTask( kAchievementDisplayTime, true ), new DelegateTask( () => { OnAchievementNotifierFinished(); } ) ) ;
		}

		private void OnAchievementNotifierFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetAchievementVisibility( false, eTeam.None );
		}

		/// <summary>
		/// Replaces any pending timer on the same line, so the newest message gets the full
		/// delayBeforeHiding.
		/// </summary>
		private void DisplayMessage(string msg, GameEventLine gameEventLine, float delayBeforeHiding)
		{
			UIScreenFactory.HUDMenuViewInstance.SetGameEventMessage( msg, gameEventLine );
			UIScreenFactory.HUDMenuViewInstance.SetGameEventVisibility( true, gameEventLine, true );

			_gameEventTasks[(int)gameEventLine] = new TaskSequence( new TimerTask( delayBeforeHiding, true ), new DelegateTask( () => { OnGameEventTimerFinished( gameEventLine ); } ) ) ;
		}

		void OnGameEventTimerFinished(GameEventLine gameEventLine)
		{
			UIScreenFactory.HUDMenuViewInstance.SetGameEventVisibility( false, gameEventLine, true );
		}

		/// <summary>
		/// Hides the K box and clears the strikeout flag so that later resets zero the counts
		/// again.
		/// </summary>
		private void OnStrikeOutTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelKBoxVisibility( false );
			_recentStrikeout = false;
		}

		/// <summary>
		/// Hides both the pitcher and batter panels, as OnBatterTimerFinished does.
		/// </summary>
		private void OnPitcherTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(false, true);
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(false, true);
		}

		private void OnBatterTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(false, true);
			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(false, true);
		}

		/// <summary>
		/// Plays the sound and refreshes both totals. A counter of 0 schedules the close after
		/// kTopScorePanelDelay, and any other value reschedules this method after kGameEventDelay.
		/// Either way the counter is then decremented, so 1 reschedules and becomes 0, then the
		/// next call closes and leaves it at -1.
		/// </summary>
		private void OnUpdaterTimerFinished()
		{
            ManagerSingleton<AudioScripts>.Instance.ScoreUpdate.Play();

			UIScreenFactory.HUDMenuViewInstance.SetUpdaterAllTeamRunScore();

			if ( _moreRunsScored == 0 )
			{
				_closeScoreUpdaterTask = new TaskSequence( new TimerTask( kTopScorePanelDelay, true ), new DelegateTask( () => { OnUpdaterScoreTimerFinished(); } ) ) ;
			}
			else
			{
				_scoreUpdaterTask = new TaskSequence( new TimerTask( kGameEventDelay, true ), new DelegateTask( () => { OnUpdaterTimerFinished(); } ) ) ;
			}

			--_moreRunsScored;
		}

		/// <summary>
		/// Hides the updater and, after a home run, clears the count-up state. It then returns the
		/// run counter to idle.
		/// </summary>
		private void OnUpdaterScoreTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility( false, _justHitHomeRun );

			if ( _justHitHomeRun )
			{
				_justHitHomeRun = false;
				_homeRunScore = 0;
			}

			_moreRunsScored = -1;
		}

		private void OnOutTypeTextFinished()
		{
			DisplayMessage(UILocalization.kOut, GameEventLine.eEventLine1, kGameEventDelay);
		}

		private void OnWalkTextFinished()
		{
			DisplayMessage(UILocalization.kWalk, GameEventLine.eEventLine1, kGameEventDelay);
		}

		/// <summary>
		/// Restores the ball and strike counts after the pitch speed, if an at-bat exists.
		/// </summary>
		private void OnPitchSpeedTimerFinished()
		{
			// default is to show the strikes and balls again, after showing the pitch speed
			if(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat != null)
			{
				UIScreenFactory.HUDMenuViewInstance.SetBatterBallScore(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls);
				UIScreenFactory.HUDMenuViewInstance.SetBatterStrikeScore(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes);
			}
		}

		/// <summary>
		/// The batting side is the one not pitching, and it supplies the color and lineup index.
		/// The name is FirstName, ". " and LastName joined, so "Ann" and "Lee" give "Ann. Lee".
		/// Runner trackers update only when a batting runner exists.
		/// </summary>
		private void SetCurrentBatterInformations()
		{
			GameSetup setup = GlobalData.GameSetup;

			PlayerData currentBatter = ManagerSingleton<BallGameModel>.Instance.GetCurrentBatter();
			string name = currentBatter.FirstName + ". " + currentBatter.LastName;
			Color teamColor;
			int index;
			if(ManagerSingleton<BallGameModel>.Instance.IsHomeTeamPitching())
			{
				teamColor = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Color;
				index = ManagerSingleton<BallGameModel>.Instance.GetTeamBatterIndex(TeamSide.Away);
			}
			else
			{
				teamColor = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Color;
				index = ManagerSingleton<BallGameModel>.Instance.GetTeamBatterIndex(TeamSide.Home);
			}

			DisplayedBattingStats batting = currentBatter.DisplayedBattingStats;
			float avg = batting.Average;
			int homers = batting.Homeruns;
			int steals = batting.StolenBases;

			Texture2D buntTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(currentBatter.Id, currentBatter.NaturalPosition.IsPitcher(), true);

			UIScreenFactory.HUDMenuViewInstance.SetBuntState(BattingState.Idle);

			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformations(name, buntTexture, avg, homers, steals, teamColor, index);

			Runner currentBattingRunner = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
			if(currentBattingRunner != null)
			{
				UIScreenFactory.HUDMenuViewInstance.UpdateRunnerTrackers( currentBattingRunner );
			}
		}

		/// <summary>
		/// Starting pitchers show earned run average and strikeouts.
		/// </summary>
		private void SetStartingPitcherInformations()
		{
			PlayerData currentPitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher();
			string name = currentPitcher.FirstName + ". " + currentPitcher.LastName;

			DisplayedPitchingStats dp = currentPitcher.DisplayedPitchingStats;
			float era = dp.EarnedRunAverage;
			int so = dp.Strikeouts;

			Texture2D picTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(currentPitcher.Id, currentPitcher.NaturalPosition.IsPitcher(), true);

			UIScreenFactory.HUDMenuViewInstance.SetStartingPitcherInformations(name, picTexture, era, so);
		}

		private void OnSetBatterState( BattingState state )
		{
			UIScreenFactory.HUDMenuViewInstance.SetBuntState( state );
		}

		/// <summary>
		/// Relief pitchers show earned run average and saves instead of strikeouts.
		/// </summary>
		private void SetReliefPitcherInformations()
		{
			PlayerData currentPitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher();
			string name = currentPitcher.FirstName + ". " + currentPitcher.LastName;

			DisplayedPitchingStats dp = currentPitcher.DisplayedPitchingStats;
			float era = dp.EarnedRunAverage;
			int saves = dp.Saves;

			Texture2D picTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(currentPitcher.Id, currentPitcher.NaturalPosition.IsPitcher(), true);

			UIScreenFactory.HUDMenuViewInstance.SetReliefPitcherInformations(name, picTexture, era, saves);
		}

		/// <summary>
		/// Picks the starting or relief layout from the pitcher's NaturalPosition, then colors the
		/// panel with the pitching team's color.
		/// </summary>
		private void SetCurrentPitcherInformations()
		{
			GameSetup setup = GlobalData.GameSetup;

			if(ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher().NaturalPosition == eRBITeamPosition.StartingPitcher)
			{
				SetStartingPitcherInformations();
			}
			else
			{
				SetReliefPitcherInformations();
			}

			Color teamColor;
			if(ManagerSingleton<BallGameModel>.Instance.IsHomeTeamPitching())
			{
				teamColor = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Home)).Color;
			}
			else
			{
				teamColor = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(setup.GetTeam(TeamSide.Away)).Color;
			}
			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformations(teamColor);
		}

		/// <summary>
		/// Sets the bunt control side from the current at-bat's handedness, and the batter panel
		/// side from isHomeTeamBatting.
		/// </summary>
		private void SetCurrentBatterInformationsSide()
		{
			bool isHomeTeamBatting = false;
			UIScreenFactory.HUDMenuViewInstance.SetBuntControlSide( ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded );
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsSide(isHomeTeamBatting);
		}

		/// <summary>
		/// For a home run it divides kTopScorePanelDelay by the pending runs, so 2 runs give 1 s
		/// per step, and shows the updater unless the Scoreboard camera is active. Other runs
		/// refresh the totals at once.
		/// </summary>
		private void ShowScoreUpdater()
		{
			if ( _justHitHomeRun )
			{
				_scoreUpdateDelay = kTopScorePanelDelay / _homeRunScore;
				_currentScoreUpdateDelay = 0;
				_updateCutsceneScore = true;
				UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility( ( ManagerSingleton<CameraManager>.Instance.CurrentMode != CameraMode.Scoreboard ), _justHitHomeRun );
			}
			else
			{
				UIScreenFactory.HUDMenuViewInstance.SetUpdaterAllTeamRunScore();
			}
		}

		/// <summary>
		/// Shows the pitcher panel only in Bat mode and only when the event's object, cast to
		/// Device, matches a user of either team, then restarts its hide timer.
		/// </summary>
		private void OnUICallback( UIEventID eventId, object obj )
		{
			switch( eventId )
			{
				case UIEventID.ePitcherPanelDisplay:
					GameSetup setup = GlobalData.GameSetup;

					Device homeDevice = setup.GetUser( TeamSide.Home ).Device;
					Device awayDevice = setup.GetUser( TeamSide.Away ).Device;

					if ( ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat )
					{
						if ( (Device)obj == homeDevice || (Device)obj == awayDevice )
						{
							UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility( true, true );
							_pitcherPanelTask = new TaskSequence( new TimerTask( kPitcherPanelDelay, true ), new DelegateTask( () => { OnPitcherTimerFinished(); } ) ) ;
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Checks once per frame while an out message is playing and stops if the view is gone. It
		/// then shows the message and marks an out message as playing.
		/// </summary>
		private IEnumerator DelayOutMessage(string message)
		{
			while(UIScreenFactory.HUDMenuViewInstance.OutMessageIsPlaying)
			{
				yield return new WaitForEndOfFrame();
				if(UIScreenFactory.HUDMenuViewInstance == null)
					yield break;
			}
			DisplayMessage(message, GameEventLine.eEventLine1, kGameEventDelay);
			UIScreenFactory.HUDMenuViewInstance.OutMessageIsPlaying = true;
		}

        #region Debug menu
        /// <summary>
        /// Debug toggles that force the first- and third-base side cameras on regardless of
        /// runners.
        /// </summary>
        private bool firstBaseCameraAlwaysVisible = false;
        private bool thirdBaseCameraAlwaysVisible = false;
        private Page page;

        [DebugMenuInvoke("")]
        void ToggleFirstBaseCamera()
        {
            // Reapplies the side cameras with the model's current fielding mode, so the toggle
            // takes effect at once.
            firstBaseCameraAlwaysVisible = !firstBaseCameraAlwaysVisible;

            UpdateFieldingMode(ManagerSingleton<BallGameModel>.Instance.FieldingMode);
        }

        [DebugMenuInvoke("")]
        void ToggleThirdBaseCamera()
        {
            thirdBaseCameraAlwaysVisible = !thirdBaseCameraAlwaysVisible;

            UpdateFieldingMode(ManagerSingleton<BallGameModel>.Instance.FieldingMode);
        }

        [DebugMenuInvoke("")]
        void HideHUD()
        {
            // Hides the HUD from the debug menu until ShowHUD or a Focus shows it again.
            UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(false);
        }

        [DebugMenuInvoke("")]
        void ShowHUD()
        {
            UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(true);
        }
        #endregion
	}
}
