using System.Collections.Generic;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start: the boot level (assets/Levels/Boot.json) starts the game's context system, which goes through the
	// logos, the legal screen and the initial loading to the start menu.
	public class BootTests
	{
		class EnteredContexts : GFContext.IClassEventHandler
		{
			public readonly List<string> Names = new List<string>();
			public readonly List<float> Times = new List<float>();

			public void OnActionStart(GFContext aContext, GFContextAction aAction)
			{
			}

			public void OnActionDone(GFContext aContext, GFContextAction aAction)
			{
				if (aAction == GFContextAction.eEnter && aContext.ContextMgr is GameFlowContextMgr)
				{
					Names.Add(aContext.Name);
					Times.Add(Time.time);
				}
			}
		}

		[Fact]
		public void BootGoesThroughLogosLegalScreenAndLoadingToTheStartMenu()
		{
			TestSetup.FreshStart();
			EnteredContexts entered = new EnteredContexts();
			GFContext.ClassEventHandler = entered;
			try
			{
				Assert.True(EngineLoop.LoadLevel("Boot", false));
				EngineLoop.RunFor(12f, 1f / 30f);
			}
			finally
			{
				GFContext.ClassEventHandler = null;
			}

			Assert.Equal(new[] { "LogosContext", "LegalScreenContext", "InitialLoadingContext", "StartMenuContext" }, entered.Names);
			Assert.True(entered.Times[2] - entered.Times[1] >= 5f);
		}
	}
}
