using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The season and its postseason: the schedule (SimulationData/SeasonSchedule) on the calendar, a day's game applied
	// to the season with the other teams' games of that day and the standings, and the series of the postseason.
	public class SeasonTests : IDisposable
	{
		const float kFrame = 1f / 30f;

		readonly ContextLog _log = new ContextLog();

		// Boots to the main menu, with the saves in a folder of their own.
		public SeasonTests()
		{
			TestSetup.BootToMainMenu("season", _log);
		}

		public void Dispose()
		{
			// BootToMainMenu sets these handlers to the log; they are cleared here.
			GFContext.ClassEventHandler = null;
			GFContextMgr.ClassEventHandler = null;
		}

		static User MainUser
		{
			get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser; }
		}

		static void Press(string button)
		{
			EngineInput.TapButton(button);
			// Every press is followed by a second of frames so the menu can react before the next
			// check.
			EngineLoop.RunFor(1f, kFrame);
		}

		static List<GameSchedule> BostonShortSchedule()
		{
			return ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GenerateGameSchedule(eTeam.Boston, eSeasonType.Short, true);
		}

		// Boston's new short season, its games won one by one, applied with a ball game's model as after a game, until done.
		static void PlayBostonShortSeasonUntil(Func<Season, bool> done)
		{
			Season season = MainUser.GameProgress.Season;
			season.Setup(eSeasonType.Short, eTeam.Boston, eRosterType.Current);
			GameObject modelObject = new GameObject("BallGameModel");
			modelObject.AddComponent<NetworkView>();
			modelObject.AddComponent<BallGameModel>();
			List<GameSchedule> schedule = BostonShortSchedule();
			while (!done(season))
			{
				// Home runs come first in LWGameScore, so 5-2 at home and 2-5 away are both Boston
				// wins.
				bool bostonAtHome = schedule[season.GamesPlayed].HomeTeam == eTeam.Boston;
				season.ApplyUserGameResult(bostonAtHome ? new LWGameScore(5, 2) : new LWGameScore(2, 5), eUniform.BOS_home);
			}
			UnityEngine.Object.Destroy(modelObject);
		}

		// The result of the user's next game of the series, won or lost.
		static GameResult UserResult(Postseason postseason, bool userWins)
		{
			PostseasonSeries series = postseason.GetUserSeries();
			ePostseasonSeriesSide userSide = series.HomeFieldAdvantageTeam == postseason.UserTeam ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam;
			bool userAtHome = series.Level.GetTeamSide(userSide, series.GamesPlayed) == TeamSide.Home;
			// The GameResult is true when the home team wins. For example, a user playing away who
			// wins gives false.
			return new GameResult(userAtHome == userWins);
		}

		[Fact]
		public void CalendarShowsTheFirstMonthOfA52GameSeasonAndPlaysItsNextGame()
		{
			MainUser.GameProgress.Season.Setup(eSeasonType.Short, eTeam.Boston, eRosterType.Current);
			List<GameSchedule> schedule = BostonShortSchedule();
			// There are 53 entries: the 52 games and the All-Star game.
			Assert.Equal(53, schedule.Count);
			Assert.Single(schedule, game => game.IsAllStarGame);

			// The SEASON tile: a season under way goes on from its calendar
			TestSetup.Touch(480f, 360f);
			CalendarVariables calendar = UIScreenFactory.CalendarViewInstance.MenuVariables;
			Assert.Equal("APRIL", calendar.MonthLabel.text);
			Assert.Equal("PLAY", calendar.MobileNextGameLabel.text);
			int aprilGames = schedule.Count(game => game.Date.Month == 4);
			// Each April game is one calendar day with a team initial and an active game section.
			Assert.Equal(aprilGames, calendar.DaySection.GetComponentsInChildren<CalendarDayVariable>().Count(day => day.UnselectedTeamInitial.text != string.Empty && day.GameDaySection.activeSelf));

			// The next month, then back to the next game's, which plays it.
			Press("UI_RightBumper_C0");
			Assert.Equal("MAY", calendar.MonthLabel.text);
			Press("UI_Select_C0");
			Assert.Equal("APRIL", calendar.MonthLabel.text);
			Press("UI_Select_C0");
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			Assert.Equal(eGameMode.Season, gameSetup.GameMode);
			Assert.Equal(schedule[0].HomeTeam, gameSetup.GetTeam(TeamSide.Home));
			Assert.Equal(schedule[0].AwayTeam, gameSetup.GetTeam(TeamSide.Away));
			// Boston's side is played by the main user.
			Assert.Same(MainUser, gameSetup.GetUser(schedule[0].GetPlayerSide(eTeam.Boston)));
		}

		[Fact]
		public void TheCalendarsUniformMenuPicksAUniformByTapsAndItsLockNoteClosesBySelect()
		{
			// The calendar's UNIFORM, a tap on RETRO (locked: its note), the pad's Select that closes the note, a tap on
			// ALTERNATE, then the menu's select button.
			MainUser.GameProgress.Season.Setup(eSeasonType.Short, eTeam.Boston, eRosterType.Current);
			TestSetup.Touch(480f, 360f);
			TestSetup.Touch(1160f, 220f);
			TestSetup.Touch(640f, 224f);
			// The note's text is the localized string for the prefix followed by the uniform's
			// name.
			string lockNote = Localization.instance.Get(UIConfig.kLockableUniformPrefix + eUniform.BOS_retro);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), label => label.isVisible && label.text == lockNote);
			Press("UI_Select_C0");
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UILabel>(), label => label.isVisible && label.text == lockNote);
			TestSetup.Touch(640f, 357f);
			TestSetup.Touch(640f, 80f);
			Assert.Equal(eUniformType.Alternate, MainUser.GameProgress.Season.LastUniformType);
		}

		[Fact]
		public void ASeasonOf52GamesPickedByTapsOpensItsCalendar()
		{
			// The SEASON tile, a tap on Cleveland, the season-length popup's third choice; BACK from the second part of
			// the team selection, a tap on Detroit instead, 52 games again, then NEXT.
			TestSetup.Touch(480f, 360f);
			TestSetup.Touch(415f, 500f);
			TestSetup.Touch(640f, 220f);
			Assert.Equal("52 GAMES", UIScreenFactory.MobileTeamSelectionPart2ViewInstance.MenuVariables.GameLength.text);
			TestSetup.Touch(80f, 680f);
			TestSetup.Touch(415f, 260f);
			TestSetup.Touch(640f, 220f);
			TestSetup.Touch(1140f, 60f);

			Assert.Equal("CalendarContext", _log.Last.Name);
			Assert.Equal("APRIL", UIScreenFactory.CalendarViewInstance.MenuVariables.MonthLabel.text);
			Assert.Equal(eSeasonType.Short, MainUser.GameProgress.Season.SeasonType);
			Assert.Equal(eTeam.Detroit, MainUser.GameProgress.Season.UserTeam);
		}

		[Fact]
		public void AStandalonePostseasonStartedFromTheTeamSelectionShowsItsBracketOfTenTeams()
		{
			TestSetup.GoTo(GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext, _log);
			// Right on the pad, from Boston to the next column's team
			EngineInput.SetAxis("DPad_Horizontal_C0", 1f);
			EngineLoop.RunFor(0.3f, kFrame);
			EngineInput.SetAxis("DPad_Horizontal_C0", 0f);
			Press("UI_Select_C0");
			Press("UI_Select_C0");

			Assert.Equal("PostSeasonContext", _log.Last.Name);
			Assert.Equal(eTeam.Chicago_W, MainUser.GameProgress.StandalonePostseason.UserTeam);
			HashSet<string> abbreviations = new HashSet<string>();
			// The normal teams run from Arizona up to, but not including, NormalTeamCount.
			for (eTeam team = eTeam.Arizona; team < eTeam.NormalTeamCount; ++team)
			{
				abbreviations.Add(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Abbreviation);
			}
			// The bracket shows the abbreviations of ten teams.
			Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<UILabel>().Count(label => label.isVisible && abbreviations.Contains(label.text)));
		}

		[Fact]
		public void ADaysResultGoesIntoTheSeasonWithTheOtherGamesOfTheDayAndTheStandings()
		{
			Season season = MainUser.GameProgress.Season;
			season.Setup(eSeasonType.Short, eTeam.Boston, eRosterType.Current);
			GameSchedule firstGame = BostonShortSchedule()[0];
			TeamSide bostonSide = firstGame.GetPlayerSide(eTeam.Boston);
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			gameSetup.SetUser(bostonSide, PlayingUser.Player1, MainUser);
			// The opponent's side is played by the computer's user.
			gameSetup.SetUser(firstGame.GetOpponentSide(eTeam.Boston), PlayingUser.Player2, ManagerSingleton<GlobalData>.Instance.Session.FindUser(Device.Ai));
			gameSetup.SetTeam(TeamSide.Home, firstGame.HomeTeam, eRosterType.Current, true);
			gameSetup.SetTeam(TeamSide.Away, firstGame.AwayTeam, eRosterType.Current, true);
			GameObject modelObject = new GameObject("BallGameModel");
			modelObject.AddComponent<NetworkView>();
			modelObject.AddComponent<BallGameModel>();

			season.ApplyUserGameResult(bostonSide == TeamSide.Home ? new LWGameScore(5, 2) : new LWGameScore(2, 5), eUniform.BOS_home);

			Assert.Equal(1, season.GetWinLossRecord(eTeam.Boston).Wins);
			Assert.Equal(5, season.GetGameScore(0).GetTeamRuns(bostonSide));
			List<GameSchedule> leagueSchedule = ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GetLeagueSchedule(eSeasonType.Short);
			for (eTeam team = eTeam.Arizona; team < eTeam.NormalTeamCount; ++team)
			{
				// Every team's games up to the first game's day are counted as played, so the
				// other games of that day were applied too. DayOfYear only compares within one
				// calendar year.
				int gamesUpToThatDay = leagueSchedule.Count(game => game.Date.DayOfYear <= firstGame.Date.DayOfYear && (game.HomeTeam == team || game.AwayTeam == team));
				Assert.Equal(gamesUpToThatDay, season.GetGamesPlayed(team));
			}

			// The standings: every division of the league in order, with the games behind its leader.
			foreach (List<StandingsEntry> division in season.GenerateStandings(eLeague.American))
			{
				// Each American League division has five teams.
				Assert.Equal(5, division.Count);
				foreach (StandingsEntry entry in division)
				{
					Assert.Equal(WinLossRecord.GetGamesBehind(division[0].Record, entry.Record), entry.GamesBehindDivision);
				}
			}
			TestSetup.Touch(480f, 360f);
			Press("UI_Action1_C0");
			Assert.Equal("SeasonStandingContext", _log.Last.Name);
			Transform bostonRow = UIScreenFactory.SeasonStandingViewInstance.MenuVariables.TeamRows[0].transform;
			// Boston, at 1-0, leads its division: a 1.000 percentage and "-" for games behind, in
			// the first row.
			Assert.Equal(new[] { "BOS", "1", "0", "1.000", "-" }, new[] { "TeamName", "Wins", "Losses", "Pct", "GB" }.Select(name => bostonRow.Find(name).GetComponent<UILabel>().text));
		}

		[Fact]
		public void APostseasonSeriesIsWonAfterTheWinsItsRoundNeeds()
		{
			Postseason postseason = MainUser.GameProgress.StandalonePostseason;
			postseason.Setup(eTeam.Boston, eRosterType.Current);

			// Indexed by the level's value, from the wild card game (one win) through the division
			// and championship series to the World Series (four wins).
			int[] winsNeeded = { 1, 3, 4, 4 };
			for (ePostseasonLevel level = ePostseasonLevel.WildCardSeries; level <= ePostseasonLevel.WorldSeries; ++level)
			{
				PostseasonSeries series = postseason.GetUserSeries();
				Assert.Equal(level, series.Level);
				for (int win = 0; win < winsNeeded[(int)level]; ++win)
				{
					Assert.False(series.IsComplete);
					postseason.ApplyUserGameResult(UserResult(postseason, true));
				}
				Assert.Equal(eTeam.Boston, series.Winner);
			}

			TestSetup.GoTo(GameFlowContextMgr.ContextUid.eStandAlonePostSeasonBracketsContext, _log);
			Assert.Equal("End Postseason", UIScreenFactory.PostSeasonViewInstance.MenuVariables.MobilePlayNextGame.text);
			// Boston's four World Series wins are shown.
			Assert.Equal("4", UIScreenFactory.PostSeasonViewInstance.MenuVariables.WSTeamScore1.text);
		}

		// The user's next game, played from the bracket, in one inning left to the computer on both sides, to its
		// end; the winner (the user's Boston or the opponent drawn at random) is given a ten-run lead.
		void PlayTheNextGameFromTheBracket(bool userWins)
		{
			Press("UI_Select_C0");
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			User computer = ManagerSingleton<GlobalData>.Instance.Session.FindUser(Device.Ai);
			gameSetup.SetUser(TeamSide.Home, PlayingUser.Player1, computer);
			gameSetup.SetUser(TeamSide.Away, PlayingUser.Player2, computer);
			// One inning keeps the game short.
			gameSetup.NbInnings = 1;
			// Boston at home and a user win, or Boston away and a user loss, make the home side
			// the winner.
			TeamSide winnerSide = (gameSetup.GetTeam(TeamSide.Home) == eTeam.Boston) == userWins ? TeamSide.Home : TeamSide.Away;
			bool lead = false;
			bool controlsClosed = false;
			// At most 60000 frames, about 2000 seconds of game time, to reach the paper.
			for (int frame = 0; frame < 60000 && _log.Last.Name != "NewsPaperContext"; ++frame)
			{
				EngineLoop.RunFrame(kFrame);
				// The ten runs are added only once, to the current inning, at the first frame of
				// play.
				if (!lead && ManagerSingleton<BallGameModel>.IsValid() && ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play)
				{
					ManagerSingleton<BallGameModel>.Instance.Score.AddRunsToInning(10, ManagerSingleton<BallGameModel>.Instance.Inning, winnerSide);
					lead = true;
				}
				if (_log.Last.Name == "MobileControlsDetailsContext" && !controlsClosed)
				{
					// the controls shown at the first game: back to the game
					EngineInput.TapButton("UI_Back_C0");
					controlsClosed = true;
				}
			}
		}

		[Fact]
		public void LosingTheSeriesEndsThePostseason()
		{
			// Boston's standalone postseason starts with its wild card game, lost: its paper has the loser's headline
			TestSetup.GoTo(GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext, _log);
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			PlayTheNextGameFromTheBracket(false);
			Assert.Equal("BOSTON LOSE!", UIScreenFactory.NewsPaperViewInstance.uiObject.GetComponent<NewsPaperVariables>().NewsTitle.text);
			Postseason postseason = MainUser.GameProgress.StandalonePostseason;
			Assert.True(ManagerSingleton<GlobalData>.Instance.LastGameStatistics.UserEliminatedFromPostseason);

			// The loss is recorded: the popup says so and the bracket shows its end, the World Series played out.
			Assert.True(postseason.IsUserEliminated);
			// With the user out, the remaining series, up to the World Series, are played out.
			Assert.True(postseason.GetSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0).IsComplete);
			EngineLoop.RunFor(2f, kFrame);
			Press("UI_Select_C0");
			// The popup comes either right after the paper or one context later, so it may already
			// have been closed by the press above.
			Assert.Contains("GenericPopupContext", _log.EnteredNames.GetRange(_log.EnteredNames.IndexOf("NewsPaperContext"), 2));
			if (_log.Last.Name == "GenericPopupContext")
			{
				Press("UI_Select_C0");
			}
			for (int frame = 0; frame < 600 && _log.Last.Name != "PostSeasonContext"; ++frame)
			{
				EngineLoop.RunFrame(kFrame);
			}
			Assert.Equal("PostSeasonContext", _log.Last.Name);
			Assert.Equal("End Postseason", UIScreenFactory.PostSeasonViewInstance.MenuVariables.MobilePlayNextGame.text);
			// Ended, it is cleared and the main menu comes back.
			Press("UI_Select_C0");
			Assert.Equal("MainMenuContext", _log.Last.Name);
			Assert.False(postseason.Initialized);

			// A new one's bracket shows no series score before its first game.
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			Assert.Equal("PostSeasonContext", _log.Last.Name);
			// A TeamScore label with any text would be a series score carried over.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UILabel>(), label => label.name == "TeamScore" && label.text != string.Empty);
		}

		[Fact]
		public void APostseasonPaperTellsTheSeriesAsItStands()
		{
			// Boston wins its wild card game, then loses the first game of its ALDS
			TestSetup.GoTo(GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext, _log);
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			PlayTheNextGameFromTheBracket(true);
			EngineLoop.RunFor(2f, kFrame);
			Press("UI_Select_C0");
			// Ten seconds for the bracket before the ALDS game.
			EngineLoop.RunFor(10f, kFrame);
			PlayTheNextGameFromTheBracket(false);

			PostseasonSeries series = MainUser.GameProgress.StandalonePostseason.GetUserSeries();
			eTeam opponent = series.HomeFieldAdvantageTeam == eTeam.Boston ? series.OtherTeam : series.HomeFieldAdvantageTeam;
			string name = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(opponent).NewsPaperName.ToUpper();
			// The opponent, having won the first game, leads 1-0.
			Assert.Equal(name + " lead the series 1-0 in the ALDS", UIScreenFactory.NewsPaperViewInstance.uiObject.GetComponent<NewsPaperVariables>().NewsSubTitle.text);
		}

		[Fact]
		public void BackFromAFinishedSeasonsBracketLeavesTheSeasonTileFocused()
		{
			// Boston wins each of its 52 games: its season is done and it is in the postseason
			PlayBostonShortSeasonUntil(season => season.Completed);

			TestSetup.Touch(480f, 360f);
			Assert.Equal("PostSeasonContext", _log.Last.Name);
			Press("UI_Back_C0");
			Assert.Equal("MainMenuContext", _log.Last.Name);
			Press("UI_Select_C0");
			Assert.Equal("PostSeasonContext", _log.Last.Name);
		}

		[Fact]
		public void TheAllStarGameOfAnAmericanLeagueTeamsSeasonPlaysWithItsChallenge()
		{
			// The season is played until the All-Star game is next.
			PlayBostonShortSeasonUntil(season => season.NextIsAllStarGame);

			TestSetup.Touch(480f, 360f);
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			// The pre-game pitcher pick, then the game (past the controls shown at the first game)
			EngineLoop.RunFor(20f, kFrame);
			Press("UI_Select_C0");
			EngineLoop.RunFor(10f, kFrame);
			Press("UI_Back_C0");
			Assert.Contains("InGameContext", _log.EnteredNames);
			// The tracker given to an American League team's All-Star game.
			Assert.IsType<Achievement_AL_AllStar>(ManagerSingleton<BallGameModel>.Instance.SeasonAchievementTracker);
		}
	}
}
