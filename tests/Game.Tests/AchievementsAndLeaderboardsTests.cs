using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game.Leaderboard;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A team's season achievement reached in a season game unlocks the team's Retro uniform; the stats recorded for
	// the leaderboards come back ranked by the stat the screen sorts by; recording stats while nobody is signed in to
	// the platform (the Google Play Games stand-in never signs in) says so and stops.
	// Compiled once BallGameModel and its dependencies are in the build (define GAMEPLAY_IN_BUILD).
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

		[Fact]
		public void RecordedStatsShowOnTheLeaderboardRankedByTheSortingStat()
		{
			Session session = Boot();

			// Two gamers of this machine: the main user on pad 1, then a player on pad 2.
			new RecordStatsTask((uint)Device.UnityInputDevice1, new LeaderboardData { Wins = 7, Losses = 3, WinPer = 0.7, Hits = 30, AtBats = 100, AVG = 0.3, Outs = 81, EarnedRuns = 12, ERA = 4.0 }).Execute(0f);
			new RecordStatsTask((uint)Device.UnityInputDevice2, new LeaderboardData { Wins = 2, Losses = 8, WinPer = 0.2, Hits = 25, AtBats = 100, AVG = 0.25, Outs = 81, EarnedRuns = 6, ERA = 2.0 }).Execute(0f);

			LeaderboardView view = new LeaderboardView(UIScreenID.eLeaderboard, Resources.Load("UI/Prefabs/LeaderboardPrefab"), GameObject.FindGameObjectWithTag("UIMenuLayer0"));
			view.PrimaryDevice = Device.UnityInputDevice1;
			view.Show();

			// Sorted by ERA: the board of that column ranks the lowest first.
			LeaderboardView.eSortingStats sortingStat = LeaderboardView.eSortingStats.StatEra;
			view.SetLeaderboardSortingColumn(sortingStat);
			RetrieveStatsByRankTask task = new RetrieveStatsByRankTask((uint)Device.UnityInputDevice1, 1, (LeaderboardData.eBoardId)sortingStat);
			task.Execute(0f);
			view.SetLeaderboardMenu(new List<LeaderboardData>(task.Stats), false);
			RetrieveUserStatsTask userTask = new RetrieveUserStatsTask((uint)Device.UnityInputDevice1, (LeaderboardData.eBoardId)sortingStat);
			userTask.Execute(0f);
			view.SetCurrentPlayerData(userTask.Stats);

			string mainUser = session.MainUser.Profile.Name;
			string player2 = session.FindUser(Device.UnityInputDevice2).Profile.Name;
			Transform menu = view.uiObject.transform.Find("Menu");
			Assert.Equal(2, menu.childCount);
			Assert.Equal("1 " + player2 + " 2 .200 .250 2.00", Row(menu.GetChild(0)));
			Assert.Equal("2 " + mainUser + " 7 .700 .300 4.00", Row(menu.GetChild(1)));
			Assert.Equal("2 " + mainUser + " 7 .700 .300 4.00", Row(view.uiObject.transform.Find("CurrentPlayer/LeaderboardRenderer")));
		}

		// Rank, gamer tag, wins, winning percentage, average and ERA as the row's labels show them.
		static string Row(Transform row)
		{
			string[] labels = { "Rank", "GamerTag", "StatW", "StatPct", "StatAvg", "StatEra" };
			return string.Join(" ", Array.ConvertAll(labels, label => row.Find(label).GetComponent<UILabel>().text));
		}

		[Fact]
		public void RecordingStatsWhileNotSignedInSaysSoAndStops()
		{
			Session session = Boot();

			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			gameSetup.GameMode = eGameMode.Exhibition;
			gameSetup.SetUser(TeamSide.Home, PlayingUser.Player1, session.MainUser);
			gameSetup.SetUser(TeamSide.Away, PlayingUser.Player2, session.FindUser(Device.Ai));

			TextWriter console = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				Game.Leaderboard.Leaderboard.RecordStats();
				EngineLoop.RunFrame(1f / 30f);
				EngineLoop.RunFrame(1f / 30f);
			}
			finally
			{
				Console.SetError(console);
			}

			Assert.Contains(UILocalization.kOnlineSignedInRequiredForStatsRecording, log.ToString());
			RetrieveUserStatsTask task = new RetrieveUserStatsTask((uint)Device.UnityInputDevice1, LeaderboardData.eBoardId.Wins);
			task.Execute(0f);
			Assert.Equal(0u, task.Stats.Rank);
		}
	}
}
