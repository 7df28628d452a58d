using System;
using System.IO;
using System.Linq;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A whole game through the real flow: left idle, the start menu goes to the in-game transition of the attract demo
	// (the stadium and GameManager levels load), the game setup (the scene initialization, the screen wipe, the
	// ball game's setup), the game itself, played by the computer on both sides to its final out, the newspaper of
	// its result and box score, and back to the start menu through its transition.
	public class GameFlowTests
	{
		const float kFrame = 1f / 30f;

		[Fact]
		public void ComputerGamePlaysToTheFinalOutAndGoesBackToTheMenus()
		{
			// A new temporary data folder for each run, so saved data of other runs does not reach
			// this one.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rbi-gameflow-tests-" + Guid.NewGuid().ToString("N")));
			TestSetup.FreshStart();
			ContextLog contexts = new ContextLog();
			GFContext.ClassEventHandler = contexts;
			try
			{
				Assert.True(EngineLoop.LoadLevel("Boot", false));
				EngineLoop.RunFor(8f, kFrame);
				TestSetup.WaitForPlayerData(contexts);
				TestSetup.SeedSimulation(1);
				Assert.Equal("StartMenuContext", contexts.GameFlowNames.Last());
				Assert.True(AudioController.IsPlaying(ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID));

				// Left idle at the start menu, the attract demo plays a game of two computer teams to its end
				for (int frame = 0; frame < 60000 && contexts.Last.Name != "NewsPaperContext"; ++frame)
				{
					EngineLoop.RunFrame(kFrame);
				}
				// Five names from the first StartMenuContext on.
				Assert.Equal(new[] { "StartMenuContext", "InGameTransitionContext", "InGameSetupContext", "InGameContext", "NewsPaperContext" },
					contexts.GameFlowNames.GetRange(contexts.GameFlowNames.IndexOf("StartMenuContext"), 5));
				Assert.Equal(eGameMode.Demo, GlobalData.Instance.GameSetup.GameMode);

				// The winners' pitchers got the three outs of each inning; the newspaper names the winners and gives the runs
				GameStatistic stats = GlobalData.Instance.LastGameStatistics;
				TeamSide winner = stats.Score.GetTotalTeamRuns(TeamSide.Home) > stats.Score.GetTotalTeamRuns(TeamSide.Away) ? TeamSide.Home : TeamSide.Away;
				int outs = stats.GetPitchingResult(winner).Outs;
				// Three outs per inning and a multiple of three, e.g. 9 innings need at least 27.
				Assert.True(outs >= 3 * GlobalData.Instance.GameSetup.NbInnings && outs % 3 == 0, outs + " outs");
				NewsPaperVariables paper = UIScreenFactory.NewsPaperViewInstance.uiObject.GetComponent<NewsPaperVariables>();
				eTeam winningTeam = winner == TeamSide.Home ? stats.HomeTeam : stats.AwayTeam;
				Assert.Contains(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(winningTeam).NewsPaperName.ToUpper(), paper.NewsTitle.text);
				foreach (TeamSide side in new[] { TeamSide.Home, TeamSide.Away })
				{
					// Index 9 is the runs column after the nine innings' cells 0 to 8.
					Assert.Equal(stats.Score.GetTotalTeamRuns(side).ToString(), paper.TeamInformationRows[(int)side].Scores[9].text);
				}

				// The computer's batters swing, miss and hit by their rates: they strike out and walk, and singles, not home
				// runs, make most of their hits
				int strikeOuts = 0, walks = 0, singles = 0, homeRuns = 0;
				foreach (TeamSide side in new[] { TeamSide.Home, TeamSide.Away })
				{
					BattingResults batting = stats.GetBattingResult(side);
					strikeOuts += batting.StrikeOuts;
					walks += batting.Walks;
					homeRuns += batting.Homeruns;
					// Singles are hits less doubles, triples and home runs.
					singles += batting.Hits - batting.Doubles - batting.Triples - batting.Homeruns;
				}
				Assert.True(strikeOuts > 0 && walks > 0, strikeOuts + " strikeouts, " + walks + " walks");
				// E.g. 7 singles to 2 home runs passes (7 > 6).
				Assert.True(singles > 3 * homeRuns, singles + " singles, " + homeRuns + " home runs");

				// After a while the newspaper leaves by itself: the game is unloaded and the start menu comes back
				EngineLoop.RunFor(10f, kFrame);
				Assert.Equal(new[] { "StartMenuTransitionContext", "StartMenuContext" },
					contexts.GameFlowNames.GetRange(contexts.GameFlowNames.Count - 2, 2));
				// Once the game is unloaded, no BallGameModel is left.
				Assert.False(ManagerSingleton<BallGameModel>.IsValid());
			}
			finally
			{
				// The handler is static; it is cleared, so later tests are not logged here.
				GFContext.ClassEventHandler = null;
			}
		}
	}
}
