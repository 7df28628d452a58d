/*
 * Checks the order in which the context library calls lifecycle steps. Each step of a LogComponent
 * appends its manager name, context uid and step to one shared list. Mgr builds a context holding
 * one such component for each registered uid. Each test runs the system for a fixed number of
 * updates, then compares the list and the managers' state against the expected sequence.
 */
using System.Collections.Generic;
using GFAsyncLib;
using GFContextLib;
using Xunit;

namespace Game.Tests
{
	// The context library that every screen of the game runs on: contexts loaded, entered, focused and left by their
	// managers, and two managers competing for focus by priority.
	public class ContextLibTests
	{
		class LogComponent : GFContextComponent
		{
			/// <summary>
			/// All managers and components write into this one list, so it records the call order
			/// across managers.
			/// </summary>
			readonly List<string> _log;
			readonly string _name;

			public LogComponent(List<string> log, string name) : base(new ActionTaskCount(1, 1, 1, 1, 1, 1))
			{
				_log = log;
				_name = name;
			}

			/// <summary>
			/// Each step logs and returns an already finished task, so a transition never waits on
			/// its steps.
			/// </summary>
			protected override GFAsyncTask Load(uint aActionTaskUid) { _log.Add(_name + ".Load"); return AsyncTaskMgr.DoneInstance; }
			protected override GFAsyncTask Unload(uint aActionTaskUid) { _log.Add(_name + ".Unload"); return AsyncTaskMgr.DoneInstance; }
			protected override GFAsyncTask Enter(uint aActionTaskUid) { _log.Add(_name + ".Enter"); return AsyncTaskMgr.DoneInstance; }
			protected override GFAsyncTask Leave(uint aActionTaskUid) { _log.Add(_name + ".Leave"); return AsyncTaskMgr.DoneInstance; }
			protected override GFAsyncTask Focus(uint aActionTaskUid) { _log.Add(_name + ".Focus"); return AsyncTaskMgr.DoneInstance; }
			protected override GFAsyncTask Unfocus(uint aActionTaskUid) { _log.Add(_name + ".Unfocus"); return AsyncTaskMgr.DoneInstance; }
		}

		class Mgr : GFContextMgr
		{
			readonly List<string> _log;
			readonly string _name;

			public Mgr(GFAsyncTaskMgr taskMgr, List<string> log, string name) : base(taskMgr)
			{
				_log = log;
				_name = name;
				// Only uids 1 and 2 are registered. CreateContext names each component by manager
				// name plus uid, so "A" and 2 give "A2".
				RegisterContextUid(1);
				RegisterContextUid(2);
			}

			protected override GFContext CreateContext(uint aContextUid)
			{
				GFContext context = new GFContext(AsyncTaskMgr);
				context.AddContextComponent(new LogComponent(_log, _name + aContextUid));
				return context;
			}
		}

		/// <summary>
		/// Differs from Mgr only by type. The pause manager is a Mgr2 while
		/// SetEntryPoint&lt;Mgr&gt; picks the entry point by type.
		/// </summary>
		class Mgr2 : Mgr
		{
			public Mgr2(GFAsyncTaskMgr taskMgr, List<string> log, string name) : base(taskMgr, log, name) {}
		}

		/// <summary>
		/// By default this runs ten updates of 0.1 s, and the tests expect each requested
		/// transition to have settled by then.
		/// </summary>
		static void Frames(GFContextSystem system, int count = 10)
		{
			for (int i = 0; i < count; i++)
			{
				system.UpdateSession(0.1f);
			}
		}

		[Fact]
		public void ContextGoesThroughLoadEnterFocusLeaveAndBack()
		{
			var log = new List<string>();
			var system = new GFContextSystem();
			var mgr = new Mgr(system.AsyncTaskMgr, log, "A");
			system.AddContextMgr(0, mgr);
			system.SetEntryPoint<Mgr>(1);
			system.StartSession();
			Frames(system);

			// No Focus step is logged on entry, yet the status below is eFocused.
			Assert.Equal(new[] { "A1.Load", "A1.Enter" }, log);
			Assert.Equal(1u, mgr.CurrentContextUid);
			Assert.Equal(GFContextFocusStatus.eFocused, mgr.Get(1).FocusStatus);

			log.Clear();
			mgr.RequestContextTransition(2);
			Frames(system);
			Assert.Equal(new[] { "A1.Leave", "A2.Load", "A2.Enter" }, log);
			Assert.Equal(2u, mgr.CurrentContextUid);
			Assert.False(mgr.Get(1).IsActive);

			log.Clear();
			mgr.RequestContextBackTransition();
			Frames(system);
			// A1 re-enters without a new Load because it was left but never unloaded.
			Assert.Equal(new[] { "A2.Leave", "A1.Enter" }, log);
			Assert.Equal(1u, mgr.CurrentContextUid);
		}

		[Fact]
		public void HigherPriorityManagerTakesFocusAndGivesItBack()
		{
			var log = new List<string>();
			var system = new GFContextSystem();
			var game = new Mgr(system.AsyncTaskMgr, log, "Game");
			var pause = new Mgr2(system.AsyncTaskMgr, log, "Pause");
			// Going by the assertions below, this lets pause take focus from game and give it
			// back.
			pause.AddFocusPriority(game);
			system.AddContextMgr(0, game);
			system.AddContextMgr(1, pause);
			system.SetEntryPoint<Mgr>(1);
			system.StartSession();
			Frames(system);
			Assert.Equal(GFContextFocusStatus.eFocused, game.Get(1).FocusStatus);

			log.Clear();
			pause.RequestContextTransition(1);
			Frames(system);
			Assert.Equal(new[] { "Game1.Unfocus", "Pause1.Load", "Pause1.Enter" }, log);
			Assert.Equal(GFContextFocusStatus.eUnfocused, game.Get(1).FocusStatus);
			// The game context loses focus but stays active beneath the pause context.
			Assert.True(game.Get(1).IsActive);

			log.Clear();
			pause.RequestContextEnd();
			Frames(system);
			Assert.Equal(new[] { "Pause1.Leave", "Game1.Focus" }, log);
			Assert.Equal(GFContextFocusStatus.eFocused, game.Get(1).FocusStatus);
		}
	}
}
