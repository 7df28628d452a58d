using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The screens of a game picked by taps from the main menu: the HUD, the pause menu and the player substitution
	// (before the game and from the pause menu), each driven by typed buttons and taps (GameFlowTests has the newspaper).
	public class InGameScreensTests : IDisposable
	{
		const float kFrame = 1f / 30f;

		readonly ContextLog _log = new ContextLog();

		// Boots to the main menu, with the saves in a folder of their own.
		public InGameScreensTests()
		{
			// A new folder per test instance, named from a GUID without dashes, so no test starts
			// from another's saves.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rbi-ingame-tests-" + Guid.NewGuid().ToString("N")));
			TestSetup.FreshStart();
			// A returning player: the first game's controls tutorial was seen.
			PlayerPrefs.SetString("TutorialPagesInGameKey", "done");
			// Hooked before the boot, so the log records every context the boot enters; the main
			// menu check below reads it.
			GFContext.ClassEventHandler = _log;
			Assert.True(EngineLoop.LoadLevel("Boot", false));
			EngineLoop.RunFor(8f, kFrame);
			TestSetup.WaitForPlayerData(_log);
			TestSetup.SeedSimulation();
			// Return then a second of frames must reach the main menu, or the constructor fails
			// the test.
			EngineInput.TapKey(KeyCode.Return);
			EngineLoop.RunFor(1f, kFrame);
			Assert.NotNull(_log.Find("MainMenuContext"));
		}

		public void Dispose()
		{
			// The handler is static: unhooked so this test's log stops recording once the test
			// ends.
			GFContext.ClassEventHandler = null;
		}

		static GlobalData GlobalData
		{
			get { return ManagerSingleton<GlobalData>.Instance; }
		}

		static BallGameModel Model
		{
			get { return ManagerSingleton<BallGameModel>.Instance; }
		}

		bool IsActive(string context)
		{
			return _log.Find(context) != null;
		}

		/// <summary>
		/// Steps fixed 1/30 s frames until the condition holds or the limit passes on Time.time.
		/// The condition is checked once more after the loop, so one met on the last frame still
		/// passes.
		/// </summary>
		static void RunUntil(Func<bool> done, float seconds)
		{
			float end = Time.time + seconds;
			while (!done() && Time.time < end)
			{
				EngineLoop.RunFrame(kFrame);
			}
			Assert.True(done(), "not reached in " + seconds + " s");
		}

		/// <summary>
		/// A second of frames after the tap, so the screen it opens is up before the next check.
		/// </summary>
		static void Press(string button)
		{
			EngineInput.TapButton(button);
			EngineLoop.RunFor(1f, kFrame);
		}

		static List<string> VisibleLabels(GameObject screen)
		{
			// Only visible labels with text count; empty ones are skipped, so a cleared label
			// never matches.
			return screen.GetComponentsInChildren<UILabel>().Where(l => l.isVisible && !string.IsNullOrEmpty(l.text)).Select(l => l.text).ToList();
		}

		static string Abbreviation(eTeam team)
		{
			return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Abbreviation;
		}

		// An exhibition of Boston, the user's team, against St. Louis, picked from the main menu; the game waits on the
		// pre-game pitcher pick.
		void StartExhibition(bool userAtHome)
		{
			TestSetup.PickExhibition(userAtHome);
			RunUntil(() => UIScreenFactory.PlayerSubstitutionViewInstance != null && UIScreenFactory.PlayerSubstitutionViewInstance.uiObject.activeInHierarchy, 60f);
		}

		// The game is on, past its opening screen wipe.
		void WaitForTheGame()
		{
			// Play state alone is not enough: the pause test presses Start right after this, which
			// needs the pause button allowed.
			RunUntil(() => IsActive("InGameContext") && Model.State == eBallGameState.Play && Model.IsPauseButtonPressAllowed, 60f);
			Assert.Equal(GFContextFocusStatus.eFocused, _log.Find("InGameContext").FocusStatus);
		}

		[Fact]
		public void HudShowsTheScoreInningCountAndOutsAsTheGameGoes()
		{
			StartExhibition(false);
			// Takes the proposed starting pitcher; StartExhibition leaves the game waiting on that
			// pick.
			Press("UI_Select_C0");
			WaitForTheGame();

			Assert.False(UIScreenFactory.LoadingViewInstance.uiObject.activeSelf);
			HUDVariables hud = UIScreenFactory.HUDMenuViewInstance.uiObject.GetComponent<HUDVariables>();
			List<string> labels = VisibleLabels(UIScreenFactory.HUDMenuViewInstance.uiObject);
			Assert.Contains(Abbreviation(eTeam.Boston), labels);
			Assert.Contains(Abbreviation(eTeam.StLouis), labels);
			Assert.Equal("0", hud.HomeTeam.score.text);
			Assert.Equal("0", hud.AwayTeam.score.text);
			Assert.Equal("1", hud.InningNum.text);
			Assert.Equal("st", hud.InningSuperText.text);
			// The first batter's and the starting pitcher's panels show.
			Assert.Contains(Model.GetCurrentBatter().FirstName + ". " + Model.GetCurrentBatter().LastName, labels);
			Assert.Contains(Model.GetCurrentPitcher().FirstName + ". " + Model.GetCurrentPitcher().LastName, labels);

			// The computer pitches to the user: the count follows the pitches, the out dots the outs.
			RunUntil(() => Model.CurrentAtBat != null && Model.CurrentAtBat.Balls + Model.CurrentAtBat.Strikes > 0
				&& hud.CountScore.text == Model.CurrentAtBat.Balls + " - " + Model.CurrentAtBat.Strikes, 60f);
			Assert.Contains(hud.CountScore.text, VisibleLabels(UIScreenFactory.HUDMenuViewInstance.uiObject));
			// One enabled dot per out: with 2 outs, exactly two dots are on.
			RunUntil(() => Model.Outs > 0 && hud.OutDots.Count(d => d.enabled) == Model.Outs, 120f);
		}

		[Fact]
		public void PauseStopsTheGameResumeGoesBackAndQuitLeavesForTheMenus()
		{
			StartExhibition(false);
			Press("UI_Select_C0");
			WaitForTheGame();

			Press("UI_Start_C0");
			Assert.True(IsActive("PauseMenuContext"));
			// The pause menu keeps the game context alive but takes its focus.
			Assert.Equal(GFContextFocusStatus.eUnfocused, _log.Find("InGameContext").FocusStatus);
			Assert.True(ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser);
			Assert.Contains(UILocalization.kPauseLabel, VisibleLabels(UIScreenFactory.PauseMenuViewInstance.uiObject));

			// Action1 resumes: the menu closes and the game gets its focus back.
			Press("UI_Action1_C0");
			Assert.False(IsActive("PauseMenuContext"));
			Assert.Equal(GFContextFocusStatus.eFocused, _log.Find("InGameContext").FocusStatus);
			Assert.False(ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser);

			// Back closes it too, and it opens again.
			Press("UI_Start_C0");
			Press("UI_Back_C0");
			Assert.False(IsActive("PauseMenuContext"));

			// Quit asks first; a tap on "Yes" leaves the game.
			Press("UI_Start_C0");
			Press("UI_RightBumper_C0");
			Assert.True(IsActive("GenericPopupContext"));
			// The centre of the 1280x720 screen.
			EngineInput.Tap(0, new Vector2(640f, 360f));
			RunUntil(() => IsActive("MainMenuContext"), 60f);
			Assert.False(IsActive("InGameContext"));
		}

		[Fact]
		public void SubstitutionPicksTheStarterThenSwapsThePitcherFromThePauseMenu()
		{
			StartExhibition(true);
			List<PlayerData> starters = GlobalData.GameSetup.GetLineupCard(TeamSide.Home).StartingPitchers;
			List<string> labels = VisibleLabels(UIScreenFactory.PlayerSubstitutionViewInstance.uiObject);
			Assert.Contains(UILocalization.kPitcherSelection, labels);
			foreach (PlayerData starter in starters)
			{
				Assert.Contains(starter.FirstName + ". " + starter.LastName, labels);
			}

			Press("UI_Select_C0");
			WaitForTheGame();
			// Select takes the first listed starter.
			Assert.Same(starters[0], Model.GetCurrentPitcher());

			// The user pitches in the top of the first: the pause menu's substitution lists his pitchers, five at a time;
			// down past the other starters scrolls to his first reliever, who comes in.
			Press("UI_Start_C0");
			Press("UI_Action2_C0");
			Assert.Contains(UILocalization.kPitcherSubstitution, VisibleLabels(UIScreenFactory.PlayerSubstitutionViewInstance.uiObject));
			// AllPitchers lists the starters first, so the index starters.Count is the first
			// reliever.
			PlayerData reliever = GlobalData.GameSetup.GetLineupCard(TeamSide.Home).AllPitchers[starters.Count];
			// Not shown yet: the list shows five rows at a time.
			Assert.DoesNotContain(reliever.FirstName + ". " + reliever.LastName, VisibleLabels(UIScreenFactory.PlayerSubstitutionViewInstance.uiObject));
			for (int row = 1; row < starters.Count; row++)
			{
				// Each push is released before the next, so it counts as one step down.
				EngineInput.SetAxis("DPad_Vertical_C0", -1f);
				EngineLoop.RunFor(0.3f, kFrame);
				EngineInput.SetAxis("DPad_Vertical_C0", 0f);
				EngineLoop.RunFor(0.3f, kFrame);
			}
			Press("UI_Select_C0");
			// Picking a pitcher returns to the pause menu, not the game; Action1 then resumes.
			Assert.True(IsActive("PauseMenuContext"));
			Press("UI_Action1_C0");

			Assert.Same(reliever, Model.GetCurrentPitcher());
			Assert.DoesNotContain(reliever, starters);
			HUDVariables hud = UIScreenFactory.HUDMenuViewInstance.uiObject.GetComponent<HUDVariables>();
			Assert.Equal(reliever.FirstName + ". " + reliever.LastName, hud.PitcherInfos.name.text);
		}
	}
}
