using System.Reflection;
using Game;
using GameFramework;
using UnityEngine;
using Xunit;

// The game runs on one engine stand-in with global state (objects, time, input, saves): its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	static class TestSetup
	{
		// A new start of the game in the same process: the engine's objects go, and with them the screens manager, the
		// level loader and the UI cameras the previous start kept in static fields.
		public static void FreshStart()
		{
			EngineLoop.Reset();
			typeof(UIScreenViewMgr).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(UnityService<LevelLoader>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			UICamera.list.Clear();
		}
	}
}
