using System;
using System.Collections.Generic;
using System.IO;
using Game.SaveGame;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start of the game with the saves of a previous one: the session and player data contexts hold the main user's
	// options and season, and the saved volumes reach the audio.
	public class RestartAndIdleTests : IDisposable
	{
		const float kFrame = 1f / 30f;

		readonly ContextLog _log = new ContextLog();

		public RestartAndIdleTests()
		{
			// Each test instance gets a fresh data folder, so the first Boot never reads saves
			// from an earlier test.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rbi-restart-tests-" + Guid.NewGuid().ToString("N")));
			// The log records every context entered; Dispose removes it from both handlers.
			GFContext.ClassEventHandler = _log;
			GFContextMgr.ClassEventHandler = _log;
		}

		public void Dispose()
		{
			GFContext.ClassEventHandler = null;
			GFContextMgr.ClassEventHandler = null;
			TestSetup.FreshStart();
		}

		static Session Session
		{
			get { return ManagerSingleton<GlobalData>.Instance.Session; }
		}

		// Boots to the start menu and waits (in real time too: the save files are read in the background) for the session.
		void Boot()
		{
			// The log is cleared so the names seen after a second Boot are that boot's alone.
			_log.Entered.Clear();
			TestSetup.FreshStart();
			Assert.True(EngineLoop.LoadLevel("Boot", false));
			TestSetup.RunUntilInRealTime(() => _log.EnteredNames.Contains("StartMenuContext") && Session.IsReady);
		}

		[Fact]
		public void ARestartBringsBackTheSavedOptionsAndSeasonAndAppliesTheVolumes()
		{
			Boot();
			User user = Session.MainUser;
			user.Options.MusicVolumeValue = 0.25f;
			user.GameProgress.Season.Setup(eSeasonType.Short, eTeam.Boston, eRosterType.Current);
			int savesDone = 0;
			user.SaveFileOptions.OnSaveDone += (result, userData) => savesDone++;
			user.SaveFileGameProgress.OnSaveDone += (result, userData) => savesDone++;
			user.SaveOptionsData();
			user.SaveGameProgressData();
			// Both the options and the progress saves must be done before the restart reads them.
			TestSetup.RunUntilInRealTime(() => savesDone == 2);

			Boot();
			// Only one of each context is entered on the second boot.
			Assert.Equal(new[] { "SessionContext", "PlayerDataContext" }, _log.EnteredNames.FindAll(name => name == "SessionContext" || name == "PlayerDataContext"));
			Assert.Equal(0.25f, Session.MainUser.Options.MusicVolumeValue);
			Assert.Equal(eTeam.Boston, Session.MainUser.GameProgress.Season.UserTeam);
			Assert.Equal(0.25f, AudioController.GetCategory("Music").Volume);
		}

		// A key during the demo's play leaves the idle context and loads the game again through the in-game transition:
		// a new game of the same two computer teams plays.
		[Fact]
		public void AKeyDuringTheDemoLoadsAFreshGameOfItsTwoTeams()
		{
			Boot();
			TestSetup.RunUntilInRealTime(() => _log.EnteredNames.Contains("InGameContext") && ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play, 60);
			eTeam home = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home);
			EngineInput.TapKey(KeyCode.Return);
			// The second InGameContext is the reloaded game.
			TestSetup.RunUntilInRealTime(() => _log.EnteredNames.FindAll(name => name == "InGameContext").Count == 2 && ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play, 60);
			// No away runs shows the game started fresh rather than continuing the demo.
			Assert.Equal(0, ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away));
			Assert.Equal(home, ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home));
			// The reload goes through the in-game transition, not back through the idle context.
			Assert.Equal(1, _log.EnteredNames.FindAll(name => name == "IdleContext").Count);
		}
	}
}
