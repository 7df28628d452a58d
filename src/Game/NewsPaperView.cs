/*
 * Builds and runs the post-game newspaper screen. Show reads the last game's statistics and the
 * main user's season or postseason state, and picks a winner by comparing total runs. It then
 * writes a headline, subtitle, date, game length, line score and batting stats into the widgets
 * held by the NewsPaperVariables component that ResolveAssets fetches. Animations gate the screen:
 * input listeners and the rate-app popup arrive only once the intro reports finished through
 * OnAnimationFinished, and Hide leaves base.Hide and OnLeft to the outro's finish. While the popup
 * is open, both input handlers drop input. Otherwise a select press continues on, and Action1
 * posts the result to Facebook, logging in first when needed.
 */
using UnityEngine;
using Facebook;
using System.Collections.Generic;

namespace Game
{
    public class NewsPaperView : UIScreenView
    {
        /// <summary>
        /// Component on the screen's UI object that holds every label, button, animator and prefab
        /// this view writes to. It is set in ResolveAssets and nulled in Destroy, so Show, Hide and
        /// the handlers all rely on ResolveAssets having run first.
        /// </summary>
        protected NewsPaperVariables _menuVariables;

        protected UIButtonPrompts _promptsBar;

        /// <summary>
        /// Created under the front panel in ResolveAssets. The intro handler asks it to show, and
        /// while its IsOpen flag is set both input handlers return at once.
        /// </summary>
        private RateMyAppPopup _rateMyAppPopupInstance;

        /// <summary>
        /// One line-score row per team side, indexed by (int)TeamSide. It is serialized so its
        /// label lists can be filled in the inspector. Show writes Scores as nine inning slots
        /// (0-8) followed by runs, hits and errors at 9, 10 and 11, so each Scores list needs at
        /// least 12 labels. Stats is indexed by NewsPaperStats and needs at least 9.
        /// </summary>
        [System.Serializable]
        public class NewsPaperTeamRow
        {
            public List<UILabel> TeamNames;
            public List<UILabel> Scores;
            public List<UILabel> Stats;
        }

        /// <summary>
        /// Column order of each row's Stats labels, from at-bats at 0 to batting average at 8.
        /// Count equals 9, and Show also uses it as the index of the runs-total slot in Scores,
        /// right after the nine inning slots.
        /// </summary>
        private enum NewsPaperStats : int
        {
            AB = 0,
            H,
            TwoB,
            ThreeB,
            HR,
            SO,
            BB,
            SB,
            AVG,
            Count
        }

        public NewsPaperView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
        {
        }

        protected override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Recomputes everything from GlobalData.LastGameStatistics and the main user's progress on
        /// every call, so it has to run after the finished game's statistics are stored.
        /// </summary>
        public override void Show()
        {
            base.Show();
            

            AudioController.PauseCategory("Crowd", 1f);
            // The intro starts before any label is written. If an animator is missing,
            // PlayScreenAnimation runs the Intro handler immediately, so focus, listeners and the
            // popup are set up before the rest of Show finishes.
            PlayScreenAnimation(NewsPaperVariables.eAnimationControllerType.FrontPanel, NewsPaperVariables.eAnimationList.Intro);
            PlayScreenAnimation(NewsPaperVariables.eAnimationControllerType.MobileGenericSection, NewsPaperVariables.eAnimationList.Intro);

            OnEntered();

            // Cleared first so that modes skipping the date block below (Demo, exhibitions, later
            // postseason games) show no date left over from an earlier visit.
            _menuVariables.GameDate.text = string.Empty;

            Game.eGameMode currGameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;

            CreatePromptBar(currGameMode);


            // Only Season mode gets a date, and only while the user is not yet into the
            // postseason. That means one of these holds: the season is not completed, there is no
            // user series, the user series Level equals 0, or it is a division series with no
            // games played whose user team is not a wild-card team.
            if (currGameMode != Game.eGameMode.Demo)
            {
                var currSeasonInfo = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season;
                if (currGameMode == Game.eGameMode.Season && (!currSeasonInfo.Completed || currSeasonInfo.Postseason.GetUserSeries() == null || currSeasonInfo.Postseason.GetUserSeries().Level == 0 || (currSeasonInfo.Postseason.GetUserSeries().Level == ePostseasonLevel.DivisionSeries && currSeasonInfo.Postseason.GetUserSeries().GamesPlayed == 0 && !currSeasonInfo.Postseason.IsWildCardTeam(currSeasonInfo.UserTeam))))
                {
                    // The schedule is generated for the user's team and season type.
                    List<GameSchedule> schedule = ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GenerateGameSchedule(currSeasonInfo.UserTeam, currSeasonInfo.SeasonType, true);
                    // Picks the GamesPlayed-th entry of the schedule, e.g. schedule[4] after 5
                    // games. With GamesPlayed at 0 the index would be -1 and the list indexer
                    // throws, so this needs at least one game played.
                    var currGameDay = schedule[currSeasonInfo.GamesPlayed - 1];
                    var date = currGameDay.Date;
                    _menuVariables.GameDate.text = string.Format(UILocalization.kNewsPaperDateFormat, date.Month, date.Day, date.Year);
                }
            }

            GameStatistic lastStats = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
            // Home wins only with a strictly greater total. Every other case, ties included,
            // counts Away as the winner, e.g. 3-3 gives Away.
            TeamSide winningTeamSide = lastStats.Score.GetTotalTeamRuns(TeamSide.Home) > lastStats.Score.GetTotalTeamRuns(TeamSide.Away) ? TeamSide.Home : TeamSide.Away;
            
               
            eTeam winningTeam = winningTeamSide == TeamSide.Home ? lastStats.HomeTeam : lastStats.AwayTeam;

            eTeam losingTeam = winningTeamSide == TeamSide.Home ? lastStats.AwayTeam : lastStats.HomeTeam;

            CYVERATeamInfo winning = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(winningTeam);
            CYVERATeamInfo losing = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(losingTeam);

             

            // Upper-cased once here and reused by every headline and subtitle format below.
            string winningTitle = winning.NewsPaperName.ToUpper();
            string losingTitle = losing.NewsPaperName.ToUpper();

            // True when the user on the winning side is the session's main user. It decides winner
            // or loser wording in Season and Postseason modes and whether the Facebook button is
            // shown at the end of Show.
            bool userWin = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(winningTeamSide).IsMainUser;

            switch (currGameMode)
            {
                // Demo always uses the player-won wording, whichever side won.
                case Game.eGameMode.Demo:
                    _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerWinnerFormat, winningTitle);
                    _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAILoserFormat, losingTitle, lastStats.Score.GetTotalTeamRuns(winningTeamSide), lastStats.Score.GetTotalTeamRuns(winningTeamSide.OtherSide()));
                    break;
                case Game.eGameMode.Exhibition:
                    // Trial exhibitions also use the player-won wording. Full exhibitions choose
                    // by whether the winning side's device is not the AI, so a game between two
                    // human-controlled sides always reads as a player win.
                    if (Game.GameContentAcessibilityManager.Instance.IsTrialMode)
                    {
                        _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerWinnerFormat, winningTitle);
                        _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAILoserFormat, losingTitle, lastStats.Score.GetTotalTeamRuns(winningTeamSide), lastStats.Score.GetTotalTeamRuns(winningTeamSide.OtherSide()));
                    }
                    else
                    {
                        var user = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(winningTeamSide);
                        if (user.Device != GameFramework.Device.Ai)
                        {
                            _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerWinnerFormat, winningTitle);
                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAILoserFormat, losingTitle, lastStats.Score.GetTotalTeamRuns(winningTeamSide), lastStats.Score.GetTotalTeamRuns(winningTeamSide.OtherSide()));
                        }
                        else
                        {
                            _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerLoserFormat, losingTitle);
                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAIWinnerFormat, winningTitle, lastStats.Score.GetTotalTeamRuns(winningTeamSide), lastStats.Score.GetTotalTeamRuns(winningTeamSide.OtherSide()));
                        }
                    }
                    break;
                // Season and Postseason share the headline logic and differ only in which
                // postseason bracket is read.
                case Game.eGameMode.Season:
                case Game.eGameMode.Postseason:

                    var currSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season;
                    // In Season mode the bracket belongs to the season. In Postseason mode it is
                    // the standalone bracket.
                    var currPostSeason = currGameMode == Game.eGameMode.Season ? ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason : ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason;

                    int maxGamesInSeason = currSeason.SeasonType.GetLength(true);

                    // Regular-game wording applies in these cases: the season is still running in
                    // Season mode, the user has no series, a division series has no games played,
                    // a wild-card series has had 0 or 1 games, or the user did not qualify. The
                    // later GetUserSeries() calls in this chain are safe from null only because
                    // the || short-circuits on the null check first.
                    if ((!currSeason.Completed && currGameMode == Game.eGameMode.Season) || currPostSeason.GetUserSeries() == null 
                        || (currPostSeason.GetUserSeries().Level == ePostseasonLevel.DivisionSeries && currPostSeason.GetUserSeries().GamesPlayed == 0) 
                        || (currPostSeason.GetUserSeries().Level == ePostseasonLevel.WildCardSeries && currPostSeason.GetUserSeries().GamesPlayed <= 1) 
                        || !currPostSeason.IsUserQualified)
                    {

                        if (userWin)
                        {
                            _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerWinnerFormat, winningTitle);
                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAILoserFormat, losingTitle, lastStats.Score.GetTotalTeamRuns(winningTeamSide), lastStats.Score.GetTotalTeamRuns(winningTeamSide.OtherSide()));
                        }
                        else
                        {
                            _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerLoserFormat, losingTitle);
                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAIWinnerFormat, winningTitle, lastStats.Score.GetTotalTeamRuns(winningTeamSide), lastStats.Score.GetTotalTeamRuns(winningTeamSide.OtherSide()));
                        }
                        // In Season mode, an All-Star winning team overrides the subtitle. The
                        // user gets a fixed line for a win; otherwise the loss line names the
                        // winning team's league prefix (American or National).
                        if (currGameMode == Game.eGameMode.Season 
                            && winningTeam.IsAllStar())
                        {
                            if (userWin)
                            {
                                _menuVariables.NewsSubTitle.text = UILocalization.kNewsPaperAllStarGameSubtitle;
                            }
                            else
                            {
                                _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAllStarGameLossSubTitle, winningTeam.GetLeague() == eLeague.American ? UILocalization.kSeasonStandingAmericanDivisionPrefix : UILocalization.kSeasonStandingNationalDivisionPrefix);
                            }
                        }
                    }
                    else
                    {
                        // With no games played in the user's current series, the headline is about
                        // the series just finished, one level below. For example, a championship
                        // series with 0 games played gives DivisionSeries, while 2 games played
                        // keeps ChampionshipSeries. This relies on the numeric order of
                        // ePostseasonLevel.
                        ePostseasonLevel prevSeriesLevel = currPostSeason.GetUserSeries().GamesPlayed == 0 ? currPostSeason.GetUserSeries().Level - 1 : currPostSeason.GetUserSeries().Level;

                        eLeague leagueToUse = currPostSeason.GetUserSeries().League;

                        // Series label used by the series-score and elimination formats. It is
                        // ALDS/NLDS or ALCS/NLCS depending on the user series' league, and the
                        // World Series label for any other level.
                        string vsTeamName;
                        if (prevSeriesLevel == ePostseasonLevel.DivisionSeries)
                        {
                            if (leagueToUse == eLeague.American)
                            {
                                vsTeamName = UILocalization.kNewsPaperALDS;
                            }
                            else
                            {
                                vsTeamName = UILocalization.kNewsPaperNLDS;
                            }
                        }
                        else if (prevSeriesLevel == ePostseasonLevel.ChampionshipSeries)
                        {
                            if (leagueToUse == eLeague.American)
                            {
                                vsTeamName = UILocalization.kNewsPaperALCS;
                            }
                            else
                            {
                                vsTeamName = UILocalization.kNewsPaperNLCS;
                            }
                        }
                        else
                        {
                            vsTeamName = UILocalization.kNewsPaperWorldSeries;
                        }

                  

                        // Traced case by case, winningSeriesSide is the main user's side of the
                        // series whenever the winning team is one of its two teams. A user win as
                        // the home-field team, or a loss to the other team, gives
                        // HomeFieldAdvantageTeam; the two remaining cases give OtherTeam. So
                        // winesesTeanWins holds the user's series wins and loveseTeamWins the
                        // opponent's.
                        bool userHome = ( userWin && winningTeam == currPostSeason.GetUserSeries().HomeFieldAdvantageTeam) ||
                            ( !userWin && winningTeam == currPostSeason.GetUserSeries().OtherTeam);

                        ePostseasonSeriesSide winningSeriesSide = userHome ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam;
                        ePostseasonSeriesSide losingSeriesSide = userHome ? ePostseasonSeriesSide.OtherTeam : ePostseasonSeriesSide.HomeFieldAdvantageTeam;

                        int winesesTeanWins = currPostSeason.GetUserSeries().GetWins(winningSeriesSide);
                        int loveseTeamWins = currPostSeason.GetUserSeries().GetWins(losingSeriesSide);


                        bool userWonCompletit = ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Home) > ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score.GetTotalTeamRuns(TeamSide.Away);
                
                        GameResult userResult = new GameResult(userWonCompletit);

                        // Equal levels mean the user has already played in the current series. The
                        // subtitle therefore reports its running score, a completed World Series,
                        // or elimination.
                        if (prevSeriesLevel == currPostSeason.GetUserSeries().Level)
                        {
                            if (prevSeriesLevel == ePostseasonLevel.WorldSeries)
                            {
                                if (userWin)
                                {
                                    _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerWinnerFormat, winningTitle);
                                    // After a user win that completes the World Series, the title
                                    // subtitle replaces the series score.
                                    if (currPostSeason.GetUserSeries().IsComplete)
                                    {
                                        _menuVariables.NewsSubTitle.text = UILocalization.kNewsPaperPlayerWorldSeriesWin;
                                    }
                                    else
                                    {
                                        // Every trail and lead call passes the larger count first
                                        // and names the opponent, which here is losingTitle. For
                                        // example, user 1 and opponent 2 gives the trail format
                                        // with (opponent, 2, 1, series label).
                                        if (winesesTeanWins < loveseTeamWins)
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTrailFormat, losingTitle, loveseTeamWins, winesesTeanWins, vsTeamName);
                                        }
                                        else if (winesesTeanWins > loveseTeamWins)
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesLeadFormat, losingTitle, winesesTeanWins, loveseTeamWins, vsTeamName);
                                        }
                                        else
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTiedFormat, losingTitle, winesesTeanWins, loveseTeamWins, vsTeamName);
                                        }
                                    }
                                }
                                else
                                {
                                    _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerLoserFormat, losingTitle);
                                    // The elimination flag stored with the last game takes
                                    // precedence over the series score.
                                    if (ManagerSingleton<GlobalData>.Instance.LastGameStatistics.UserEliminatedFromPostseason)
                                    {
                                        _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperPlayerSeriesEliminationFormat, winningTitle, vsTeamName);
                                    }
                                    else
                                    {
                                        // The opponent is now winningTitle. The same
                                        // larger-count-first order holds: user 3 and opponent 1
                                        // gives the lead format with (opponent, 3, 1, series
                                        // label).
                                        if(winesesTeanWins < loveseTeamWins)
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTrailFormat, winningTitle, loveseTeamWins, winesesTeanWins, vsTeamName);
                                        }
                                        else if(winesesTeanWins > loveseTeamWins)
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesLeadFormat, winningTitle, winesesTeanWins, loveseTeamWins, vsTeamName);
                                        }
                                        else
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTiedFormat, winningTitle, loveseTeamWins, winesesTeanWins, vsTeamName);
                                        }
                                    }
                                }
                            }
                            else if (prevSeriesLevel == ePostseasonLevel.ChampionshipSeries || prevSeriesLevel == ePostseasonLevel.DivisionSeries)
                            {
                                if (userWin)
                                {
                                    _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerWinnerFormat, winningTitle);
                                    if(winesesTeanWins < loveseTeamWins)
                                    {
                                        _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTrailFormat, losingTitle, loveseTeamWins, winesesTeanWins, vsTeamName);
                                    }
                                    else if(winesesTeanWins > loveseTeamWins)
                                    {
                                        _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesLeadFormat, losingTitle, winesesTeanWins, loveseTeamWins, vsTeamName);
                                    }
                                    else
                                    {
                                        _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTiedFormat, losingTitle, winesesTeanWins, loveseTeamWins, vsTeamName);
                                    }
                                }
                                else
                                {
                                    _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerLoserFormat, losingTitle);
                                    if (ManagerSingleton<GlobalData>.Instance.LastGameStatistics.UserEliminatedFromPostseason)
                                    {
                                        _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperPlayerSeriesEliminationFormat,winningTitle, vsTeamName);
                                    }
                                    else
                                    {
                                        if(winesesTeanWins < loveseTeamWins)
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTrailFormat, winningTitle, loveseTeamWins, winesesTeanWins, vsTeamName);
                                        }
                                        else if(winesesTeanWins > loveseTeamWins)
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesLeadFormat, winningTitle, winesesTeanWins, loveseTeamWins, vsTeamName);
                                        }
                                        else
                                        {
                                            _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperSeriesTiedFormat, winningTitle, loveseTeamWins, winesesTeanWins, vsTeamName);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Here the user's series has no games played yet, and the title uses
                            // the player-won wording regardless of userWin.
                            _menuVariables.NewsTitle.text = string.Format(UILocalization.kNewsPaperPlayerWinnerFormat, winningTitle);
                            // With None as the previous level, the AI-loser format gets only the
                            // loser's name.
                            if (prevSeriesLevel == ePostseasonLevel.None)
                            {
                                _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperAILoserFormat, losingTitle);
                            }
                            else if (prevSeriesLevel == ePostseasonLevel.DivisionSeries)
                            {
                                // The finished division series is whichever child of the user's
                                // series contains the winning team. Its number is used to look
                                // that series up, and its GamesPlayed is reported in the
                                // series-win format.
                                int prevSeriesNumber;
                                if (currPostSeason.GetUserSeries().ChildSeries1.HomeFieldAdvantageTeam == winningTeam ||
                                    currPostSeason.GetUserSeries().ChildSeries1.OtherTeam == winningTeam)
                                {
                                    prevSeriesNumber = currPostSeason.GetUserSeries().ChildSeries1.Number;
                                }
                                else
                                {
                                    prevSeriesNumber = currPostSeason.GetUserSeries().ChildSeries2.Number;
                                }
                                _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperPlayerSeriesWinFormat, losingTitle, currPostSeason.GetSeries(currPostSeason.GetUserSeries().League, prevSeriesLevel, prevSeriesNumber).GamesPlayed);
                            }
                            else if(prevSeriesLevel == ePostseasonLevel.ChampionshipSeries)
                            {
                                // The finished championship series is looked up by ChildSeries1's
                                // league with series number 0, and its GamesPlayed fills the same
                                // series-win format.
                                _menuVariables.NewsSubTitle.text = string.Format(UILocalization.kNewsPaperPlayerSeriesWinFormat, losingTitle, currPostSeason.GetSeries(currPostSeason.GetUserSeries().ChildSeries1.League, prevSeriesLevel, 0).GamesPlayed);
                            }
                            else
                            {
                                // Any other previous level gets the fixed World Series win
                                // subtitle.
                                _menuVariables.NewsSubTitle.text = UILocalization.kNewsPaperPlayerWorldSeriesWin;
                            }
                        }
                    }
                    break;
            }

            // The length comes from the BallGameModel timer, which Hide resets, so it has to be
            // read here while the screen is shown.
            _menuVariables.GameDuration.text = string.Format(UILocalization.kNewsPaperGameTimeFormat, ManagerSingleton<BallGameModel>.Instance.GetElapsedHour(), ManagerSingleton<BallGameModel>.Instance.GetElapsedMinutes());

            // The logo is chosen by using the winning team's enum value as an index into
            // TeamAssets.Teams. A team without a 3D logo, or a layout without BottomPicture, shows
            // no logo.
            GameObject team3DLogo = ManagerSingleton<TeamAssets>.Instance.Teams[(int)winningTeam].Logo3D;
            if (team3DLogo != null)
            {


                if (_menuVariables.BottomPicture != null)
                {
                    GameObject logo = NGUITools.AddChild(_menuVariables.BottomPicture, team3DLogo);

                    // The shader is changed on a new copy of the renderer's material, which is
                    // then assigned back, so LogoShader applies only to this logo instance.
                    Material logoInstance = (Material)Material.Instantiate(logo.renderer.material);
                    logoInstance.shader = _menuVariables.LogoShader;

                    logo.renderer.material = logoInstance;
                }
            }

            
            // The loop below indexes this array by (int)side, so the home team's info must come
            // first whichever side won.
            CYVERATeamInfo[] teamsToOrder = winningTeamSide == TeamSide.Home ? new CYVERATeamInfo[] { winning, losing } : new CYVERATeamInfo[] { losing, winning};

            // Each pass fills one row: team abbreviations, the last nine innings, R/H/E totals and
            // batting stats. Strikeouts and walks for the batting side come from the other side's
            // pitching result.
            for (TeamSide side = TeamSide.Home; side < TeamSide.Count; side++)
            {
                TeamSide otherSide = (side == TeamSide.Home ? TeamSide.Away : TeamSide.Home);

                foreach (UILabel nameLabel in _menuVariables.TeamInformationRows[(int)side].TeamNames)
                {
                    nameLabel.text = teamsToOrder[(int)side].Abbreviation;
                }

                List<int> sideRuns = lastStats.Score.GetDetailedTeamRuns(side);

                // Shows at most nine innings, always the latest. For 12 innings, start is 4 and
                // count is 3, so slot j shows sideRuns[j + 3] under inning number j + 4, covering
                // innings 4-12. For 9 or fewer innings start is 1, and slots past sideRuns.Count
                // are blanked, e.g. 8 innings leaves slot 8 empty.
                int start = sideRuns.Count > 9 ? (sideRuns.Count - 9) + 1 : 1;

                int count = start - 1;

                for (int i = start, j = 0; j < 9; i++, j++)
                {
                    _menuVariables.TeamInformationRows[(int)side].Scores[i - start].text = i <= sideRuns.Count ? sideRuns[i - start + count].ToString() : string.Empty;
                    // The inning numbers form one shared row, so the second side's pass overwrites
                    // what the first side wrote.
                    _menuVariables.InningNumbers[j].text = i <= sideRuns.Count ? i.ToString() : string.Empty;
                }
                // Runs, hits and errors fill slots 9, 10 and 11 after the nine inning slots, with
                // NewsPaperStats.Count (9) reused as the runs index.
                _menuVariables.TeamInformationRows[(int)side].Scores[(int)NewsPaperStats.Count].text = lastStats.Score.GetTotalTeamRuns(side).ToString();
                _menuVariables.TeamInformationRows[(int)side].Scores[10].text = lastStats.Score.GetTotalHits(side).ToString();
                _menuVariables.TeamInformationRows[(int)side].Scores[11].text = lastStats.Score.GetTotalErrors(side).ToString();

                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.AB].text = lastStats.GetBattingResult(side).AtBats.ToString();
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.H].text = lastStats.GetBattingResult(side).Hits.ToString();
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.TwoB].text = lastStats.GetBattingResult(side).Doubles.ToString();
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.ThreeB].text = lastStats.GetBattingResult(side).Triples.ToString();
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.HR].text = lastStats.GetBattingResult(side).Homeruns.ToString();
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.SO].text = lastStats.GetPitchingResult(otherSide).StrikeOuts.ToString();
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.BB].text = lastStats.GetPitchingResult(otherSide).Walks.ToString();
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.SB].text = lastStats.GetBattingResult(side).StolenBases.ToString();
                // A perfect average uses the standard "F" format, e.g. "1.00" where the culture's
                // default is two decimals, because ".000" would print "1.000". Any other value
                // prints like ".275".
                var avgFormat = lastStats.GetBattingResult(side).BattingAverage == 1 ? "F" : ".000";
                _menuVariables.TeamInformationRows[(int)side].Stats[(int)NewsPaperStats.AVG].text = lastStats.GetBattingResult(side).BattingAverage.ToString(avgFormat);
            }

            // Sharing is offered only after a win by the main user. A successful post hides the
            // button again.
            _menuVariables.FacebookButton.SetActive(userWin);
               
        }

        /// <summary>
        /// Stops input and focus at once but leaves base.Hide and OnLeft to the Outro case of
        /// OnAnimationFinished, so the screen stays up until the outro finishes.
        /// </summary>
        public override void Hide()
        {
            RemoveInputSelectListener();
            RemoveInputGenericListener();

            UIScreenViewMgr.Instance.FocusController.Deactivate();

            ManagerSingleton<BallGameModel>.Instance.ResetTimer();

            SetCommonBackgroundVisibility(true, "UIBackgroundLayer");

            PlayScreenAnimation(NewsPaperVariables.eAnimationControllerType.FrontPanel, NewsPaperVariables.eAnimationList.Outro);
            PlayScreenAnimation(NewsPaperVariables.eAnimationControllerType.MobileGenericSection, NewsPaperVariables.eAnimationList.Outro);

        }

        /// <summary>
        /// Plays the clip on the indexed animator when one is assigned. When the array is null, too
        /// short, or the slot is empty, it calls OnAnimationFinished directly, so the intro and
        /// outro steps still run, synchronously.
        /// </summary>
        private void PlayScreenAnimation(NewsPaperVariables.eAnimationControllerType controllerType, NewsPaperVariables.eAnimationList animationType)
        {
            int controllerIndex = (int)controllerType;
            int animationId = (int)animationType;

            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerIndex
                && _menuVariables.AnimationController[controllerIndex] != null)
            {
                PlayAnimation(_menuVariables.AnimationController[controllerIndex], animationId);
            }
            else
            {
                OnAnimationFinished(animationType);
            }
        }

        /// <summary>
        /// Runs when a clip finishes, either through the NewsPaperVariables event subscribed in
        /// ResolveAssets or directly from PlayScreenAnimation. Initial has no case, which ends the
        /// Outro chain after it is played.
        /// </summary>
        private void OnAnimationFinished(NewsPaperVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case NewsPaperVariables.eAnimationList.Intro:
                    // Focus and both input listeners are added only now, so the screen takes no
                    // input while the intro plays; Hide removes them again.
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    AddInputSelectListener(OnSelectInput);
                    _menuVariables.FacebookLabel.text = "Facebook";
                    _menuVariables.MobileContinueLabel.text = UILocalization.kNewsPaperContinue + " ";
                    AddInputGenericListener(OnGenericInput);

                    // Called after the listeners are added; while the popup is open, those
                    // listeners return early.
                    _rateMyAppPopupInstance.ShowIfNeeded();

                    break;

                case NewsPaperVariables.eAnimationList.Outro:
                    // Puts the front panel back to its initial clip, then completes the hide that
                    // Hide started.
                    PlayScreenAnimation(NewsPaperVariables.eAnimationControllerType.FrontPanel, NewsPaperVariables.eAnimationList.Initial);
                    DestroyPromptBar();
                    base.Hide();
                    OnLeft();
                    break;
            }
        }

        private void CreatePromptBar(eGameMode gameMode)
        {
        }

        private void DestroyPromptBar()
        {

        }

        /// <summary>
        /// Fetches the variables component and subscribes to its animation-finished event, which
        /// Destroy removes again. It writes the fixed column headers and masthead labels once. It
        /// also creates the rate-app popup, which must exist before the Intro handler or either
        /// input handler runs.
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<NewsPaperVariables>();
            _menuVariables.OnAnimationFinished += OnAnimationFinished;

            _menuVariables.Runs.text = UILocalization.kNewsPaperR;
            _menuVariables.Hits.text = UILocalization.kNewsPaperH;
            _menuVariables.Errors.text = UILocalization.kNewsPaperE;

            _menuVariables.AB.text = UILocalization.kNewsPaperAB;
            _menuVariables.Hits2.text = UILocalization.kNewsPaperH;
            _menuVariables.Doubles.text = UILocalization.kNewsPaper2B;
            _menuVariables.Triples.text = UILocalization.kNewsPaper3B;
            _menuVariables.HomeRuns.text = UILocalization.kNewsPaperHr;
            _menuVariables.StrikeOuts.text = UILocalization.kNewsPaperSo;
            _menuVariables.Walks.text = UILocalization.kNewsPaperBB;
            _menuVariables.StolenBases.text = UILocalization.kNewsPaperSb;
            _menuVariables.RBIDaily.text = UILocalization.kRBIDaily;
            _menuVariables.Final.text = UILocalization.kNewsPaperFinal;
            _menuVariables.StatsPoweredBy.text = UILocalization.kStatsPoweredBy;
            _menuVariables.AVG.text = UILocalization.kBatterStatsAvg;


            Transform frontPanelHolder = uiObject.transform.FindChild("NewsPaperFrontPanel");
            _rateMyAppPopupInstance = ((GameObject)Object.Instantiate(_menuVariables.RateMyAppPopupPrefab)).GetComponent<RateMyAppPopup>();
            // Setting a Transform's parent keeps its world placement, so position, rotation and
            // scale are reset afterwards to put the popup at the front panel's origin with the
            // panel's scale.
            _rateMyAppPopupInstance.transform.parent = frontPanelHolder;
            _rateMyAppPopupInstance.transform.localPosition = Vector3.zero;
            _rateMyAppPopupInstance.transform.localRotation = Quaternion.identity;
            _rateMyAppPopupInstance.transform.localScale = Vector3.one;
        }

        private void OnSelectInput(bool isDown, GameFramework.Device device)
        {
            // Ignore input if rate my app popup is open
            if (_rateMyAppPopupInstance.IsOpen)
            {
                return;
            }

            // Only a press (isDown) from the primary device continues; other devices and releases
            // are ignored.
            if (device == PrimaryDevice && isDown)
            {
                PlaySoundEvent(UISound.SoundType.eSelect);
                OnContinueSelected();
            }
        }

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            // Ignore input if rate my app popup is open
            if(_rateMyAppPopupInstance.IsOpen)
            {
                return;
            }

            // Reacts on release (!isDown) rather than on press, and only to the primary device's
            // Action1.
            if (device == PrimaryDevice && !isDown)
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.Action1:
                        // With a session already open, the post goes out directly. Otherwise Login
                        // requests the listed permissions, and LoginCallback posts on success.
                        if (FB.IsLoggedIn)
                        {
                            PostToFacebook();
                        }
                        else
                        {
                            FB.Login("basic_info,publish_actions", LoginCallback);
                        }
                        break;
                }
            }
        }

        private void LoginCallback(FBResult result)
        {
            // Posts only when the result carries no error text; otherwise the button stays up for
            // another try.
            if (string.IsNullOrEmpty(result.Error))
            {
                FbDebug.Log("Logged in :: " + FB.UserId);

                PostToFacebook();
            }
        }

        /// <summary>
        /// Recomputes the result from LastGameStatistics, independently of Show.
        /// </summary>
        private void PostToFacebook()
        {
            GameStatistic lastStats = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
            TeamSide winningTeamSide = lastStats.Score.GetTotalTeamRuns(TeamSide.Home) > lastStats.Score.GetTotalTeamRuns(TeamSide.Away) ? TeamSide.Home : TeamSide.Away;

            // Here winningTeam is read from the side opposite to Show's choice, so `losing` holds
            // the team of winningTeamSide and `winning` the other. The subtitle receives
            // losing.Name, winning.Name, then the runs of winningTeamSide and of the other side.
            eTeam winningTeam = winningTeamSide == TeamSide.Home ? lastStats.AwayTeam : lastStats.HomeTeam;

            eTeam losingTeam = winningTeamSide == TeamSide.Home ? lastStats.HomeTeam : lastStats.AwayTeam;

            CYVERATeamInfo winning = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(winningTeam);
            CYVERATeamInfo losing = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(losingTeam);

            string title = Localization.instance.Get("NewsPaperFacebookTitle");

            FB.Feed(
                  string.Empty,
                  "https://play.google.com/store/apps/details?id=com.example.sportsapp",
                  string.Format(Localization.instance.Get("NewsPaperFacebookSubTitle"), losing.Name, winning.Name, lastStats.Score.GetTotalTeamRuns(winningTeamSide), lastStats.Score.GetTotalTeamRuns(winningTeamSide.OtherSide())),
                  title,
                  Localization.instance.Get("NewsPaperFacebookText"),
                  "http://media.example/uploads/share_512x512.png",
                  string.Empty,
                  string.Empty,
                  string.Empty,
                  string.Empty,
                  null,
                  result => {
                      // On success the Facebook button is hidden, so the same result cannot be
                      // posted again from this screen; errors are only logged.
                      if (string.IsNullOrEmpty(result.Error))
                      {
                          Debug.Log("Post to facebook succeed");
                          _menuVariables.FacebookButton.SetActive(false);
                      }
                      else
                      {
                          Debug.Log("Feed -- Error -- " + result.Error);
                      }
                  });
        }

        public override void Destroy()
        {
            DestroyPromptBar();

            // Unsubscribing before dropping the reference stops the variables component from
            // calling OnAnimationFinished on a destroyed view.
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;

            base.Destroy();
        }

        /// <summary>
        /// Maps a 1-based month number to its localized name by switching on the 0-based value,
        /// e.g. 3 gives March. Anything outside 1-12 returns an empty string.
        /// </summary>
        string GetMonth(int monthNumber)
        {
            switch(monthNumber - 1)
            {
                case 0: return UILocalization.kNewsPaperMonthJanuary;
                case 1: return UILocalization.kNewsPaperMonthFebruary;
                case 2: return UILocalization.kNewsPaperMonthMarch;
                case 3: return UILocalization.kNewsPaperMonthApril;
                case 4: return UILocalization.kNewsPaperMonthMay;
                case 5: return UILocalization.kNewsPaperMonthJune;
                case 6: return UILocalization.kNewsPaperMonthJuly;
                case 7: return UILocalization.kNewsPaperMonthAugust;
                case 8: return UILocalization.kNewsPaperMonthSeptember;
                case 9: return UILocalization.kNewsPaperMonthOctober;
                case 10: return UILocalization.kNewsPaperMonthNovember;
                case 11: return UILocalization.kNewsPaperMonthDecember;
                default: return string.Empty;
            }
        }
    }
}
