/*
 * Drives the postseason bracket screen, either for the standalone postseason or for the season's
 * postseason, chosen by the context it was opened from. Enter subscribes to the view and builds
 * the screen. The UI callbacks then draw new matchups, open the uniform panel, fill the shared
 * GameSetup for the user's next game, or clear the finished postseason. Each change to the
 * progress is saved with the main user's SaveGameProgressData before the next context transition
 * is requested.
 */
using GFAsyncLib;
using GFContextLib;
using GameFramework;
using Game.EventData;

namespace Game
{
    /// <summary>
    /// The component used by the PostSeason contexts: the bracket of the standalone postseason, or of the season's
    /// postseason, and the user's next game of it.
    /// </summary>
    public class PostSeasonComponent : GFContextComponent
    {
        // eStandAlonePostSeasonModeContext for the standalone postseason, eSeasonModeContext for the season's.
        private GameFlowContextMgr.ContextUid _prevContext;

        /// <summary>
        /// Built by InitScreen on Enter and rebuilt after new matchups are drawn; PlayNextGame
        /// reads its uniform list for the user's uniform.
        /// </summary>
        private TeamData _teamData;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PostSeasonComponent(GameFlowContextMgr.ContextUid prevContext)
             : base(new ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
            _prevContext = prevContext;
        }

        private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

        private bool IsStandalone { get { return _prevContext == GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext; } }

        private Postseason Postseason
        {
            get
            {
                // Read on each access, so it always follows the postseason the main user's
                // progress holds at that moment.
                return IsStandalone ? GlobalData.Session.MainUser.GameProgress.StandalonePostseason : GlobalData.Session.MainUser.GameProgress.Season.Postseason;
            }
        }

        // Over once the user is out or the World Series is won.
        private bool IsFinalState
        {
            get
            {
                PostseasonSeries userSeries = Postseason.GetUserSeries();
                // A series that is complete at a level below the World Series is not final; only
                // elimination or a complete World Series ends the postseason.
                return Postseason.IsUserEliminated || (userSeries.Level == ePostseasonLevel.WorldSeries && userSeries.IsComplete);
            }
        }

        // The matchups can be drawn again until the user plays the first game.
        private bool CanRandomizeMatchup { get { return IsStandalone && !Postseason.GameHasStarted && !IsFinalState; } }

        override protected GFAsyncTask Enter(uint actionTask)
        {
            UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent += OnUICallback;
            // The view is told the mode before InitScreen draws the matchups.
            UIScreenFactory.PostSeasonViewInstance.IsStandalonePostSeason = IsStandalone;

            InitScreen();

            return AsyncTaskMgr.DoneInstance;
        }

        override protected GFAsyncTask Leave(uint actionTask)
        {
            UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent -= OnUICallback;

            return AsyncTaskMgr.DoneInstance;
        }

        /**
        * Handle UI callbacks
        */
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eNavContinue:
                    // Continue has two meanings: once the postseason is final it ends it,
                    // otherwise it starts the user's next game.
                    if (IsFinalState)
                    {
                        EndPostseason(((UIScreenView)obj).PrimaryDevice);
                    }
                    else
                    {
                        PlayNextGame(((UIScreenView)obj).PrimaryDevice);
                    }
                    break;

                case UIEventID.eNavBack:
                    ContextMgr.RequestContextTransition((uint)Transitions.eBack, 0, ((UIScreenView)obj).PrimaryDevice, true);
                    break;

                case UIEventID.eRandomizeStandings:
                    // The request is ignored outside the standalone postseason, after the first
                    // game has started, or once the postseason is final.
                    if (CanRandomizeMatchup)
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eRandom);
                        // Setup is called again with the same team and roster type to draw new
                        // matchups; the new bracket is saved, then InitScreen rebuilds the team
                        // data and redraws the screen.
                        Postseason.Setup(Postseason.UserTeam, Postseason.RosterType);
                        GlobalData.Session.MainUser.SaveGameProgressData();
                        InitScreen();
                    }
                    break;

                case UIEventID.eShowUniformPanel:
                    // The panel is not opened while it is animating, nor after the postseason is
                    // over.
                    if (!IsFinalState && !UIScreenFactory.PostSeasonViewInstance.PanelIsAnimating)
                    {
                        UIScreenFactory.PostSeasonViewInstance.SetUniformPanelVisibility(true);
                    }
                    break;
            }
        }

        private void OnUniformChanged(TeamPanel source, int dataId)
        {
            // The panel's data id is the chosen uniform type; PlayNextGame uses it as the index
            // into the user's uniform list.
            Postseason.LastUniformType = (eUniformType)dataId;
            UIScreenFactory.PostSeasonViewInstance.SetUniformPanelVisibility(false);
        }

        private void InitScreen()
        {
            Postseason postseason = Postseason;
            eTeam userTeam = postseason.UserTeam;
            CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(userTeam);
            // Data id 0; the logo path joins the config prefix, the team abbreviation and the
            // small-logo suffix.
            _teamData = new TeamData(
                0,
                userTeam,
                teamInfo,
                UIConfig.TeamLogoPrefixPath + teamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
                userTeam.GetUniformMenuData(UIScreenFactory.PostSeasonViewInstance.MenuVariables.UniformsBank),
                false);

            // The matchups are drawn from the current postseason on each call, so after new
            // matchups are drawn the new bracket is shown.
            UIScreenFactory.PostSeasonViewInstance.DrawMatchUp(postseason);
            // Once over, the user has no next game (and the series that put the user out is played to its end).
            UIScreenFactory.PostSeasonViewInstance.SetInfo(_teamData, !IsFinalState && GetUserSide() == TeamSide.Home, OnUniformChanged, CanRandomizeMatchup, IsFinalState, !IsStandalone);
        }

        // The side of the user in the next game of the user's series.
        private TeamSide GetUserSide()
        {
            PostseasonSeries userSeries = Postseason.GetUserSeries();
            ePostseasonSeriesSide userSeriesSide = userSeries.HomeFieldAdvantageTeam == Postseason.UserTeam ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam;
            // The level gives the home or away side from two values: whether the user holds the
            // series' home-field advantage, and how many games of the series are played.
            return userSeries.Level.GetTeamSide(userSeriesSide, userSeries.GamesPlayed);
        }

        private void PlayNextGame(Device device)
        {
            Postseason postseason = Postseason;
            PostseasonSeries userSeries = postseason.GetUserSeries();
            TeamSide userSide = GetUserSide();
            // The opponent takes whichever side the user does not.
            TeamSide opponentSide = userSide == TeamSide.Home ? TeamSide.Away : TeamSide.Home;
            eTeam opponentTeam = userSeries.GetTeam(opponentSide, userSeries.GamesPlayed);
            // The home team's designated hitter rule applies to both lineups.
            eTeam homeTeam = userSeries.GetTeam(TeamSide.Home, userSeries.GamesPlayed);
            CYVERATeamInfo opponentInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(opponentTeam);
            bool isDHUsed = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam).UsesDH;

            GameSetup gameSetup = GlobalData.GameSetup;
            gameSetup.SetUser(userSide, PlayingUser.Player1, GlobalData.Session.MainUser);
            gameSetup.SetUser(opponentSide, PlayingUser.Player2, GlobalData.Session.FindUser(Device.Ai));
            gameSetup.SetTeam(userSide, postseason.UserTeam, postseason.RosterType, isDHUsed);
            gameSetup.SetTeam(opponentSide, opponentTeam, postseason.RosterType, isDHUsed);

            // With no uniform chosen, the integer value of the user's side is the index into the
            // uniform list; otherwise the chosen uniform type's value is the index.
            int uniformIndex = postseason.LastUniformType == eUniformType.None ? (int)userSide : (int)postseason.LastUniformType;
            gameSetup.SetUniform(userSide, _teamData.UniformsData[uniformIndex].Uniform);
            // The AI opponent wears its home or away uniform to match its side.
            gameSetup.SetUniform(opponentSide, opponentSide == TeamSide.Home ? opponentInfo.HomeUniform : opponentInfo.AwayUniform);

            gameSetup.NbInnings = GameSetup.kDefaultNbInnings;
            // A game of the season's postseason runs under the Season game mode.
            gameSetup.GameMode = IsStandalone ? eGameMode.Postseason : eGameMode.Season;
            gameSetup.SetDayTime();

            // Marking the game as started stops any new drawing of matchups; the flag is saved
            // before the transition to the game.
            postseason.GameHasStarted = true;
            GlobalData.Session.MainUser.SaveGameProgressData();

            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, 0, device, true);
        }

        // The postseason is over: it is cleared (with its season) and the main menu comes back.
        private void EndPostseason(Device device)
        {
            // For the season's postseason the whole season is cleared, not only its postseason.
            if (IsStandalone)
            {
                GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Clear();
            }
            else
            {
                GlobalData.Session.MainUser.GameProgress.Season.Clear();
            }
            GlobalData.Session.MainUser.SaveGameProgressData();

            ContextMgr.RequestContextTransition((uint)Transitions.eBack, 0, device, true);
        }
    }
}
