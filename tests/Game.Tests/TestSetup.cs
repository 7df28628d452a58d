using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game;
using GameFramework;
using GFContextLib;
using UnityEngine;
using Xunit;

// The game runs on one engine stand-in with global state (objects, time, input, saves): its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	static class TestSetup
	{
		// A new start of the game in the same process: the engine's objects go, and with them the screens manager, the
		// level loader and the UI cameras the previous start kept in static fields. The engine's random numbers, which
		// the computer players decide by, start from the same seed each time, so a test plays the same game each run.
		public static void FreshStart()
		{
			EngineLoop.Reset();
			UnityEngine.Random.InitState(7);
			// These static fields outlive EngineLoop.Reset; cleared, the next boot builds its own
			// instances instead of keeping the previous start's.
			typeof(UIScreenViewMgr).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(UnityService<LevelLoader>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			UICamera.list.Clear();
			// This static value also survives the reset, so each start puts it back to zero.
			typeof(IdleDetector).GetField("_cheatDelay", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
		}

		// Boots a fresh start of the game to the main menu, with the saves in a folder of their own; the log hears of the
		// contexts entered and of the transitions asked for; the simulation takes the seed given.
		public static void BootToMainMenu(string savesName, ContextLog log, int seed = 7)
		{
			// Each boot gets a new folder under the temp path, named with a fresh Guid, so no
			// saves from earlier runs or other tests are read. The variable is set before the boot
			// level loads.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rbi-" + savesName + "-tests-" + Guid.NewGuid().ToString("N")));
			FreshStart();
			GFContext.ClassEventHandler = log;
			GFContextMgr.ClassEventHandler = log;
			Assert.True(EngineLoop.LoadLevel("Boot", false));
			EngineLoop.RunFor(8f, kFrame);
			WaitForPlayerData(log);
			// This must come after the boot has made the simulation manager and taken its clock
			// seed, or the boot's seed would replace this one.
			SeedSimulation(seed);
			EngineInput.TapKey(KeyCode.Return);
			EngineLoop.RunFor(1f, kFrame);
			Assert.Equal("MainMenuContext", log.Last.Name);
		}

		// The simulation's seed is taken from the clock at boot: a fixed one, for it and the engine's random numbers,
		// plays the same game each run.
		public static void SeedSimulation(int seed = 7)
		{
			UnityEngine.Random.InitState(seed);
			typeof(SimulationManager).GetProperty("RandomGenerator").SetValue(ManagerSingleton<SimulationManager>.Instance, new SimulationRandom(seed));
		}

		// Asks the manager of the last context entered for the context, and lets it come.
		public static void GoTo(GameFlowContextMgr.ContextUid context, ContextLog log)
		{
			log.Last.ContextMgr.RequestContextTransition((uint)context, 0, Device.UnityInputDevice1, true);
			EngineLoop.RunFor(1f, kFrame);
		}

		// From the main menu, an exhibition as the user picks it by taps: the EXHIBITION tile, the user's PICK TEAM (his
		// Boston away, the computer's St. Louis home; a tap on the home/away panel first swaps the sides), then NEXT (9
		// innings). The game then loads up to its pre-game pitcher pick.
		public static void PickExhibition(bool userAtHome)
		{
			Touch(160f, 360f);
			if (userAtHome)
			{
				Touch(640f, 60f);
			}
			Touch(140f, 20f);
			Touch(1140f, 60f);
		}

		// Boots to the main menu and plays the exhibition of PickExhibition, the user at home, with the proposed starting
		// pitcher, up to its first pitch: the user's pitcher waits. Its model.
		public static BallGameModel StartExhibitionAtHome(string savesName)
		{
			BootToMainMenu(savesName, new ContextLog());
			PickExhibition(true);
			// The select tap only lands once the pitcher pick screen is shown.
			RunUntil(() => UIScreenFactory.PlayerSubstitutionViewInstance != null && UIScreenFactory.PlayerSubstitutionViewInstance.uiObject.activeInHierarchy);
			EngineInput.TapButton("UI_Select_C0");
			RunUntil(() => ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play && ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed);
			return ManagerSingleton<BallGameModel>.Instance;
		}

		// Runs frames, giving real time too (the save files are read in the background), until done.
		public static void RunUntilInRealTime(Func<bool> done, int seconds = 20)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done())
			{
				// The limit is wall-clock time, not game time.
				Assert.True(DateTime.Now < end, "took too long");
				EngineLoop.RunFrame(kFrame);
				// The sleep gives the background save reads real time to go on.
				System.Threading.Thread.Sleep(1);
			}
		}

		// The boot's frames run faster here than the saves are read: they go on until the player's data has come.
		public static void WaitForPlayerData(ContextLog log)
		{
			RunUntilInRealTime(() => log.EnteredNames.Contains("PlayerDataContext"));
		}

		public static void RunUntil(Func<bool> done)
		{
			// At most 30 * 60 = 1800 frames of 1/30 s, so 60 seconds of game time, before the
			// assert fails.
			for (int i = 0; i < 30 * 60 && !done(); i++)
			{
				EngineLoop.RunFrame(kFrame);
			}
			// Checked once more, so a condition met on the last frame still passes.
			Assert.True(done());
		}

		public static void Touch(float x, float y)
		{
			EngineInput.Tap(0, new Vector2(x, y));
			EngineLoop.RunFor(1f, kFrame);
		}

		const float kFrame = 1f / 30f;
	}

	// The contexts entered, and the context uids the managers are asked for.
	class ContextLog : GFContext.IClassEventHandler, GFContextMgr.IClassEventHandler
	{
		public readonly List<GFContext> Entered = new List<GFContext>();
		public readonly List<uint> Requested = new List<uint>();
		public readonly List<uint> GameFlowRequests = new List<uint>();

		public void OnActionStart(GFContext aContext, GFContextAction aAction)
		{
		}

		public void OnActionDone(GFContext aContext, GFContextAction aAction)
		{
			// Only finished enters are kept, so Last is the context most recently entered.
			if (aAction == GFContextAction.eEnter)
			{
				Entered.Add(aContext);
			}
		}

		public void OnRequestContextTransition(GFContextMgr aContextMgr, uint aContextUid, uint aTransitionId, bool aShouldSaveToHistory)
		{
			Requested.Add(aContextUid);
			if (aContextMgr is GameFlowContextMgr)
			{
				GameFlowRequests.Add(aContextUid);
			}
		}

		public void OnRequestContextBackTransition(GFContextMgr aContextMgr, uint aContextUid, uint aTransitionId)
		{
		}

		public void OnRequestContextEnd(GFContextMgr aContextMgr)
		{
		}

		public GFContext Last
		{
			// This throws while nothing has been entered yet.
			get { return Entered[Entered.Count - 1]; }
		}

		public List<string> EnteredNames
		{
			get { return Entered.ConvertAll(context => context.Name); }
		}

		// The context of the name being played, if one is.
		public GFContext Find(string name)
		{
			// This returns null when no context of that name is active.
			return Entered.FindLast(context => context.Name == name && context.IsActive);
		}

		// The contexts of the game flow (the screens) entered, by name.
		public List<string> GameFlowNames
		{
			get { return Entered.FindAll(context => context.ContextMgr is GameFlowContextMgr).ConvertAll(context => context.Name); }
		}
	}
}
