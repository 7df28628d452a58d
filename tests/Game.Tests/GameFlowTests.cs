using System.Collections.Generic;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A whole game through the real flow: from the start menu the game flow goes to the in-game transition (the
	// stadium and GameManager levels load), the game setup (the scene initialization, the screen wipe, the
	// ball game's setup), the game itself, played by the computer on both sides to its final out, the newspaper of
	// its result, and back to the menus through the main menus transition.
	public class GameFlowTests
	{
		const float kFrame = 1f / 30f;

		// The contexts the game flow enters, in order, and the contexts of every manager active now.
		class ContextRecorder : GFContext.IClassEventHandler
		{
			public readonly List<string> Entered = new List<string>();
			public readonly List<string> Active = new List<string>();
			public GFContextSystem ContextSystem;

			public void OnActionStart(GFContext aContext, GFContextAction aAction)
			{
			}

			public void OnActionDone(GFContext aContext, GFContextAction aAction)
			{
				if (aAction == GFContextAction.eEnter)
				{
					if (aContext.ContextMgr is GameFlowContextMgr)
					{
						Entered.Add(aContext.Name);
					}
					Active.Add(aContext.Name);
					ContextSystem = aContext.ContextSystem;
				}
				else if (aAction == GFContextAction.eLeave)
				{
					Active.Remove(aContext.Name);
				}
			}

			public string Current
			{
				get { return Entered.Count > 0 ? Entered[Entered.Count - 1] : null; }
			}
		}

		[Fact]
		public void ComputerGamePlaysToTheFinalOutAndGoesBackToTheMenus()
		{
			TestSetup.FreshStart();
			ContextRecorder contexts = new ContextRecorder();
			GFContext.ClassEventHandler = contexts;
			try
			{
				Assert.True(EngineLoop.LoadLevel("Boot", false));
				EngineLoop.RunFor(8f, kFrame);
				Assert.Equal("StartMenuContext", contexts.Current);

				// An exhibition of one inning, both teams left to the computer
				GameSetup setup = GlobalData.Instance.GameSetup;
				User computer = GlobalData.Instance.Session.FindUser(Device.Ai);
				eRosterType rosterType = GlobalData.Instance.Session.MainUser.Options.RosterType;
				setup.SetTeam(TeamSide.Home, eTeam.Boston, rosterType, true);
				setup.SetTeam(TeamSide.Away, eTeam.NewYork_Y, rosterType, true);
				setup.SetUser(TeamSide.Home, PlayingUser.Player1, computer);
				setup.SetUser(TeamSide.Away, PlayingUser.Player2, computer);
				setup.SetUniform(TeamSide.Home, eUniform.BOS_home);
				setup.SetUniform(TeamSide.Away, eUniform.NYY_away);
				setup.NbInnings = 1;
				setup.GameMode = eGameMode.Exhibition;

				contexts.ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition(
					(uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, 0, Device.UnityInputDevice1, true);

				// The game is played to its end
				for (int frame = 0; frame < 60000 && contexts.Current != "NewsPaperContext"; ++frame)
				{
					EngineLoop.RunFrame(kFrame);
					if (contexts.Active.Contains("MobileControlsDetailsContext"))
					{
						// the controls tutorial shown at the first game: back to the game
						EngineInput.TapButton("UI_Back_C0");
					}
				}
				Assert.Equal(new[] { "InGameTransitionContext", "InGameSetupContext", "InGameContext", "NewsPaperContext" },
					contexts.Entered.GetRange(contexts.Entered.IndexOf("InGameTransitionContext"), 4));

				// The winners' pitchers got the inning's three outs; the newspaper names the winners and gives the runs
				GameStatistic stats = GlobalData.Instance.LastGameStatistics;
				TeamSide winner = stats.Score.GetTotalTeamRuns(TeamSide.Home) > stats.Score.GetTotalTeamRuns(TeamSide.Away) ? TeamSide.Home : TeamSide.Away;
				Assert.Equal(3, stats.GetPitchingResult(winner).Outs);
				NewsPaperVariables paper = UIScreenFactory.NewsPaperViewInstance.uiObject.GetComponent<NewsPaperVariables>();
				eTeam winningTeam = winner == TeamSide.Home ? stats.HomeTeam : stats.AwayTeam;
				Assert.Contains(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(winningTeam).NewsPaperName.ToUpper(), paper.NewsSubTitle.text);
				foreach (TeamSide side in new[] { TeamSide.Home, TeamSide.Away })
				{
					Assert.Equal(stats.Score.GetTotalTeamRuns(side).ToString(), paper.TeamInformationRows[(int)side].Scores[9].text);
				}

				// Continue from the newspaper: the game is unloaded and the main menu comes back
				EngineLoop.RunFor(2f, kFrame);
				EngineInput.TapButton("UI_Select_C0");
				EngineLoop.RunFor(10f, kFrame);
				Assert.Equal(new[] { "MainMenusTransitionContext", "MainMenuContext" },
					contexts.Entered.GetRange(contexts.Entered.Count - 2, 2));
				Assert.False(ManagerSingleton<BallGameModel>.IsValid());
			}
			finally
			{
				GFContext.ClassEventHandler = null;
			}
		}
	}
}
