/*
 * Runs the first mobile team-selection screen, whose behaviour depends on the mode context that
 * led here. InitScreen builds the team list with CreateTeamDB, hands it to the view and restores
 * earlier picks. OnUICallback then stores each pick in PlayersDataReady, one slot per playing
 * user. Exhibition waits for both players' picks, writes them into the shared GameSetup and moves
 * forward. Season mode opens a season-length popup whose answer arrives in OnPopupFeedback, and
 * standalone postseason sets up its progress and moves forward at once. Forward transitions pass
 * an object array of device, previous context and, outside exhibition, the chosen team.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GFAsyncLib;
using GFContextLib;
using Game.EventData;

namespace Game
{
    public class MobileTeamSelectPart1Component : GFContextLib.GFContextComponent
    {
        // In-inning ranges
        protected const int _minInning = 1;
        protected const int _maxInning = 9;
        protected const int kInningCountOnTrialGame = 3;
        /// <summary>
        /// Mode context that opened this screen. It chooses the branch taken on a team pick and
        /// whether the season popup handler is hooked.
        /// </summary>
        protected GameFlowContextMgr.ContextUid _prevContext;
        /// <summary>
        /// Holds every eTeam value from 0 up to eTeam.Count - 1 in enum order, so a list position
        /// equals the team's numeric value.
        /// </summary>
        protected List<eTeam> teams;
        /// <summary>
        /// _homeTeam and _awayTeam hold which playing user sits on each side, not a team. The
        /// side-swap event exchanges them.
        /// </summary>
        protected PlayingUser _homeTeam;
        protected PlayingUser _awayTeam;
        /// <summary>
        /// One slot per PlayingUser. InitScreen recreates the array empty and selection events fill
        /// it, so a slot stays null until that user picks.
        /// </summary>
        protected TeamSelectionData[] PlayersDataReady;

        // Screen Variables
        protected int _inningCount;
        protected readonly int[] kMobilePossibleInningCount = new int[3] { 3, 6, 9 };
        protected int _mobileGameLenghtPage;

        protected int _seasonLengthIndex;

        public MobileTeamSelectPart1Component(GameFlowContextMgr.ContextUid prevContext)
             : base(new GFContextLib.GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
            _prevContext = prevContext;
            teams = new List<eTeam>();
            for (eTeam team = 0; team < eTeam.Count; ++team)
                teams.Add(team);
        }

        /// <summary>
        /// Shortcuts to the GlobalData singleton and its GameSetup, read afresh on every access.
        /// </summary>
        private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

        private GameSetup _gameSetup { get { return ManagerSingleton<GlobalData>.Instance.GameSetup; } }

        override protected GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            UIScreenFactory.MobileTeamSelectionPart1ViewInstance.OnUIScreenViewEvent += OnUICallback;
            // The popup handler is attached only in season mode, the one branch that opens a
            // popup. Leave tests the same condition, so the detach matches the attach.
            if (_prevContext == GameFlowContextMgr.ContextUid.eSeasonModeContext)
                ((MobileTeamSelectPart1Context)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            InitScreen();

            return AsyncTaskMgr.DoneInstance;
        }

        override protected GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.MobileTeamSelectionPart1ViewInstance.OnUIScreenViewEvent -= OnUICallback;
            if (_prevContext == GameFlowContextMgr.ContextUid.eSeasonModeContext)
                ((MobileTeamSelectPart1Context)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

            return AsyncTaskMgr.DoneInstance;
        }

        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            // Only the season-length popup is handled here; results from other popups are ignored.
            if (transitionId == PopupTransitionMap.ePopupTransition.SeasonLength)
            {
                // Colliders were switched off when the popup opened, so they come back on for
                // every answer, cancel included.
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.EnableColliders(true);
                // Choice1 to Choice3 become season-length indexes 0 to 2, which are cast to
                // eSeasonType below. Cancel returns early and leaves the screen open for another
                // pick.
                switch (popupData.Type)
                {
                    case PopupButtonData.eButtonType.Choice1:
                        _seasonLengthIndex = 0;
                        break;
                    case PopupButtonData.eButtonType.Choice2:
                        _seasonLengthIndex = 1;
                        break;
                    case PopupButtonData.eButtonType.Choice3:
                        _seasonLengthIndex = 2;
                        break;
                    case PopupButtonData.eButtonType.Cancel:
                        return;
                }

                // The season is built from Player1's pick, stored by OnUICallback before the popup
                // opened, and the progress is saved before the screen leaves.
                GlobalData.Session.MainUser.GameProgress.Season.Setup((eSeasonType)_seasonLengthIndex, PlayersDataReady[(int)PlayingUser.Player1].TeamData.Team, GlobalData.Session.MainUser.Options.RosterType);
                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
                GlobalData.Session.MainUser.SaveGameProgressData();
                // The array carries device, previous context and team, in that order. A reader
                // such as MobileTeamSelectPart2Component.InitScreen takes index 1 as the context
                // and index 2 as the team.
                ContextMgr.RequestContextTransition((uint)Transitions.eForward, 0, new object[] { PlayersDataReady[(int)PlayingUser.Player1].Device, _prevContext, PlayersDataReady[(int)PlayingUser.Player1].TeamData.Team }, true);
            }
        }

        /**
         * Handle UI callbacks
         */
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eTeamSideSwapped:
                    // Swapping the users and resending both sides keeps the view in step with
                    // _homeTeam and _awayTeam. The exhibition branch later uses these fields to
                    // order the picks.
                    Utilities.Swap(ref _awayTeam, ref _homeTeam);

                    SetTeamSide(_homeTeam, TeamSide.Home);
                    SetTeamSide(_awayTeam, TeamSide.Away);

                    break;

                // Back to previous context
                case UIEventID.eNavBack:
                    {
                        ContextMgr.RequestContextTransition((uint)Transitions.eBack, 0, ((UIScreenView)obj).PrimaryDevice, true);
                        break;
                    }

                // obj is expected to be ItemSelectionData that wraps a TeamSelectionData. A new
                // pick overwrites any earlier pick from the same user.
                case UIEventID.eItemSelection:
                    Game.EventData.ItemSelectionData itemSelectionData = ((Game.EventData.ItemSelectionData)obj);

                    TeamSelectionData teamSelection = itemSelectionData.Object as TeamSelectionData;

                    PlayersDataReady[(int)teamSelection.PlayingUser] = teamSelection;

                    switch (_prevContext)
                    {
                        case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                            {
                                // Nothing happens until both players have picked; the first pick
                                // is only stored.
                                if (PlayersDataReady[(int)PlayingUser.Player1] != null && PlayersDataReady[(int)PlayingUser.Player2] != null)
                                {
                                    // Orders the picks as home then away, and the loop below reads
                                    // them back by side index. Example: if Player1 is _homeTeam,
                                    // the first entry is Player1's pick. Player1 is then not
                                    // _awayTeam, so the second entry is Player2's.
                                    TeamSelectionData[] dataToPass = new TeamSelectionData[2]
                                {
                                PlayersDataReady[(int)PlayingUser.Player1].PlayingUser == _homeTeam ? PlayersDataReady[(int)PlayingUser.Player1] : PlayersDataReady[(int)PlayingUser.Player2],
                                PlayersDataReady[(int)PlayingUser.Player1].PlayingUser == _awayTeam ? PlayersDataReady[(int)PlayingUser.Player1] : PlayersDataReady[(int)PlayingUser.Player2]
                                };

                                    eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType;

                                    // The DH rule comes from the home team alone and is applied to
                                    // both sides.
                                    CYVERATeamInfo homeTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(dataToPass[(int)TeamSide.Home].TeamData.Team);
                                    bool isDHUsed = homeTeamInfo.UsesDH;
                                    for (TeamSide side = TeamSide.Home; side < TeamSide.Count; ++side)
                                    {
                                        TeamSelectionData currentSide = dataToPass[(int)side];
                                        // Each side's user is looked up from the device that made
                                        // that pick.
                                        User user = GlobalData.Session.FindUser(currentSide.Device);

                                        _gameSetup.SetUser(side, currentSide.PlayingUser, user);
                                        _gameSetup.SetTeam(side, currentSide.TeamData.Team, rosterType, isDHUsed);
                                    }

                                    _gameSetup.GameMode = eGameMode.Exhibition;

                                    _gameSetup.SetDayTime(true);

                                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
                                    // No team is passed here. A reader such as
                                    // MobileTeamSelectPart2Component takes the teams from
                                    // GameSetup in exhibition mode.
                                    ContextMgr.RequestContextTransition((uint)Transitions.eForward, 0, new object[] { PlayersDataReady[(int)PlayingUser.Player1].Device, _prevContext }, true);
                                }
                            }
                            break;

                        case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                            {
                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);

                                // Any existing season progress is cleared before the length popup
                                // opens, even if the popup is then cancelled.
                                GlobalData.Session.MainUser.GameProgress.Season.Clear();
                                // Colliders are disabled so the selection screen can't be used
                                // while the popup is up. OnPopupFeedback turns them back on.
                                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.EnableColliders(false);

                                PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.SeasonLength;
                                // The popup manager starts the season-length popup and the
                                // context's feedback component runs it. Its result comes back
                                // through OnPopupFeedback.
                                GFContextLib.GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)GFContextLib.Transitions.eForward, (uint)transition, Context.UserData, true);
                                ((MobileTeamSelectPart1Context)Context).PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                                break;
                            }
                        case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                            {
                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);

                                // Standalone postseason progress is reset and rebuilt from
                                // Player1's team and roster option. The screen then moves on
                                // without a popup.
                                GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Clear();

                                GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Setup(PlayersDataReady[(int)PlayingUser.Player1].TeamData.Team, GlobalData.Session.MainUser.Options.RosterType);

                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);

                                // To stop go back from the trial game when the player goes into a standalone post season (42224)
                                ContextMgr.RequestContextTransition((uint)Transitions.eForward, 0, new object[] { UIScreenFactory.MobileTeamSelectionPart1ViewInstance.PrimaryDevice, _prevContext, PlayersDataReady[(int)PlayingUser.Player1].TeamData.Team }, true);
                                break;
                            }
                    }
                    break;
            }
        }


        private void InitScreen()
        {
            // Fresh empty slots on every entry, so picks from an earlier visit never count toward
            // the exhibition check.
            PlayersDataReady = new TeamSelectionData[(int)PlayingUser.Count];

            // The view receives the team list, the device stored in the context's user data and
            // the AI device.
            UIScreenFactory.MobileTeamSelectionPart1ViewInstance.Setup
            (
                UILocalization.kTeamSelection,
                _prevContext,
                CreateTeamDB(),
                (GameFramework.Device)Context.UserData,
                string.Empty,
                GameFramework.Device.Ai,
                string.Empty
            );

            // All-star teams are enabled only for exhibition.
            UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetAllStarTeamsEnable((_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext));
            // When coming back from another context, earlier picks are shown again. From the
            // newspaper both players' teams come from GameSetup; from season or standalone
            // postseason only Player1's saved user team is restored. The controlled user is
            // switched to set each pick and is left on Player1.
            if (ContextMgr.PreviousContextUid == (uint)GameFlowContextMgr.ContextUid.eNewsPaperContext)  // In case of returning from postgame
            {
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetControlledUser(PlayingUser.Player1);
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetTeamSelection(PlayingUser.Player1, _gameSetup.GetTeamFromPlayingUser(PlayingUser.Player1));

                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetControlledUser(PlayingUser.Player2);
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetTeamSelection(PlayingUser.Player2, _gameSetup.GetTeamFromPlayingUser(PlayingUser.Player2));

                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetControlledUser(PlayingUser.Player1);
            }
            else if (ContextMgr.PreviousContextUid == (uint)GameFlowContextMgr.ContextUid.eSeasonModeContext)
            {
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetControlledUser(PlayingUser.Player1);
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetTeamSelection(PlayingUser.Player1, GlobalData.Session.MainUser.GameProgress.Season.UserTeam);
            }
            else if (ContextMgr.PreviousContextUid == (uint)GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext)
            {
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetControlledUser(PlayingUser.Player1);
                UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetTeamSelection(PlayingUser.Player1, GlobalData.Session.MainUser.GameProgress.StandalonePostseason.UserTeam);
            }
            else
            {
                // A fresh entry puts Player1 on the away side and Player2 at home. The other
                // branches leave _homeTeam and _awayTeam as they already were.
                _awayTeam = PlayingUser.Player1;
                _homeTeam = PlayingUser.Player2;
            }

            SetTeamSide(_homeTeam, TeamSide.Home);
            SetTeamSide(_awayTeam, TeamSide.Away);
        }

        private void SetTeamSide(PlayingUser playingUser, TeamSide side)
        {
            UIScreenFactory.MobileTeamSelectionPart1ViewInstance.SetTeamSide(playingUser, side);
        }

        /// <summary>
        /// Builds one TeamData per entry of teams, using its list index as the id, then appends one
        /// extra random entry.
        /// </summary>
        private List<TeamData> CreateTeamDB()
        {
            TeamData teamData;
            List<TeamData> teamList = new List<TeamData>();

            bool teamLocked = false;
            for (int i = 0; i < teams.Count; ++i)
            {
                // The two all-star entries take their lock flags from GlobalData. In trial mode
                // any other team is locked unless it is StLouis or Boston.
                if (i == (int)eTeam.AL_AllStar)
                    teamLocked = GlobalData.AllStarAmericanTeamLocked;
                else if (i == (int)eTeam.NL_AllStar)
                    teamLocked = GlobalData.AllStarNationalTeamLocked;
                else if (Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
                    teamLocked = teams[i] != eTeam.StLouis && teams[i] != eTeam.Boston;

                // The logo path joins the prefix, the team's abbreviation and the small-logo
                // suffix. No uniform data is given on this screen.
                teamData = new TeamData(i,
                    teams[i],
                    ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teams[i]),
                    UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teams[i]).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
					null,
                    teamLocked);

                teamList.Add(teamData);
            }

			// The random entry gets id teams.Count, one past the last real team. It has no team
			// info, its team value is eTeam.Arizona and it is never locked. Example: with N real
			// teams the ids run 0 to N - 1 and this entry is N.
			TeamData teamData1 = new TeamData (teams.Count,
																				 eTeam.Arizona,
			                                     null,
			                                     UIConfig.TeamLogoPrefixPath + "RANDOM" + UIConfig.TeamSmallLogoSuffixPath,
			                                     null,
			                                     false);

			teamList.Add(teamData1);
			return teamList;
        }

    }
}
