using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start: the boot level (assets/Levels/Boot.json) starts the game's context system, which plays the boot videos
	// (GlobalData's BootVideos) and goes through the legal screen and the initial loading to the start menu.
	public class BootTests
	{
		[Fact]
		public void BootGoesThroughLogosLegalScreenAndLoadingToTheStartMenu()
		{
			TestSetup.FreshStart();
			ContextLog log = new ContextLog();
			GFContext.ClassEventHandler = log;
			try
			{
				Assert.True(EngineLoop.LoadLevel("Boot", false));
				// Two seconds at 30 fps.
				EngineLoop.RunFor(2f, 1f / 30f);
				Assert.Equal(new[] { "LogosContext", "LegalScreenContext" }, log.GameFlowNames);
				Assert.Contains(UIScreenFactory.LegalScreenViewInstance.uiObject.GetComponentsInChildren<UILabel>(), l => l.isVisible && l.text.Contains("under license"));

				// The legal notice stays 5 s
				EngineLoop.RunFor(3f, 1f / 30f);
				// At 5 s the legal notice is still the second context, with nothing after it.
				Assert.Equal(2, log.GameFlowNames.Count);
				// Seven more seconds, 12 in all.
				EngineLoop.RunFor(7f, 1f / 30f);
				Assert.Equal(new[] { "LogosContext", "LegalScreenContext", "InitialLoadingContext", "StartMenuContext" }, log.GameFlowNames);

				// Select opens the main menu; its release stays with the start menu
				TestSetup.WaitForPlayerData(log);
				EngineInput.TapButton("UI_Select_C0");
				EngineLoop.RunFor(1f, 1f / 30f);
				Assert.Equal("MainMenuContext", log.Last.Name);
			}
			finally
			{
				// The handler is static; it is cleared, so later tests are not logged here.
				GFContext.ClassEventHandler = null;
			}
		}
	}
}
