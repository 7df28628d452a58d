using System;
using System.IO;
using System.Linq;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A team's season achievement reached in a season game unlocks the team's Retro uniform; the user's games show on
	// the leaderboard, ranked by the stat the screen sorts by; the newspaper of a won game is shared.
	public class AchievementsAndLeaderboardsTests
	{
		/// <summary>
		/// A new bank on each call, so the lock state is read again after the game rather than kept
		/// from before it.
		/// </summary>
		static UniformSelectionData RetroUniform(eTeam team)
		{
			UniformTexturesBank bank = ScriptableObject.CreateInstance<UniformTexturesBank>();
			return team.GetUniformMenuData(bank).Find(uniform => uniform.Id == (int)eUniformType.Retro);
		}

		/// <summary>
		/// A second of 30 fps frames after each button lets the screen it opens settle before the
		/// next input.
		/// </summary>
		static void Press(string button)
		{
			EngineInput.TapButton(button);
			EngineLoop.RunFor(1f, kFrame);
		}

		// The first game of the user's Boston season, picked by taps and buttons (the options' touch controls, so the
		// computer fields; SEASON, Boston, 52 games, the calendar's PLAY). The user pitches and swings; as each pitch
		// starts, his lead runner steals the next base (a pad direction and Running_Advance) and the batter
		// takes the pitch. A batter's fourth stolen base is Boston's challenge: the HUD shows it and the uniform unlocks.
		[Fact]
		public void FourStolenBasesOfABostonBatterInASeasonGameUnlockBostonsRetroUniform()
		{
			ContextLog log = new ContextLog();
			TestSetup.BootToMainMenu("achievements", log, 3);
			Assert.True(RetroUniform(eTeam.Boston).IsLocked);
			TestSetup.Touch(1120f, 360f);
			Press("UI_RightBumper_C0");
			Press("UI_Back_C0");
			TestSetup.Touch(480f, 360f);
			Press("UI_Select_C0");
			TestSetup.Touch(640f, 220f);
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			// Twenty seconds let the season screens load before the calendar's PLAY.
			EngineLoop.RunFor(20f, kFrame);
			Press("UI_Select_C0");

			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			// pitches counts OnPitchStarted events and handled trails it, so each pitch gets one
			// steal decision however many frames it lasts.
			int pitches = 0, handled = 0;
			bool stealing = false, wasPitched = false;
			model.OnPitchStarted += () => ++pitches;
			// At most 30 * 1800 = 54000 frames, half an hour at 30 fps; the loop ends on the frame
			// the achievement notifier appears.
			for (int frame = 0; frame < 30 * 1800 && GameObject.Find("AchievementNotifier") == null; frame++)
			{
				if (pitches != handled)
				{
					handled = pitches;
					// The lead runner is the user's non-batting runner on the highest base type;
					// null when the bases are empty.
					Runner lead = model.RunnerCollection.ActiveRunners.Where(r => r.RunnerController.IsUserControllable && !r.IsBatting).OrderBy(r => r.CurrentBase.Type).LastOrDefault();
					// While a runner steals, the swing below is skipped, so the batter takes the
					// pitch.
					stealing = lead != null;
					if (stealing)
					{
						// up the pad is second base, left third, down home
						bool third = lead.NextBase.Type == eThrowLocation.ke_ThirdBase;
						string axis = third ? "DPad_Horizontal_C0" : "DPad_Vertical_C0";
						EngineInput.SetAxis(axis, lead.NextBase.Type == eThrowLocation.ke_SecondBase ? 1f : -1f);
						EngineLoop.RunFrame(kFrame);
						EngineInput.TapButton("Running_Advance_C0");
						EngineLoop.RunFrame(kFrame);
						// The pad is let go after one frame, so the direction does not carry into
						// the next pitch's input.
						EngineInput.SetAxis(axis, 0f);
					}
				}
				// wasPitched limits the swing to the first frame the ball is pitched: it starts
				// 0.15 s later and is held 0.4 s.
				if (model.WasBallPitched && !wasPitched && !stealing)
				{
					EngineLoop.RunFor(0.15f, kFrame);
					EngineInput.PressButton("Batting_Swing_C0");
					EngineLoop.RunFor(0.4f, kFrame);
					EngineInput.ReleaseButton("Batting_Swing_C0");
				}
				wasPitched = model.WasBallPitched;
				// Once a second, Back closes the touch controls' details screen if it comes up.
				if (log.Last.IsActive && log.Last.Name == "MobileControlsDetailsContext" && frame % 30 == 0)
				{
					EngineInput.TapButton("UI_Back_C0");
				}
				// Once a second the user pitches, but only while no ball is in flight.
				if (frame % 30 == 0 && !model.WasBallPitched)
				{
					EngineInput.TapButton("Pitching_Pitch_C0");
				}
				EngineLoop.RunFrame(kFrame);
			}

			// The loop stops as the notifier shows, so the best batter has exactly four steals:
			// the unlock came on the fourth, not later.
			Assert.Equal(4, model.MainUserLineupCard.UsedBatters.SelectMany(batters => batters).Max(batter => batter.BattingResults.StolenBases));
			Assert.Equal("TeamLogo_BOS_Small", GameObject.Find("AchievementNotifier").transform.Find("TeamLogo").GetComponent<UISprite>().spriteName);
			Assert.False(RetroUniform(eTeam.Boston).IsLocked);
			// Only the team whose challenge was met unlocks its uniform.
			Assert.True(RetroUniform(eTeam.KansasCity).IsLocked);
		}

		// An exhibition of three innings (or those given) picked in the menus (the main user's Boston away at St. Louis, the starting
		// pitcher offered) and played to the newspaper by typed buttons: the user pitches, swings a moment after each
		// pitch and leaves the fielding to the computer (the options' touch controls).
		static void PlayExhibitionToTheNewspaper(ContextLog log, int innings = 3)
		{
			TestSetup.BootToMainMenu("leaderboards", log, 3);
			TestSetup.Touch(1120f, 360f);
			Press("UI_RightBumper_C0");
			Press("UI_Back_C0");
			PlayExhibition(log, innings);
		}

		// From the main menu: the EXHIBITION tile, the teams, the innings (a left bumper takes three off nine), NEXT.
		static void PlayExhibition(ContextLog log, int innings)
		{
			TestSetup.Touch(160f, 360f);
			Press("UI_Select_C0");
			// Each left bumper takes three innings off nine: 3 innings gives two presses (9, 6,
			// 3), 6 gives one, 9 none.
			for (int shorter = innings; shorter < 9; shorter += 3)
			{
				Press("UI_LeftBumper_C0");
			}
			Press("UI_Select_C0");
			// Ten seconds for the game to load before Select takes the starting pitcher offered.
			EngineLoop.RunFor(10f, kFrame);
			EngineInput.TapButton("UI_Select_C0");

			// At most 60000 frames, about 33 minutes at 30 fps; the assert below fails if the
			// newspaper never comes.
			for (int frame = 0; frame < 60000 && log.Last.Name != "NewsPaperContext"; ++frame)
			{
				// Once a second, Select accepts a substitution the game offers.
				if (log.Last.IsActive && log.Last.Name == "PlayerSubstitutionContext" && frame % 30 == 0)
				{
					EngineInput.TapButton("UI_Select_C0");
				}
				if (log.Last.IsActive && log.Last.Name == "MobileControlsDetailsContext" && frame % 30 == 0)
				{
					EngineInput.TapButton("UI_Back_C0");
				}
				// A cycle of 90 frames (3 s): pitch at frame 0, swing pressed at 18 (0.6 s) and
				// released at 27 (0.9 s).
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
			// Two seconds for the newspaper to settle before the callers read or tap it.
			EngineLoop.RunFor(2f, kFrame);
		}

		const float kFrame = 1f / 30f;

		[Fact]
		public void TheUsersExhibitionShowsOnTheMainMenusLeaderboardSortedAndFiltered()
		{
			ContextLog log = new ContextLog();
			PlayExhibitionToTheNewspaper(log);
			// The user's Boston is the away side, so the leaderboard row is built from the away
			// side's stats.
			GameStatistic game = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			int wins = game.GetPitchingResult(TeamSide.Away).Wins;
			BattingResults batting = game.GetBattingResult(TeamSide.Away);

			EngineInput.TapButton("UI_Select_C0");
			EngineLoop.RunFor(10f, kFrame);
			// From the SEASON tile
			EngineInput.SetAxis("DPad_Horizontal_C0", 1f);
			EngineLoop.RunFor(0.3f, kFrame);
			EngineInput.SetAxis("DPad_Horizontal_C0", 0f);
			EngineInput.TapButton("UI_Start_C0");
			EngineLoop.RunFor(2f, kFrame);
			Assert.Equal("LeaderboardContext", log.Last.Name);

			Transform screen = UIScreenFactory.LeaderboardViewInstance.uiObject.transform;
			string user = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Profile.Name;
			// Rank 1 expects the user's row first, with this game's wins, home runs and runs.
			Assert.Equal("1 " + user + " " + wins + " " + batting.Homeruns + " " + game.Score.GetTotalTeamRuns(TeamSide.Away), Row(screen.Find("Menu").GetChild(0)));
			Assert.Equal(Row(screen.Find("Menu").GetChild(0)), Row(screen.Find("CurrentPlayer/LeaderboardRenderer")));

			// Right on the pad sorts by the next stat; the bumpers switch the filter
			EngineInput.SetAxis("DPad_Horizontal_C0", 1f);
			EngineLoop.RunFor(0.3f, kFrame);
			EngineInput.SetAxis("DPad_Horizontal_C0", 0f);
			EngineInput.TapButton("UI_RightBumper_C0");
			EngineLoop.RunFor(1f, kFrame);
			// One step right goes from W to Pct; one right bumper goes from filter 1 to 2.
			Assert.Equal(UILocalization.kLeaderboardStatPctFull, Label(screen, "SortingStat"));
			Assert.Equal(UILocalization.kLeaderboardFilterType2, Label(screen, "FilterType"));

			// Back, the SEASON tile is focused again: Select opens the season's team selection.
			EngineInput.TapButton("UI_Back_C0");
			EngineLoop.RunFor(2f, kFrame);
			EngineInput.TapButton("UI_Select_C0");
			EngineLoop.RunFor(2f, kFrame);
			// The season screen is checked by the last request to the game flow.
			Assert.Equal((uint)GameFlowContextMgr.ContextUid.eSeasonModeContext, log.GameFlowRequests.Last());
		}

		// By taps alone: the main menu's LEADERBOARDS, the sorting stat's and the filter's arrows, BACK.
		[Fact]
		public void TheLeaderboardOpensSortsFiltersAndClosesByTaps()
		{
			ContextLog log = new ContextLog();
			TestSetup.BootToMainMenu("leaderboard-taps", log);
			TestSetup.Touch(1120f, 680f);
			Assert.Equal("LeaderboardContext", log.Last.Name);

			Transform screen = UIScreenFactory.LeaderboardViewInstance.uiObject.transform;
			// Stat arrows are at x 780 (left) and 1100 (right), filter arrows at 180 (left) and
			// 500 (right), all at y 620.
			TestSetup.Touch(1100f, 620f);
			TestSetup.Touch(500f, 620f);
			Assert.Equal(UILocalization.kLeaderboardStatPctFull, Label(screen, "SortingStat"));
			Assert.Equal(UILocalization.kLeaderboardFilterType2, Label(screen, "FilterType"));
			TestSetup.Touch(500f, 620f);
			Assert.Equal(UILocalization.kLeaderboardFilterType3, Label(screen, "FilterType"));
			// Two left taps bring the filter back from 3 to 1, and the stat's left arrow brings
			// Pct back to W.
			TestSetup.Touch(180f, 620f);
			TestSetup.Touch(180f, 620f);
			TestSetup.Touch(780f, 620f);
			Assert.Equal(UILocalization.kLeaderboardStatWFull, Label(screen, "SortingStat"));
			Assert.Equal(UILocalization.kLeaderboardFilterType1, Label(screen, "FilterType"));

			TestSetup.Touch(80f, 680f);
			Assert.Equal("MainMenuContext", log.Last.Name);
		}

		static string Label(Transform screen, string name)
		{
			return screen.Find(name).GetComponent<UILabel>().text;
		}

		// Rank, gamer tag, wins, home runs and runs as the row's labels show them.
		static string Row(Transform row)
		{
			string[] labels = { "Rank", "GamerTag", "StatW", "StatHr", "StatR" };
			// The labels are joined by single spaces, e.g. "1 name 1 2 5".
			return string.Join(" ", Array.ConvertAll(labels, label => row.Find(label).GetComponent<UILabel>().text));
		}

		[Fact]
		public void SharingTheNewspaperOfAWonGamePostsItAndHidesTheShareButton()
		{
			ContextLog log = new ContextLog();
			// Nine innings, so no bumper shortens the game.
			PlayExhibitionToTheNewspaper(log, 9);
			GameObject share = GameObject.Find("FacebookButton");
			Assert.True(share.activeSelf);

			// The post's result is read from standard error; the old writer comes back in finally,
			// so a failing tap does not leave later tests writing into this StringWriter.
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

			// The paper of a shorter game next leaves the innings it did not play blank
			Press("UI_Select_C0");
			EngineLoop.RunFor(10f, kFrame);
			PlayExhibition(log, 3);
			// The line score has one entry per inning played; at most 8 keeps at least the ninth
			// column blank to check.
			int innings = ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score.GetDetailedTeamRuns(TeamSide.Away).Count;
			Assert.InRange(innings, 3, 8);
			NewsPaperVariables paper = UIScreenFactory.NewsPaperViewInstance.uiObject.GetComponent<NewsPaperVariables>();
			// Nine inning labels: the played ones numbered, the rest empty, e.g. 3 innings gives
			// "1", "2", "3" and six blanks.
			Assert.Equal(Enumerable.Range(1, 9).Select(inning => inning <= innings ? inning.ToString() : ""), paper.InningNumbers.Select(label => label.text));
			// The ninth score cell of row 1 is empty, so nothing from the nine-inning game stays
			// on the paper.
			Assert.Equal("", paper.TeamInformationRows[1].Scores[8].text);
		}
	}
}
