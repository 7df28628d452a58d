/*
 * Shows the user's season calendar one month at a time and starts the next scheduled game from it.
 * On Enter, InitScreen builds the schedule, the month range and the team data. ShowMonth gathers
 * the games of one month and, for those already played, their scores. PlayNextGame fills the
 * shared GameSetup for the next game, or opens the postseason brackets once the season is
 * completed. A month index is the game's calendar month minus the first game's month, and the
 * schedule index of the next game is the number of games played.
 */
using System.Collections.Generic;
using GFAsyncLib;
using GFContextLib;
using GameFramework;
using Game.EventData;

namespace Game
{
    /// <summary>
    /// The component used by the Calendar context: the user's season month by month, the next game played from it.
    /// </summary>
    public class CalendarComponent : GFContextComponent
    {
        // The user's games of the season with the All-Star game, in order.
        private List<GameSchedule> _schedule;

        // The month of the first game: the months of the calendar are counted from it.
        private int _firstMonth;

        /// <summary>
        /// The number of calendar months from the first game to the last, both counted.
        /// </summary>
        private int _monthCount;

        /// <summary>
        /// The month on screen, kept between 0 and _monthCount - 1 by the month arrows.
        /// </summary>
        private int _currentMonthIndex;

        private TeamData _teamData;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CalendarComponent()
             : base(new ActionTaskCount(0, 0, 1, 1, 0, 0))
        { }

        private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

        /// <summary>
        /// Read on each access from the main user's progress.
        /// </summary>
        private Season Season { get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season; } }

        override protected GFAsyncTask Enter(uint actionTask)
        {
            UIScreenFactory.CalendarViewInstance.OnUIScreenViewEvent += OnUICallback;

            InitScreen();

            return AsyncTaskMgr.DoneInstance;
        }

        override protected GFAsyncTask Leave(uint actionTask)
        {
            UIScreenFactory.CalendarViewInstance.OnUIScreenViewEvent -= OnUICallback;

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
                    PlayNextGame(((UIScreenView)obj).PrimaryDevice);
                    break;

                case UIEventID.eNavBack:
                    ContextMgr.RequestContextTransition((uint)Transitions.eBack, 0, ((UIScreenView)obj).PrimaryDevice, true);
                    break;

                case UIEventID.eShowStandings:
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonStandingContext, 0, obj, true);
                    break;

                case UIEventID.eShowUniformPanel:
                    if (!Season.Completed)
                    {
                        UIScreenFactory.CalendarViewInstance.SetUniformPanelVisibility(true);
                    }
                    break;

                case UIEventID.eMonthIncrease:
                    // The arrows stop at the first and last month without wrapping around.
                    if (_currentMonthIndex < _monthCount - 1)
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
                        ShowMonth(_currentMonthIndex + 1);
                    }
                    break;

                case UIEventID.eMonthDecrease:
                    if (_currentMonthIndex > 0)
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease);
                        ShowMonth(_currentMonthIndex - 1);
                    }
                    break;

                case UIEventID.eJumpMonth:
                    // While the season runs this jumps back to the next game's month; once it is
                    // completed it leads to the postseason brackets through PlayNextGame.
                    if (Season.Completed)
                    {
                        PlayNextGame(UIScreenFactory.CalendarViewInstance.PrimaryDevice);
                    }
                    else
                    {
                        ShowMonth(GetMonthIndex(NextGame));
                    }
                    break;
            }
        }

        private void OnUniformChanged(TeamPanel source, int dataId)
        {
            // The panel's data id is the chosen uniform type; PlayNextGame uses it as the index
            // into the user's uniform list.
            Season.LastUniformType = (eUniformType)dataId;
            UIScreenFactory.CalendarViewInstance.SetUniformPanelVisibility(false);
        }

        // The next game of the user, the last one once the season is over.
        private GameSchedule NextGame
        {
            // GamesPlayed is the schedule index of the next game because the schedule is in
            // playing order: with 3 games played the next game is _schedule[3], the fourth. After
            // the season is completed the last game is used instead.
            get { return _schedule[Season.Completed ? _schedule.Count - 1 : Season.GamesPlayed]; }
        }

        private int GetMonthIndex(GameSchedule game)
        {
            // Example: with a first game in April (4), a September game (9) is at index 5.
            return game.Date.Month - _firstMonth;
        }

        private void InitScreen()
        {
            Season season = Season;
            _schedule = ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GenerateGameSchedule(season.UserTeam, season.SeasonType, true);
            // Reading the first and last game requires a non-empty schedule.
            _firstMonth = _schedule[0].Date.Month;
            // Example: games from April to September give 9 - 4 + 1 = 6 months.
            _monthCount = GetMonthIndex(_schedule[_schedule.Count - 1]) + 1;

            GameSchedule nextGame = NextGame;
            // The next game's date is only shown while the season runs; after completion NextGame
            // is just the last game.
            if (!season.Completed)
            {
                UIScreenFactory.CalendarViewInstance.SetNextGameDate(nextGame.Date.Day, GetMonthIndex(nextGame));
            }

            // For the All-Star game the user plays as the All-Star team that matches the user's
            // team, so its info, logo and uniforms are used.
            eTeam team = nextGame.IsAllStarGame ? season.UserTeam.CorrespondingAllStar() : season.UserTeam;
            CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team);
            _teamData = new TeamData(
                0,
                team,
                teamInfo,
                UIConfig.TeamLogoPrefixPath + teamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
                team.GetUniformMenuData(UIScreenFactory.CalendarViewInstance.MenuVariables.UniformsBank),
                false);
            // The panel is told whether the user's team is home in the next game.
            UIScreenFactory.CalendarViewInstance.SetUniformPanelInfo(_teamData, nextGame.GetPlayerSide(team) == TeamSide.Home, OnUniformChanged);

            ShowMonth(GetMonthIndex(nextGame));
        }

        private void ShowMonth(int monthIndex)
        {
            Season season = Season;
            List<GameSchedule> monthGames = new List<GameSchedule>();
            List<LWGameScore> monthResults = new List<LWGameScore>();
            // Games are scanned in schedule order, so a month's results line up with its first
            // games; a score exists only for schedule indices below GamesPlayed.
            for (int i = 0; i < _schedule.Count; ++i)
            {
                if (GetMonthIndex(_schedule[i]) == monthIndex)
                {
                    monthGames.Add(_schedule[i]);
                    if (i < season.GamesPlayed)
                    {
                        monthResults.Add(season.GetGameScore(i));
                    }
                }
            }

            _currentMonthIndex = monthIndex;
            UIScreenFactory.CalendarViewInstance.SetVisualForMonth(monthGames, monthResults, season.UserTeam, monthIndex);
        }

        /// <summary>
        /// Called from Continue, and from the month jump once the season is completed.
        /// </summary>
        private void PlayNextGame(Device device)
        {
            Season season = Season;
            // A completed season has no game left, so the postseason brackets are opened instead.
            if (season.Completed)
            {
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.ePostSeasonBracketsContext, 0, device, true);
                return;
            }

            GameSchedule game = NextGame;
            eTeam userTeam = game.IsAllStarGame ? season.UserTeam.CorrespondingAllStar() : season.UserTeam;
            TeamSide userSide = game.GetPlayerSide(userTeam);
            TeamSide opponentSide = game.GetOpponentSide(userTeam);
            eTeam opponentTeam = game.GetTeam(opponentSide);
            CYVERATeamInfo opponentInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(opponentTeam);
            // The home team's designated hitter rule applies to both lineups.
            bool isDHUsed = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(game.HomeTeam).UsesDH;

            GameSetup gameSetup = GlobalData.GameSetup;
            gameSetup.SetUser(userSide, PlayingUser.Player1, GlobalData.Session.MainUser);
            gameSetup.SetUser(opponentSide, PlayingUser.Player2, GlobalData.Session.FindUser(Device.Ai));
            gameSetup.SetTeam(userSide, userTeam, season.RosterType, isDHUsed);
            gameSetup.SetTeam(opponentSide, opponentTeam, season.RosterType, isDHUsed);

            // With no uniform chosen, the integer value of the user's side is the index into the
            // uniform list; otherwise the chosen uniform type's value is the index.
            int uniformIndex = season.LastUniformType == eUniformType.None ? (int)userSide : (int)season.LastUniformType;
            gameSetup.SetUniform(userSide, _teamData.UniformsData[uniformIndex].Uniform);
            gameSetup.SetUniform(opponentSide, opponentSide == TeamSide.Home ? opponentInfo.HomeUniform : opponentInfo.AwayUniform);

            gameSetup.NbInnings = GameSetup.kDefaultNbInnings;
            gameSetup.GameMode = eGameMode.Season;
            // Unlike the postseason, the schedule decides whether the game is played by day.
            gameSetup.SetDayTime(game.IsDayGame);

            // The started flag is saved with the progress before the transition to the game.
            season.GameHasStarted = true;
            GlobalData.Session.MainUser.SaveGameProgressData();

            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, 0, device, true);
        }
    }
}
