/*
 * Loads a match in three chained enter steps: load the home team's stadium level and the
 * GameManager level, load the in-game and pause-menu contexts, then mark loading done. After that,
 * Run plays a timed sequence that fades out the loading background, holds the versus screen, and
 * then blends the ambient light from the pre-load colour to the stadium's colour. While loading
 * with the versus screen on, Run keeps resetting the ambient light to the saved colour and
 * captures the stadium's own colour once. Leave resets all of this state.
 */
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class InGameLoadComponent : GFContextComponent
    {
        /// <summary>
        /// Runnable whose Run simply invokes the callback given at construction.
        /// </summary>
        protected class RunningTask : GFRunnable
        {
            protected System.Action _runCallback;

            public RunningTask( System.Action runCallback )
                : base()
            {
                _runCallback = runCallback;
            }

            public override void Run()
            {
                _runCallback();
            }
        }

        /// <summary>
        /// Async task that completes once more than timeToWait seconds of Time.time have passed
        /// since construction; it registers a RunningTask with the manager's runnable manager so
        /// Execute is polled. Example: created at time 10 with a wait of 2, it calls SetDone on the
        /// first poll after time 12.
        /// </summary>
        protected class AsyncDelayedTask : GFAsyncTask
        {
            private float _startTime;
            private float _timeToWait;
            private RunningTask _task;

            public AsyncDelayedTask( float timeToWait, GFAsyncTaskMgr aAsyncTaskMgr )
                : base( aAsyncTaskMgr, GFAsyncTask.Status.eActive )
            {
                _startTime = Time.time;
                _timeToWait = timeToWait;

                _task = new RunningTask( Execute );
                _task.RunnableMgr = aAsyncTaskMgr.RunnableMgr;
                _task.StartRunning();
            }

            public void Execute()
            {
                if( Time.time - _startTime > _timeToWait )
                {
                    // Polling stops before SetDone so Execute does not run again after completion.
                    _task.StopRunning();
                    SetDone();
                }
            }
        }

        private enum EnterTasks
        {
            eLoadScenes,
            eLoadContexts,
            eLoaded
        }

        private const float TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED = 3f;
        private const float TIME_TO_SET_OUT_LIGHT = 0.5f;
        private const float TIME_TO_FADE_OUT = 0.5f;

        private List< uint > _loadGameContextUids;
        private List< uint > _loadPauseContextUids;

        private bool _isLoadingCompleted;
        private float _loadedAtTime;
		private bool _showVSScreen;
		private Color _initialSceneColor;
		private Color _nextlSceneColor;
		private bool _lightIsSaved;
		private bool _lightIsRestored;

        private TaskToAsyncTaskAdapter _runnableTask;

        public InGameLoadComponent()
            : base( new ActionTaskCount( 0, 0, 3, 1, 0, 0 ), GFContextRunScope.eRunWhenActive )
        {
            // Chains the three enter steps so scenes load before contexts, and contexts before the
            // loaded step.
            AddTaskDependency( GFContextAction.eEnter, (uint)EnterTasks.eLoadScenes, (uint)EnterTasks.eLoadContexts );
            AddTaskDependency( GFContextAction.eEnter, (uint)EnterTasks.eLoadContexts, (uint)EnterTasks.eLoaded );

            _loadGameContextUids = new List< uint > { (uint)GameFlowContextMgr.ContextUid.eInGameSetupContext, (uint)GameFlowContextMgr.ContextUid.eInGameContext };
            _loadPauseContextUids = new List< uint > { (uint)PauseMenuFlowContextMgr.ContextUid.ePauseMenuContext, (uint)PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext, (uint)PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext };
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
			// Load state is reset only on the first step, so the later steps do not overwrite the
			// saved ambient colour.
			if( (EnterTasks)aActionTask == EnterTasks.eLoadScenes )
			{
				// Demo mode skips the versus screen and, with it, all the light handling in Run.
				_showVSScreen = Game.GlobalData.Instance.GameSetup.GameMode != Game.eGameMode.Demo;
				_initialSceneColor = RenderSettings.ambientLight;
				_lightIsSaved = false;
				_lightIsRestored = false;
			}

            GFAsyncTask retVal = AsyncTaskMgr.FailedInstance;

            switch( (EnterTasks)aActionTask )
            {
                case EnterTasks.eLoadScenes:
                {
                    _isLoadingCompleted = false;

                    // The stadium is the home team's: its Stadium value is cast to a team, and
                    // that team's abbreviation builds the level name, e.g. abbreviation ABC gives
                    // "stadium_ABC_D".
                    eTeam lEnvironment = (eTeam)SimulationDataManager.Instance.GetCYVERATeamInfo( GlobalData.Instance.GameSetup.GetTeam( TeamSide.Home ) ).Stadium;
					
					string timelapse = "_D"; // _D = day, _N = night, "_DR" = lights dim day, "_NR" = lights dim night
					string stadiumName = "stadium_" + SimulationDataManager.Instance.GetCYVERATeamInfo(lEnvironment).Abbreviation + timelapse;

                    // Demo always uses the current roster; other modes use the main user's roster
                    // option to pick the asset bundles.
                    eRosterType rosterType = eRosterType.Current;
                    if (Game.GlobalData.Instance.GameSetup.GameMode != Game.eGameMode.Demo) {
                        rosterType = GlobalData.Instance.Session.MainUser.Options.RosterType;
                    }

                    LoadLevelTask lStadiumLoadTask = new LoadLevelTask( stadiumName, BundleUtils.GetInGameAssetsBundles( rosterType ), false );
                    LoadLevelTask lGameManagerLoadTask = new LoadLevelTask( "GameManager", true ); 
                    TaskSequence lLoadLevelsDoTask = new TaskSequence( lStadiumLoadTask, lGameManagerLoadTask );
                       
                    // Stored in _runnableTask because Run must call Execute on it each frame while
                    // it is active.
                    _runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, lLoadLevelsDoTask );

                    retVal = _runnableTask;
                    break;
                }

                case EnterTasks.eLoadContexts:
                {
                    GFAsyncTaskGroup lGameContextLoadTaskGroup = new GFAsyncTaskGroup( AsyncTaskMgr );

                    retVal = lGameContextLoadTaskGroup;

                    foreach( uint lContextUid in _loadGameContextUids )
                    {
                        // Game contexts load through this component's ContextMgr and pause
                        // contexts through the PauseMenuFlowContextMgr, all in one group;
                        // CreationDone is called only after every load has been added.
                        lGameContextLoadTaskGroup.AddTask( ContextMgr.LoadContext( lContextUid ) );
                    }
                    foreach( uint lContextUid in _loadPauseContextUids )
                    {
                        lGameContextLoadTaskGroup.AddTask( ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().LoadContext( lContextUid ) );
                    }
                    
                    lGameContextLoadTaskGroup.CreationDone();
                    break;
                }

                case EnterTasks.eLoaded:
                {
                    _isLoadingCompleted = true;
                    // Start time of the post-load timeline in Run.
                    _loadedAtTime = Time.time;
                    retVal = AsyncTaskMgr.DoneInstance;

                    break;
                }
            }

            return retVal;
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            Clean();

            return base.Leave( aActionTask );
        }

        private void Clean()
        {
            _isLoadingCompleted = false;
			_loadedAtTime = -1.0f;
			_showVSScreen = false;
			_lightIsSaved = false;
			_lightIsRestored = false;
            _runnableTask = null;
        }

        protected override void Run( float deltaTime )
        {
            base.Run( deltaTime );

            if( _runnableTask != null && _runnableTask.TaskStatus == GFAsyncTask.Status.eActive )
            {
                _runnableTask.Execute( deltaTime );
            }

            if (_isLoadingCompleted)
            {
                // With t as the seconds since _loadedAtTime, the phases are: 0 to 0.5 fades the
                // background, 0.5 to 3.5 holds the versus screen, 3.5 to 4.0 blends the light, and
                // after 4.0 control falls through to the end step below. Each early return keeps
                // the later phases from running that frame.
                if (_showVSScreen) {
                    // Example: at t = 0.25 the background alpha is 1 - 0.25 / 0.5 = 0.5.
                    if (Time.time - _loadedAtTime < TIME_TO_FADE_OUT)
                    {
                        // 1 - (elapsedTime / duration)
                        UIScreenFactory.LoadingViewInstance.SetBackgroudAlpha(1.0f - (Time.time - _loadedAtTime) / TIME_TO_FADE_OUT);
                        return;
                    }
                    else
                    {
                        UIScreenFactory.LoadingViewInstance.SetBackgroudAlpha(0f);
                        if (Time.time - _loadedAtTime - TIME_TO_FADE_OUT < TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED)
                        {
                            return;
                        }
                        else if (Time.time - _loadedAtTime - TIME_TO_FADE_OUT - TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED < TIME_TO_SET_OUT_LIGHT)
                        {
                            // Set as soon as blending starts, so the reset block at the end of Run
                            // stops forcing the initial colour.
                            _lightIsRestored = true;
                            // Progress runs from 0 to 1 over the 0.5-second blend; e.g. at t =
                            // 3.75 it is (3.75 - 0.5 - 3) / 0.5 = 0.5, halfway between the two
                            // colours on each channel.
                            float progress = (Time.time - _loadedAtTime - TIME_TO_FADE_OUT - TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED) / TIME_TO_SET_OUT_LIGHT;
                            Color colorDiff = new Color(_nextlSceneColor.r - _initialSceneColor.r, _nextlSceneColor.g - _initialSceneColor.g, _nextlSceneColor.b - _initialSceneColor.b);
                            Color newColor = _initialSceneColor + new Color(progress * colorDiff.r, progress * colorDiff.g, progress * colorDiff.b);
                            RenderSettings.ambientLight = newColor;

                            return;
                        }
                    }
                }

				// Reached right after loading when there is no versus screen, or once t passes
				// 4.0; clearing the flag ends the timeline, so this block runs only once.
				_initialSceneColor = _nextlSceneColor;
                _isLoadingCompleted = false;
                return;
            }

            // Before the blend starts, the stadium's lighting is held back by reapplying the
            // pre-load colour every frame.
            if (!_lightIsRestored && _showVSScreen)
            {
                // Captures the stadium's ambient colour once, on the first frame where the last
                // loaded level's name contains "stadium_", as the blend target.
                if (Application.loadedLevelName.ToLower().Contains("stadium_") && !_lightIsSaved) {
                    _lightIsSaved = true;
                    _nextlSceneColor = RenderSettings.ambientLight;
                }

                RenderSettings.ambientLight = _initialSceneColor;
            }
        }
    }
}
