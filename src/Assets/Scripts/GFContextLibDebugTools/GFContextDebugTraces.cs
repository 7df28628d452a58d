/*
 * Logs, through Unity's Debug.Log, each context action as it starts and as it finishes. The lines
 * carry the manager name, the context name and the action text.
 */
using GFContextLib;

using UnityEngine;
using System;

namespace GFContextLibDebugTools
{
	public class GFContextDebugTraces : GFContext.IClassEventHandler
	{
		public GFContextDebugTraces () { }
		
		#region IClassEventHandler implementation
		
		public void OnActionStart (GFContext aContext,
		                           GFContextAction aAction)
		{
			ShowActionDebugInfo (aContext, aAction, false);
		}
		
		public void OnActionDone (GFContext aContext,
		                          GFContextAction aAction)
		{
			ShowActionDebugInfo (aContext, aAction, true);
		}
		#endregion

		#region Private methods


        /// <summary>
        /// Indexed by the action value cast to uint, so entry order must follow GFContextAction's
        /// numeric values, from 0 to 5.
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

		private void ShowActionDebugInfo (GFContext aContext, GFContextAction aAction, bool aIsActionDone)
		{
            if (aContext == null) {
                throw new ArgumentNullException("aContext");
            }
			
			// For example, an action with value 5 and aIsActionDone false yields "eFocus started".
			// Any value outside 0..5 throws IndexOutOfRangeException.
			string eventName = (aIsActionDone) ? msActionDoneNameArray[(uint)aAction] : msActionStartNameArray[(uint)aAction];
			
			// The manager name comes from the context's own ContextMgr, so the context passed in
			// must already be attached to a manager.
			Debug.Log ("[ContextMgr::Context::Event]->[" +
			           aContext.ContextMgr.Name + "::"+aContext.Name+ "::" + eventName + "]");
		}
        
		#endregion
	}	
} //------------------ GFContextLibDebugTools
