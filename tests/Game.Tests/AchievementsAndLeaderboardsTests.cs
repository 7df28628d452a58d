using System;
using System.Collections.Generic;
using System.IO;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A team's season achievement reached in a season game unlocks the team's Retro uniform; the stats recorded for
	// the leaderboards come back ranked by the stat the screen sorts by; recording stats while nobody is signed in to
	// the platform (the Google Play Games stand-in never signs in) says so and stops.
	public class AchievementsAndLeaderboardsTests
	{
		// The boot level (GlobalData with its session, the UI root...) run until the main user is loaded.
		static Session Boot()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rbi-achievements-tests-" + Guid.NewGuid().ToString("N")));
			TestSetup.FreshStart();
			Assert.True(EngineLoop.LoadLevel("Boot", false));

			Session session = ManagerSingleton<GlobalData>.Instance.Session;
			for (int frame = 0; frame < 300 && !session.IsReady; ++frame)
			{
				EngineLoop.RunFrame(1f / 30f);
			}
			Assert.True(session.IsReady);
			return session;
		}

		// The simulation data (teams, rosters, uniforms) as the game manager's SimulationDataManager holds it.
		static void CreateSimulationData()
		{
			UnityEngine.Object.Instantiate(Resources.Load("Game/Prefabs/SimulationDataManager"));
		}

		static UniformSelectionData RetroUniform(eTeam team)
		{
			UniformTexturesBank bank = ScriptableObject.CreateInstance<UniformTexturesBank>();
			return team.GetUniformMenuData(bank).Find(uniform => uniform.Id == (int)eUniformType.Retro);
		}

		[Fact]
		public void FourStolenBasesOfABostonBatterInASeasonGameUnlockBostonsRetroUniform()
		{
			Session session = Boot();
			CreateSimulationData();

			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			gameSetup.GameMode = eGameMode.Season;
			gameSetup.SetTeam(TeamSide.Home, eTeam.Boston, eRosterType.Current, true);
			gameSetup.SetTeam(TeamSide.Away, eTeam.NewYork_Y, eRosterType.Current, true);
			gameSetup.SetUser(TeamSide.Home, PlayingUser.Player1, session.MainUser);
			gameSetup.SetUser(TeamSide.Away, PlayingUser.Player2, session.FindUser(Device.Ai));

			GameObject modelObject = new GameObject("BallGameModel");
			modelObject.AddComponent<NetworkView>();
			BallGameModel model = modelObject.AddComponent<BallGameModel>();
			List<eTeam> shown = new List<eTeam>();
			model.OnSeasonAchievementReached += team => shown.Add(team);

			Assert.True(RetroUniform(eTeam.Boston).IsLocked);

			// The tracker BallGameModel.Setup makes for the user's team in a season game.
			SeasonAchievementTracker tracker = new Achievement_Boston();

			LineupCard lineup = gameSetup.GetLineupCard(TeamSide.Home);
			LineupCard.BatterEntry batter = lineup.GetCurrentBatterEntry(0);
			for (int steal = 0; steal < 3; ++steal)
			{
				lineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.StolenBase, 1);
			}
			Assert.True(RetroUniform(eTeam.Boston).IsLocked);

			lineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.StolenBase, 1);

			Assert.False(RetroUniform(eTeam.Boston).IsLocked);
			Assert.True(RetroUniform(eTeam.NewYork_Y).IsLocked);
			Assert.Equal(new[] { eTeam.Boston }, shown);
			tracker.Dispose();
		}

		// An exhibition of three innings picked in the menus (the main user's Boston away at St. Louis, the starting
		// pitcher offered) and played to the newspaper by typed buttons: the user pitches, swings a moment after each
		// pitch and leaves the fielding to the computer (the options' automatic fielding).
		static void PlayExhibitionToTheNewspaper(ContextLog log)
		{
			TestSetup.BootToMainMenu("leaderboards", log);
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType = eFielderControlType.Automatic;
			foreach (string button in new[] { "UI_Select_C0", "UI_Select_C0", "UI_LeftBumper_C0", "UI_LeftBumper_C0", "UI_Select_C0" })
			{
				EngineInput.TapButton(button);
				EngineLoop.RunFor(1f, kFrame);
			}
			EngineLoop.RunFor(10f, kFrame);
			EngineInput.TapButton("UI_Select_C0");

			for (int frame = 0; frame < 60000 && log.Last.Name != "NewsPaperContext"; ++frame)
			{
				if (log.Last.IsActive && log.Last.Name == "PlayerSubstitutionContext" && frame % 30 == 0)
				{
					EngineInput.TapButton("UI_Select_C0");
				}
				if (log.Last.IsActive && log.Last.Name == "MobileControlsDetailsContext" && frame % 30 == 0)
				{
					EngineInput.TapButton("UI_Back_C0");
				}
				if (frame % 90 == 0)
				{
					EngineInput.TapButton("Pitching_Pitch_C0");
				}
				if (frame % 90 == 18)
				{
					EngineInput.PressButton("Batting_Swing_C0");
				}
				if (frame % 90 == 27)
				{
					EngineInput.ReleaseButton("Batting_Swing_C0");
				}
				EngineLoop.RunFrame(kFrame);
			}
			Assert.Equal("NewsPaperContext", log.Last.Name);
			EngineLoop.RunFor(2f, kFrame);
		}

		const float kFrame = 1f / 30f;

		[Fact]
		public void TheUsersExhibitionShowsOnTheMainMenusLeaderboardSortedAndFiltered()
		{
			ContextLog log = new ContextLog();
			PlayExhibitionToTheNewspaper(log);
			GameStatistic game = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			int wins = game.GetPitchingResult(TeamSide.Away).Wins;
			BattingResults batting = game.GetBattingResult(TeamSide.Away);

			EngineInput.TapButton("UI_Select_C0");
			EngineLoop.RunFor(10f, kFrame);
			EngineInput.TapButton("UI_Start_C0");
			EngineLoop.RunFor(2f, kFrame);
			Assert.Equal("LeaderboardContext", log.Last.Name);

			Transform screen = UIScreenFactory.LeaderboardViewInstance.uiObject.transform;
			string user = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Profile.Name;
			Assert.Equal("1 " + user + " " + wins + " " + batting.Homeruns + " " + game.Score.GetTotalTeamRuns(TeamSide.Away), Row(screen.Find("Menu").GetChild(0)));
			Assert.Equal(Row(screen.Find("Menu").GetChild(0)), Row(screen.Find("CurrentPlayer/LeaderboardRenderer")));

			// Right on the pad sorts by the next stat; the bumpers switch the filter
			EngineInput.SetAxis("DPad_Horizontal_C0", 1f);
			EngineLoop.RunFor(0.3f, kFrame);
			EngineInput.SetAxis("DPad_Horizontal_C0", 0f);
			EngineInput.TapButton("UI_RightBumper_C0");
			EngineLoop.RunFor(1f, kFrame);
			Assert.Equal(UILocalization.kLeaderboardStatPctFull, Label(screen, "SortingStat"));
			Assert.Equal(UILocalization.kLeaderboardFilterType2, Label(screen, "FilterType"));
			Assert.Equal(1, screen.Find("Menu").childCount);
		}

		static string Label(Transform screen, string name)
		{
			return screen.Find(name).GetComponent<UILabel>().text;
		}

		// Rank, gamer tag, wins, home runs and runs as the row's labels show them.
		static string Row(Transform row)
		{
			string[] labels = { "Rank", "GamerTag", "StatW", "StatHr", "StatR" };
			return string.Join(" ", Array.ConvertAll(labels, label => row.Find(label).GetComponent<UILabel>().text));
		}

		[Fact]
		public void SharingTheNewspaperOfAWonGamePostsItAndHidesTheShareButton()
		{
			ContextLog log = new ContextLog();
			PlayExhibitionToTheNewspaper(log);
			GameObject share = GameObject.Find("FacebookButton");
			Assert.True(share.activeSelf);

			TextWriter console = Console.Error;
			StringWriter output = new StringWriter();
			Console.SetError(output);
			try
			{
				EngineInput.TapButton("UI_Action1_C0");
				EngineLoop.RunFor(1f, kFrame);
			}
			finally
			{
				Console.SetError(console);
			}

			Assert.Contains("Post to facebook succeed", output.ToString());
			Assert.False(share.activeSelf);
		}
	}
}
