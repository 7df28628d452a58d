/*
 * Drives the post-game newspaper screen. When the player continues, it picks the next context from
 * the game mode and from season or postseason progress. Some outcomes open a popup instead, and
 * OnPopupFeedback makes the follow-up transition when that popup finishes. In demo mode Enter also
 * starts a timer task that leaves for the start menu after kDelayBeforeExit seconds. Run advances
 * that task and the rate-my-app task each frame, both while the context is entering and after it
 * has entered.
 */
using GFContextLib;
using GameFramework;
using Game.EventData;

namespace Game
{
    /// <summary>
    /// The component used by the NewsPaper context.
    /// </summary>
    public class NewsPaperComponent : GFContextComponent
    {
        //task used to show rate my app popup
        private Task _showRateMyAppPopupTask;

        private float kDelayBeforeShowingRateMyAppPopup = 1.0f;

        /// <summary>
        /// A timer followed by the exit callback, wrapped so it can also serve as the task Enter
        /// returns. It is null outside demo mode and once it has finished.
        /// </summary>
        private TaskToAsyncTaskAdapter _delayBeforeExitTask;

        /// <summary>
        /// Seconds before a demo game's newspaper exits by itself.
        /// </summary>
        private const float kDelayBeforeExit = 3;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NewsPaperComponent()
             : base(new ActionTaskCount(0, 0, 1, 1, 0, 0),
                    GFContextRunScope.eRunWhenEntered | GFContextRunScope.eRunWhenEntering)
        { }

        protected override void Run(float deltaTime)
        {
            base.Run(deltaTime);

            // The rate-my-app task is executed each frame until it reports Succeeded, then
            // dropped.
            if (_showRateMyAppPopupTask != null && _showRateMyAppPopupTask.Execute(deltaTime) == Task.Status.Succeeded)
            {
                _showRateMyAppPopupTask = null;
            }

            // Executed until IsDone, then cleared right away so later frames skip it. The
            // constructor's run scope includes entering, so this also runs while Enter's task is
            // pending.
            if (_delayBeforeExitTask != null && !_delayBeforeExitTask.IsDone)
            {
                _delayBeforeExitTask.Execute(deltaTime);
                if (_delayBeforeExitTask.IsDone)
                {
                    _delayBeforeExitTask = null;
                }
            }
        }

        override protected GFAsyncLib.GFAsyncTask Enter(uint actionTask)
        {
            // The base task is the default result and is kept unless demo mode replaces it.
            GFAsyncLib.GFAsyncTask retTask = base.Enter(actionTask);
            UIScreenFactory.NewsPaperViewInstance.OnUIScreenViewEvent += OnUICallback;
            ( (NewsPaperContext)Context ).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            // Prepare a delay before exit if we are in attract mode and its the start as most as we can do
            // (doing it after a start after first pitch would prevent from using the animation to skip to the end)
            _delayBeforeExitTask = null;
            // Only demo games get the automatic exit.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Demo)
            {
                // The sequence waits kDelayBeforeExit seconds (3) and then calls
                // OnExitTimerFinished.
                _delayBeforeExitTask = new TaskToAsyncTaskAdapter(
                    AsyncTaskMgr,
                    new TaskSequence(
                        new TimerTask(kDelayBeforeExit, true),
                        new DelegateTask(() => { OnExitTimerFinished(); })));
                // In demo mode Enter reports the delay task as its result instead of the base
                // task.
                retTask = _delayBeforeExitTask;
            }

            return retTask;
        }

        override protected GFAsyncLib.GFAsyncTask Leave(uint actionTask)
        {
            // The base Leave result is discarded; this method always reports done.
            base.Leave(actionTask);
            UIScreenFactory.NewsPaperViewInstance.OnUIScreenViewEvent -= OnUICallback;
            ( (NewsPaperContext)Context ).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
            return AsyncTaskMgr.DoneInstance;
        }

        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            // The not-qualified popup, opened only for a finished season, leads to the director's
            // cut whatever button was pressed.
            if (transitionId == PopupTransitionMap.ePopupTransition.NotQualifiedForPostSeason)
            {
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.Transitions.ePostGameToDirectorsCut, 0, device, true);
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.LostInPostSeason)
            {
                // After a postseason loss, season mode goes to the director's cut and standalone
                // postseason mode goes to its completion screen. Other modes make no transition.
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Season)
                {                    
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.Transitions.ePostGameToDirectorsCut, 0, device, true);
                }
                else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
                {
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.Transitions.ePostGameToStandalonePostSeasonComplete, 0, device, true);
                }
            }
        }

        /**
        * Handle UI callbacks
        */
        void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eNavContinue:
                    // Any pending rate-my-app task is dropped on continue.
                    _showRateMyAppPopupTask = null;
                    UIScreenView senderView = (UIScreenView)obj;
                    GameFramework.Device device = senderView.PrimaryDevice;
                    float awayTotalRuns = 0;
                    float homeTotalRuns = 0;
                    GameResult result = null;

                    switch (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode)
                    {
                        case eGameMode.Demo:
                            // A demo game continued by hand goes to the main menus.
                            ContextMgr.RequestContextTransition((uint)GameFlowContext.eType.ExitToMainMenus, 0, device, true);
                            break;

                        case eGameMode.Exhibition:
                            // In trial mode an exhibition game leads into the standalone
                            // postseason instead of the main menus.
                            if (!Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
                                ContextMgr.RequestContextTransition((uint)GameFlowContext.eType.ExitToMainMenus, 0, device, true);
                            else
                                ContextMgr.RequestContextTransition((uint)Transitions.ePostTrialGameToStandalonePostSeason, 0, device, true);
                            break;

                        case eGameMode.Season:
                            // A finished season checks postseason qualification first. An
                            // unfinished one goes back through the season transition context.
                            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Completed)
                            {
                                // Check if it qualified for playoff
                                if (!ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason.IsUserQualified)
                                {
                                    // Not qualified: a popup is shown, and OnPopupFeedback sends
                                    // the player to the director's cut afterwards.
                                    PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.NotQualifiedForPostSeason;
                                    GFContextLib.GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)GFContextLib.Transitions.eForward, (uint)transition, device, true);
                                    ( (NewsPaperContext)Context ).PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                                }
                                else
                                {
                                    homeTotalRuns = ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Home);
                                    awayTotalRuns = ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Away);
                                    result = new GameResult((homeTotalRuns > awayTotalRuns) ? true : false);
                                    // Elimination shows the loss popup, whose feedback ends the
                                    // season at the director's cut.
                                    if (ManagerSingleton<GlobalData>.Instance.LastGameStatistics.UserEliminatedFromPostseason)
                                    {
                                        PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.LostInPostSeason;
                                        GFContextLib.GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)GFContextLib.Transitions.eForward, (uint)transition, device, true);
                                        ( (NewsPaperContext)Context ).PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                                    }
                                    else if ((ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason.GetUserSeries().Level == ePostseasonLevel.WorldSeries) &&
                                        (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason.GetUserSeries().IsComplete))
                                    {
                                        // Once the user's World Series series is complete, the
                                        // season ends at the director's cut.
                                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.Transitions.ePostGameToDirectorsCut, 0, device, true);
                                    }
                                    else
                                    {
                                        // Continue Season
                                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.ePostSeasonTransitionContext, 0, device, true);
                                    }
                                }
                            }
                            else
                            {
                                // Regular-season games continue through the season transition
                                // context.
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonTransitionContext, 0, device, true);
                            }
                            break;

                        case eGameMode.Postseason:
                            homeTotalRuns = ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Home);
                            awayTotalRuns = ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Away);
                            result = new GameResult((homeTotalRuns > awayTotalRuns) ? true : false);
                            // Standalone postseason: elimination shows the same loss popup.
                            // Otherwise the completion transition is requested.
                            if (ManagerSingleton<GlobalData>.Instance.LastGameStatistics.UserEliminatedFromPostseason)
                            {
                                PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.LostInPostSeason;
                                GFContextLib.GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)GFContextLib.Transitions.eForward, (uint)transition, device, true);
                                ( (NewsPaperContext)Context ).PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                            }
                            else if ((ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries().Level == ePostseasonLevel.WorldSeries) &&
                                     (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries().IsComplete))
                            {
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.Transitions.ePostGameToStandalonePostSeasonComplete, 0, device, true);
                            }
                            else
                            {
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.Transitions.ePostGameToStandalonePostSeasonComplete, 0, device, true);
                            }
                            break;
                    }
                    break;
            }
        }

        private void OnExitTimerFinished()
        {
            // No user data is passed to the start menu transition.
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eStartMenuTransitionContext, 0, null, true);
        }
    }
}
