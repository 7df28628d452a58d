using System.Collections.Generic;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A whole game through the real flow: from the start menu the game flow goes to the in-game transition (the
	// stadium and GameManager levels load), the game setup (the scene initialization, the screen wipe, the
	// ball game's setup), the game itself, played by the computer on both sides to its final out, and back to
	// the menus through the newspaper and the main menus transition.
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

				// The game is played to its end: its score is kept for the newspaper
				int pitches = 0;
				bool counting = false;
				for (int frame = 0; frame < 60000 && contexts.Current != "NewsPaperContext"; ++frame)
				{
					EngineLoop.RunFrame(kFrame);
					if (contexts.Active.Contains("MobileControlsDetailsContext"))
					{
						// the controls tutorial shown at the first game: back to the game
						EngineInput.TapButton("UI_Back_C0");
					}
					if (!counting && ManagerSingleton<BallGameModel>.IsValid() && ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play)
					{
						ManagerSingleton<BallGameModel>.Instance.OnPitch += (pitch) => { ++pitches; };
						counting = true;
					}
				}
				Assert.Equal(new[] { "InGameTransitionContext", "InGameSetupContext", "InGameContext", "NewsPaperContext" },
					contexts.Entered.GetRange(contexts.Entered.IndexOf("InGameTransitionContext"), 4));

				GameScore score = GlobalData.Instance.LastGameStatistics.Score;
				Assert.True(pitches > 0);
				Assert.NotEqual(score.GetTotalTeamRuns(TeamSide.Home), score.GetTotalTeamRuns(TeamSide.Away));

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

	// The computer's batters over a seeded game of nine innings: they strike out and walk, and singles, not home runs,
	// make most of their hits.
	public class ComputerBattingTests
	{
		[Fact]
		public void ComputerBattersStrikeOutWalkAndHitMostlySingles()
		{
			TestSetup.FreshStart();
			ContextLog log = new ContextLog();
			GFContext.ClassEventHandler = log;
			try
			{
				Assert.True(EngineLoop.LoadLevel("Boot", false));
				EngineLoop.RunFor(8f, 1f / 30f);
				GameSetup setup = GlobalData.Instance.GameSetup;
				User computer = GlobalData.Instance.Session.FindUser(Device.Ai);
				eRosterType rosterType = GlobalData.Instance.Session.MainUser.Options.RosterType;
				setup.SetTeam(TeamSide.Home, eTeam.Boston, rosterType, true);
				setup.SetTeam(TeamSide.Away, eTeam.NewYork_Y, rosterType, true);
				setup.SetUser(TeamSide.Home, PlayingUser.Player1, computer);
				setup.SetUser(TeamSide.Away, PlayingUser.Player2, computer);
				setup.SetUniform(TeamSide.Home, eUniform.BOS_home);
				setup.SetUniform(TeamSide.Away, eUniform.NYY_away);
				setup.NbInnings = 9;
				setup.GameMode = eGameMode.Exhibition;
				log.Last.ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, 0, Device.UnityInputDevice1, true);
				for (int frame = 0; frame < 300000 && log.Last.Name != "NewsPaperContext"; ++frame)
				{
					EngineLoop.RunFrame(1f / 30f);
					if (log.Last.Name == "MobileControlsDetailsContext")
					{
						EngineInput.TapButton("UI_Back_C0");
					}
				}
				Assert.Equal("NewsPaperContext", log.Last.Name);

				int strikeOuts = 0, walks = 0, singles = 0, homeRuns = 0;
				foreach (TeamSide side in new[] { TeamSide.Home, TeamSide.Away })
				{
					BattingResults batting = GlobalData.Instance.LastGameStatistics.GetBattingResult(side);
					strikeOuts += batting.StrikeOuts;
					walks += batting.Walks;
					homeRuns += batting.Homeruns;
					singles += batting.Hits - batting.Doubles - batting.Triples - batting.Homeruns;
				}
				Assert.True(strikeOuts >= 2 && walks >= 1, strikeOuts + " strikeouts, " + walks + " walks");
				Assert.True(singles > 3 * homeRuns, singles + " singles, " + homeRuns + " home runs");
			}
			finally
			{
				GFContext.ClassEventHandler = null;
			}
		}
	}
}
