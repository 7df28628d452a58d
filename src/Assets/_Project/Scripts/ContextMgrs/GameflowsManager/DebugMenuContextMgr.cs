/*
 * Runs a two-state debug-menu flow in which a hidden context and a visible context hand control to
 * each other through ContextMgr transition requests. The hidden state hides the menu and opens it
 * when Escape is released or when the scene's opener raises its signal. The visible state shows
 * the menu, updates a controller every frame, and returns to the hidden state when the menu
 * reports that it was hidden.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;
using GameFramework.debug;

namespace Game
{
	public class DebugMenuContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eHiddenContext = 1,
			eVisibleContext
		}
		
		public DebugMenuContextMgr(GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr)
		{
		    RegisterContextUid((uint)ContextUid.eHiddenContext, false);
			RegisterContextUid((uint)ContextUid.eVisibleContext, false);
		}

		protected override GFContext CreateContext (uint aContextUid)
		{
			switch( (ContextUid)aContextUid )
			{
				case ContextUid.eHiddenContext:
					return new HiddenContext(AsyncTaskMgr);
				
				case ContextUid.eVisibleContext:
					return new VisibleContext(AsyncTaskMgr);
			}
			
			// Any uid other than the two registered ones yields no context.
			return null;
		}


		private class HiddenContext : SimpleContext
		{
			public HiddenContext(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr) { }
			
			protected override void OnEnter()
			{
				ManagerSingleton<DebugMenu>.Instance.Hide();
				// The opener is looked up by object name on every entry, so the scene must contain
				// DebugMenuCollision with a DebugMenuOpener. Its open signal jumps to the visible
				// context.
				GameObject.Find("DebugMenuCollision").GetComponent<DebugMenuOpener>().OnShouldOpen += () => {
					ContextMgr.RequestContextTransition((uint)ContextUid.eVisibleContext, 0, null, true);
				};
		    }

		    protected override void OnRun(float deltaTime)
		    {
			    // Releasing Escape is a second way to open the menu and is polled every frame
			    // while the menu is hidden.
			    if (Input.GetKeyUp(KeyCode.Escape))
			        ContextMgr.RequestContextTransition((uint)ContextUid.eVisibleContext, 0, null, true);
		    }
		}
		
		
		private class VisibleContext : SimpleContext
		{
			private Game.debug.DebugMenuController _controller;
			public VisibleContext(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr) { _controller = new Game.debug.DebugMenuController(); }

			protected override void OnEnter()
			{
				ManagerSingleton<DebugMenu>.Instance.Show();
				// Subscribed on enter and removed in OnLeave, so a hide of the menu only triggers
				// a transition while this context is active.
				ManagerSingleton<DebugMenu>.Instance.OnHidden += OnClosed;
			}
			
			protected override void OnRun(float deltaTime)
			{
			    base.OnRun(deltaTime);

			    _controller.Update();
			}
			
			protected override void OnLeave()
			{
				ManagerSingleton<DebugMenu>.Instance.OnHidden -= OnClosed;
			}

			/// <summary>
			/// Sends the flow back to the hidden context once the menu reports that it was hidden.
			/// </summary>
			private void OnClosed()
			{
				ContextMgr.RequestContextTransition((uint)ContextUid.eHiddenContext, 0, null, true);
			}
		}
	}
}
