/*
 * Runs the main menu screen. On enter it listens to the screen's events, keeps the menu music
 * going, fills the four main buttons and focuses the one leading back to where the user came from.
 * A selected button is mapped back to its eMainMenuSection and becomes a transition request to
 * that mode's context, chosen from the main user's saved season or postseason state. Back returns
 * to the start menu. The leaderboard button records the focused section first, so the focus can
 * return to it.
 */
using System.Collections.Generic;
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using Game.EventData;

namespace Game
{
    /// <summary>
    /// The main menu: lists the game modes and the settings, and opens the one the user selects.
    /// </summary>
    public class MainMenuComponent : GFContextComponent
    {
        /// <summary>
        /// The main menu items, in the order of the main buttons of the screen.
        /// </summary>
        public enum eMainMenuSection
        {
            /// <summary>
            /// The values double as button Uids, as indices into the list built by InitScreen and
            /// as the focused column read when the leaderboard opens, so their order must match the
            /// screen's buttons.
            /// </summary>
            Exhibition = 0,
            Season,
            Postseason,
            Options
        }

        // The section focused when the leaderboard was opened, to focus it again when it is left.
        private eMainMenuSection _leaderboardSection;

        public MainMenuComponent()
            : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ) )
        {
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent += OnUICallback;

            // Started only when not already playing, so arriving from another menu keeps the same
            // track going instead of restarting it.
            if( false == ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying( ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID ) )
            {
                ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
            }

            InitScreen();
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            // Unhooked so screen events after leaving no longer trigger transitions.
            UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

            return AsyncTaskMgr.DoneInstance;
        }

        #region UI

        private void OnUICallback( UIEventID eventId, object obj )
        {
            switch( eventId )
            {
                case UIEventID.eItemSelection:
                {
                    ItemSelectionData eventData = (ItemSelectionData)obj;
                    CommonButtonData buttonData = eventData.Object as CommonButtonData;
                    // The Uid was set from the enum in InitScreen, so casting it back gives the
                    // section: the Season button (Uid 1) gives eMainMenuSection.Season.
                    OnSectionSelected( (eMainMenuSection)buttonData.Uid, eventData.Device );
                    break;
                }
                case UIEventID.eNavBack:
                {
                    // For a back event the object is the screen view, whose primary device is
                    // carried into the start menu.
                    UIScreenView view = (UIScreenView)obj;
                    ContextMgr.RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eStartMenuContext, 0, view.PrimaryDevice, true );
                    break;
                }
                case UIEventID.eMobileShowLeaderboards:
                {
                    FocusData focusData = UIScreenViewMgr.Instance.FocusController.GetCurrentFocusData( (Device)obj );
                    // The focused item's column is taken as the section, which relies on one main
                    // button per column in enum order: focus in column 2 records Postseason.
                    _leaderboardSection = (eMainMenuSection)focusData.NavGroup.GetItemCoordinates( focusData.Focus ).Col;
                    ContextMgr.RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eLeaderboardContext, 0, (Device)obj, true );
                    break;
                }
            }
        }

        #endregion

        #region Flow

        private void InitScreen()
        {
            List<CommonButtonData> buttons = new List<CommonButtonData>();
            // Built in enum order, so buttons[(int)section] is that section's button, as the next
            // lines rely on.
            buttons.Add( new CommonButtonData { Uid = (int)eMainMenuSection.Exhibition, Label = UILocalization.kExhibitionLabel, Description = UILocalization.kExhibitionDescription } );
            buttons.Add( new CommonButtonData { Uid = (int)eMainMenuSection.Season, Label = UILocalization.kSeasonLabel, Description = GetSeasonDescription() } );
            buttons.Add( new CommonButtonData { Uid = (int)eMainMenuSection.Postseason, Label = UILocalization.kFullPostSeasonLabel, Description = UILocalization.kFullPostSeasonDescription } );
            buttons.Add( new CommonButtonData { Uid = (int)eMainMenuSection.Options, Label = UILocalization.kSettingsLabel, Description = UILocalization.kOptionsDescription } );

            UIScreenFactory.MainMenuViewInstance.SetMainMenuDB( buttons );
            UIScreenFactory.MainMenuViewInstance.SetSeasonAndPostseasonDescription( buttons[(int)eMainMenuSection.Season].Description, buttons[(int)eMainMenuSection.Postseason].Description );
            // Focuses the button matching the context the menu was entered from, as mapped by
            // GetSectionOfContext.
            UIScreenFactory.MainMenuViewInstance.FocusMainMenu( (int)GetSectionOfContext( ContextMgr.PreviousContextUid ) );
        }

        /// <summary>
        /// Uses the same season checks as OnSectionSelected, so the description matches where the
        /// button leads. Initialized and not completed gives the progress text with games played
        /// and season length. Completed with the user qualified gives the finished text. Any other
        /// state, including completed without qualifying, gives the no-data text.
        /// </summary>
        private string GetSeasonDescription()
        {
            Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season;
            if( season.Initialized && !season.Completed )
            {
                return string.Format( UILocalization.kFullSeasonExistingDataDescriptionFormat, season.GamesPlayed, season.SeasonType.GetLength( true ) );
            }
            if( season.Completed && season.Postseason.IsUserQualified )
            {
                return UILocalization.kFullSeasonFinished;
            }
            return UILocalization.kFullSeasonNoDataDescription;
        }

        // The section that leads to the context the main menu is back from, to focus it again.
        private eMainMenuSection GetSectionOfContext( uint contextUid )
        {
            switch( (GameFlowContextMgr.ContextUid)contextUid )
            {
                case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                case GameFlowContextMgr.ContextUid.eCalendarContext:
                case GameFlowContextMgr.ContextUid.ePostSeasonBracketsContext:
                    return eMainMenuSection.Season;
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonBracketsContext:
                    return eMainMenuSection.Postseason;
                case GameFlowContextMgr.ContextUid.eOptionsContext:
                    return eMainMenuSection.Options;
                case GameFlowContextMgr.ContextUid.eLeaderboardContext:
                    // The section saved when the leaderboard was opened, so coming back from it
                    // refocuses the same button.
                    return _leaderboardSection;
                // Exhibition also covers the start menu, the exhibition mode and any other
                // context.
                default:
                    return eMainMenuSection.Exhibition;
            }
        }

        private void OnSectionSelected( eMainMenuSection section, Device device )
        {
            switch( section )
            {
                case eMainMenuSection.Exhibition:
                    ContextMgr.RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eExhibitionModeContext, 0, device, true );
                    break;
                case eMainMenuSection.Season:
                    // A season in progress goes on from its calendar, or from its postseason's bracket once its games are played
                    // and the user's team is in; a new one starts with the team selection.
                    Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season;
                    // Traced: initialized and not completed goes to the calendar. Completed with
                    // the user qualified is overridden below to the brackets. Completed without
                    // qualifying, or never initialized, starts over through the season mode
                    // context.
                    GameFlowContextMgr.ContextUid seasonContext = ( season.Initialized && !season.Completed ) ? GameFlowContextMgr.ContextUid.eCalendarContext : GameFlowContextMgr.ContextUid.eSeasonModeContext;
                    if( season.Completed && season.Postseason.IsUserQualified )
                    {
                        seasonContext = GameFlowContextMgr.ContextUid.ePostSeasonBracketsContext;
                    }
                    ContextMgr.RequestContextTransition( (uint)seasonContext, 0, device, true );
                    break;
                case eMainMenuSection.Postseason:
                    // Likewise a standalone postseason in progress goes on from its bracket.
                    bool postseasonInProgress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.Initialized;
                    // An initialized standalone postseason goes to its brackets, otherwise to its
                    // mode context.
                    ContextMgr.RequestContextTransition( (uint)( postseasonInProgress ? GameFlowContextMgr.ContextUid.eStandAlonePostSeasonBracketsContext : GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext ), 0, device, true );
                    break;
                case eMainMenuSection.Options:
                    ContextMgr.RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eOptionsContext, 0, device, true );
                    break;
            }
        }

        #endregion
    }
}
