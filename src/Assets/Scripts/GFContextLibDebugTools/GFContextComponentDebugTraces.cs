/*
 * Logs, through Unity's Debug.Log, the start and the end of each action run by a context
 * component. The other component callbacks are left empty.
 */
using GFContextLib;

using UnityEngine;
using System;

namespace GFContextLibDebugTools
{
	public class GFContextComponentDebugTraces : GFContextComponent.IClassEventHandler
	{
		public GFContextComponentDebugTraces () { }

		#region IClassEventHandler implementation

		public void OnActionStart (GFContextComponent aContextComponent,
		                           GFContextAction aAction)
		{
			ShowActionDebugInfo (aContextComponent, aAction, false);
		}
		
		/// <summary>
		/// Left empty, as are OnStartRunning and OnStopRunning, so these events produce no output.
		/// </summary>
		public void OnActionTask (GFContextComponent aContextComponent,
		                          GFContextAction aAction,
		                          uint aActionTaskUid)
		{ }
		
		public void OnActionDone (GFContextComponent aContextComponent,
		                          GFContextAction aAction)
		{
            ShowActionDebugInfo (aContextComponent, aAction, true);
		}
		
		public void OnStartRunning (GFContextComponent aContextComponent) { }
		
		public void OnStopRunning (GFContextComponent aContextComponent) { }
		#endregion
		
		#region Private methods
		private void ShowActionDebugInfo (GFContextComponent aContextComponent, GFContextAction aAction, bool aIsActionDone)
		{
            // A null component is rejected here, before the action value is used or any name is
            // read.
            if (aContextComponent == null) {
                throw new ArgumentNullException("aContextComponent");
            }
            
			// The numeric value of the action is the array index. For example, a value of 2 with
			// aIsActionDone true selects "eEnter done". Values above 5 have no entry and throw
			// IndexOutOfRangeException.
			string eventName = (aIsActionDone) ? msActionDoneNameArray[(uint)aAction] : msActionStartNameArray[(uint)aAction];
			// The message names the manager, the context and the component in that order, joined
			// by "::", followed by the event text.
			Debug.Log ("[ContextMgr::Context::ContextComponent::Event]->[" +
			           aContextComponent.ContextMgr.Name + "::" + aContextComponent.Context.Name + "::" + aContextComponent.Name + "::" + eventName + "]");
		}
		/// <summary>
		/// The order of these entries must match the numeric values of GFContextAction, since
		/// ShowActionDebugInfo indexes them directly with the cast action.
		/// </summary>
		private static readonly string[] msActionStartNameArray = { 
			"eLoad started", 
			"eUnload started", 
			"eEnter started", 
			"eLeave started", 
			"eUnfocus started", 
			"eFocus started"
		};
		
		private static readonly string[] msActionDoneNameArray = { 
			"eLoad done", 
			"eUnload done", 
			"eEnter done", 
			"eLeave done", 
			"eUnfocus done", 
			"eFocus done"
		};
		#endregion
	}	
} //------------------ GFContextLibDebugTools
