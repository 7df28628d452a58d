using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.EventData;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The menus, from the main menu the boot reaches: the exhibition team selection (both parts), the options, the
	// controls, the credits, the season-length and reset-season popups, the console team selection and the upsell
	// screen, each reached by typed taps and buttons.
	public class MenusTests : IDisposable
	{
		const float kFrame = 1f / 30f;

		readonly ContextLog _log = new ContextLog();

		// Boots to the main menu, with the saves in a folder of their own.
		public MenusTests()
		{
			// The class's own data folder and log hook are set up by BootToMainMenu.
			TestSetup.BootToMainMenu("menus", _log);
		}

		public void Dispose()
		{
			// Both static handlers are unhooked, so this log stops recording once the test ends.
			GFContext.ClassEventHandler = null;
			GFContextMgr.ClassEventHandler = null;
			TestSetup.FreshStart();
		}

		static void Press(KeyCode key)
		{
			EngineInput.TapKey(key);
			EngineLoop.RunFor(1f, kFrame);
		}

		static void Press(string button)
		{
			EngineInput.TapButton(button);
			EngineLoop.RunFor(1f, kFrame);
		}

		// A tap on the screen, at a pixel of the 1280x720 screen.
		static void Touch(float x, float y)
		{
			EngineInput.Tap(0, new Vector2(x, y));
			EngineLoop.RunFor(1f, kFrame);
		}

		static User MainUser
		{
			get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser; }
		}

		// A tap on the main menu's tile of the section (four tiles across the middle of the screen).
		static void SelectMainMenuSection(MainMenuComponent.eMainMenuSection section)
		{
			// Tile centres sit 320 pixels apart on the 1280 pixel width: section 0 at x 160,
			// section 3 at x 1120, all at y 360.
			Touch(160f + 320f * (int)section, 360f);
		}

		static List<string> VisibleLabels()
		{
			// Every label in the scene counts, not only the top screen's, so a screen under a
			// popup still shows in the list.
			return UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.isVisible && !string.IsNullOrEmpty(l.text)).Select(l => l.text).ToList();
		}

		[Fact]
		public void ExhibitionTeamSelectionAfterAPostseasonsSetsBothTeamsAndSidesThenAsksForTheGame()
		{
			// The screens the exhibition shares with the postseason: its team picked by a tap (Pittsburgh), its second
			// part, BACK twice to the main menu, then the EXHIBITION tile.
			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Postseason);
			Touch(865f, 500f);
			Assert.Equal("MobileTeamSelectPart2Context", _log.Last.Name);
			// Unity's screen points count y up from the bottom, so y 680 is near the top, where
			// the BACK button is. Two taps leave both parts.
			Touch(80f, 680f);
			Touch(80f, 680f);
			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Exhibition);
			Assert.Equal("MobileTeamSelectPart1Context", _log.Last.Name);
			// Listed here but not in the console team selection, which the last test checks.
			Assert.Contains("National League All-Stars", VisibleLabels());

			// The user (Boston, away) swaps sides with the computer (St. Louis), then picks the teams.
			Press("UI_Action1_C0");
			Assert.Contains(UILocalization.kHomeUniformLabel, VisibleLabels());
			Assert.Contains(UILocalization.kAwayUniformLabel, VisibleLabels());
			Press("UI_Select_C0");
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			Assert.Equal("MobileTeamSelectPart2Context", _log.Last.Name);
			// After the swap the user is at home.
			Assert.Equal(eTeam.Boston, gameSetup.GetTeam(TeamSide.Home));
			Assert.Equal(eTeam.StLouis, gameSetup.GetTeam(TeamSide.Away));
			Assert.Same(MainUser, gameSetup.GetUser(TeamSide.Home));

			// Part two: 6 innings instead of 9, then the game.
			Press("UI_LeftBumper_C0");
			// The label keeps its NGUI colour tags in its text, so the check matches them as
			// written.
			Assert.Contains("[ffd61d]6[-] INNINGS", VisibleLabels());
			Press("UI_Select_C0");
			// Select only requests the transition, so the check reads the requested context, not
			// an entered one.
			Assert.Equal((uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, _log.Requested.Last());
			Assert.Equal(6, gameSetup.NbInnings);
			Assert.Equal(eGameMode.Exhibition, gameSetup.GameMode);
			// The home uniform, because after the swap Boston plays at home.
			Assert.Equal(eUniform.BOS_home, gameSetup.GetUniform(TeamSide.Home));
		}

		[Fact]
		public void LockedUniformPlaysTheErrorSoundAndKeepsThePickedOne()
		{
			// Two Selects from the main menu reach part two with the default sides.
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			UniformSelectionData picked = UIScreenFactory.MobileTeamSelectionPart2ViewInstance.GetSelectedUniform();

			// Boston plays away: its away, alternate and (locked) retro uniforms; a tap on the retro one.
			EngineInput.Tap(0, new Vector2(680f, 411f));
			// Only 0.1 s, so the error sound is still playing when checked.
			EngineLoop.RunFor(0.1f, kFrame);
			Assert.Same(picked, UIScreenFactory.MobileTeamSelectionPart2ViewInstance.GetSelectedUniform());
			Assert.Contains(AudioController.GetPlayingAudioObjects(), audio => audio.audioID == "sfx_ui_error");

			// Its note says how to unlock it; Select on the pad closes it, as a tap does, and no more.
			string note = "Complete the season challenge with Boston to unlock this uniform.";
			Assert.Contains(note, VisibleLabels());
			// This Select must only close the note; the part two check below shows it did not also
			// confirm the teams.
			Press("UI_Select_C0");
			Assert.DoesNotContain(note, VisibleLabels());
			Assert.Equal("MobileTeamSelectPart2Context", _log.Last.Name);
		}

		[Fact]
		public void OptionsKeepTheMusicVolumeAndTheFieldingAssistAfterBackAndReopen()
		{
			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Options);
			Assert.Equal("OptionsContext", _log.Last.Name);
			eFielderControlType fielding = MainUser.Options.FieldingControlType;

			// A tap a quarter along the music bar, then on the fielding stepper's next arrow.
			Touch(715f, 400f);
			Touch(880f, 530f);
			Press("UI_Back_C0");
			Assert.Equal("MainMenuContext", _log.Last.Name);
			Assert.Equal(0.25f, MainUser.Options.MusicVolumeValue);
			// The stepper wraps over three values, so one step from value 2 gives 0.
			Assert.Equal((eFielderControlType)(((int)fielding + 1) % 3), MainUser.Options.FieldingControlType);

			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Options);
			// The reopened screen must read the saved values back, not its own defaults.
			Assert.Equal(0.25f, UIScreenFactory.OptionsViewInstance.GetSliderValue(OptionsComponent.eOptionSlider.MusicVolume));
			Assert.Equal((int)MainUser.Options.FieldingControlType, UIScreenFactory.OptionsViewInstance.GetStepperValue(OptionsComponent.eOptionStepper.FieldingType));
		}

		[Fact]
		public void ControlsGoFromTheChoiceToTheDetailsAndBackToTheOptions()
		{
			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Options);
			Press("UI_Select_C0");
			Assert.Equal("MobileControlChoiceContext", _log.Last.Name);

			Press("UI_Action1_C0");
			Assert.Equal("MobileControlsDetailsContext", _log.Last.Name);
			Assert.Contains(UILocalization.kMobileInputClassicLabel, VisibleLabels());
			Assert.Contains("HITTING", VisibleLabels());
			Press("UI_LeftBumper_C0");
			Assert.Contains("RUNNING", VisibleLabels());

			Press("UI_Back_C0");
			Assert.Equal("MobileControlChoiceContext", _log.Last.Name);
			Press("UI_Back_C0");
			Assert.Equal("OptionsContext", _log.Last.Name);
		}

		[Fact]
		public void TapsLeadFromTheMainMenuToTheCreditsAPageAtATimeAndBack()
		{
			// The SETTINGS tile, the options' CREDITS button, then each screen's BACK button at the top left.
			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Options);
			Assert.Equal("OptionsContext", _log.Last.Name);
			Touch(790f, 60f);
			Assert.Equal("CreditsContext", _log.Last.Name);
			Assert.Contains("Production", VisibleLabels());

			Press("UI_RightBumper_C0");
			Assert.DoesNotContain("Production", VisibleLabels());
			Assert.Contains("Art", VisibleLabels());

			Touch(80f, 680f);
			Assert.Equal("OptionsContext", _log.Last.Name);
			// CREDITS is focused again: Select reopens them.
			Press("UI_Select_C0");
			Assert.Equal("CreditsContext", _log.Last.Name);
			Touch(80f, 680f);
			Touch(80f, 680f);
			Assert.Equal("MainMenuContext", _log.Last.Name);
		}

		[Fact]
		public void SeasonLengthPopupHandsTheChoiceBackToTheTeamSelection()
		{
			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Season);
			Press("UI_Select_C0");
			Assert.Equal("GenericPopupContext", _log.Last.Name);
			Assert.Contains("81 GAMES", VisibleLabels());

			// The second choice: a half season, set up for Boston.
			Touch(640f, 290f);
			Season season = MainUser.GameProgress.Season;
			Assert.Equal("MobileTeamSelectPart2Context", _log.Last.Name);
			Assert.Equal(eSeasonType.Half, season.SeasonType);
			Assert.Equal(eTeam.Boston, season.UserTeam);
		}

		[Fact]
		public void ResetSeasonPopupClearsTheSeasonOnYes()
		{
			Season season = MainUser.GameProgress.Season;
			// A season set up and started, so the reset has something to clear.
			season.Setup(eSeasonType.Short, eTeam.Boston, eRosterType.Original);
			season.GameHasStarted = true;
			SelectMainMenuSection(MainMenuComponent.eMainMenuSection.Options);

			// A tap on the options' RESET SEASON button: its popup stays up until "Yes", above the focused "No", is picked by the pad.
			Touch(640f, 200f);
			Assert.Equal("GenericPopupContext", _log.Last.Name);
			Assert.Contains(UILocalization.kResetSeasonDescription, VisibleLabels());

			// Up moves the focus from "No" to "Yes"; the axis is released before Select.
			EngineInput.SetAxis("DPad_Vertical_C0", 1f);
			EngineLoop.RunFor(0.3f, kFrame);
			EngineInput.SetAxis("DPad_Vertical_C0", 0f);
			Press("UI_Select_C0");
			Assert.False(MainUser.GameProgress.Season.Initialized);
			Assert.Equal("MainMenuContext", _log.Last.Name);
		}

		[Fact]
		public void ChooseControlsKeepsTheTouchControlsAndGoesBack()
		{
			TestSetup.GoTo(GameFlowContextMgr.ContextUid.eMobileChooseControlsContext, _log);
			Assert.Equal("MobileChooseControlsContext", _log.Last.Name);

			Press("UI_Action2_C0");
			Assert.Equal(eMobileControlType.Natural, MainUser.Options.MobileControlType);
			Assert.Equal("MainMenuContext", _log.Last.Name);
		}

		[Fact]
		public void ConsoleTeamSelectionListsTheTeamsAndGoesBackToTheMainMenu()
		{
			TestSetup.GoTo(GameFlowContextMgr.ContextUid.eOnlineModeContext, _log);
			Assert.Equal("TeamSelectContext", _log.Last.Name);
			Assert.Contains("Washington", VisibleLabels());
			Assert.DoesNotContain("National League All-Stars", VisibleLabels());

			Press("UI_Back_C0");
			Assert.Equal("MainMenuContext", _log.Last.Name);
		}

		[Fact]
		public void UpsellScreenShowsItsTextsAndBackLeavesForTheMenus()
		{
			TestSetup.GoTo(GameFlowContextMgr.ContextUid.eUpsellScreenContext, _log);
			Assert.Equal("UpsellScreenContext", _log.Last.Name);
			Assert.Contains(UILocalization.kUpsellText1, VisibleLabels());

			EngineInput.TapButton("UI_Back_C0");
			// Only 0.1 s: the transition is checked as requested, not as entered.
			EngineLoop.RunFor(0.1f, kFrame);
			Assert.Equal((uint)GameFlowContextMgr.ContextUid.eMainMenusTransitionContext, _log.Requested.Last());
		}
	}
}
