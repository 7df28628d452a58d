/*
 * Logs, through Unity's Debug.Log, the transition, back-transition and end requests made on a
 * context manager. Where a target uid is given, it is resolved to a context name through the
 * manager. aTransitionId and aShouldSaveToHistory are not shown in any output.
 */
using GFContextLib;

using UnityEngine;
using System;

namespace GFContextLibDebugTools
{
	public class GFContextMgrDebugTraces : GFContextMgr.IClassEventHandler
	{
		public GFContextMgrDebugTraces () {}
		
		#region IClassEventHandler implementation
		public void OnRequestContextTransition (GFContextMgr aContextMgr,
		                                        uint aContextUid,
		                                        uint aTransitionId,
		                                        bool aShouldSaveToHistory)
		{
            if (aContextMgr == null) {
                throw new ArgumentNullException("aContextMgr");
            }
            
            // If the lookup yields null, the message uses the text "No name" instead of failing.
            GFContext gfContext = aContextMgr.GetOrCreate(aContextUid);
            string contextName = (gfContext != null) ? gfContext.Name : "No name";
			Debug.Log ("[ContextMgr::Event]->[" + 
			           aContextMgr.Name + "::Transition to " + contextName + " requested]");
		}
		
		public void OnRequestContextBackTransition (GFContextMgr aContextMgr,
		                                            uint aContextUid,
		                                            uint aTransitionId)
		{
            if (aContextMgr == null) {
                throw new ArgumentNullException("aContextMgr");
            }
            
			// A uid of 0 is treated as having no named target, so only the generic back-transition
			// line is logged. A nonzero uid whose lookup returns null throws, unlike the
			// forward-transition trace.
			if (aContextUid != 0u) {
				GFContext gfContext = aContextMgr.GetOrCreate(aContextUid);
                if (gfContext == null) {
                    throw new InvalidOperationException("Context is null.");
                }
				Debug.Log ("[ContextMgr::Event]->[" + 
				           aContextMgr.Name + "::Back transition to " + gfContext.Name + " requested]");
			}
			else {
				Debug.Log ("[ContextMgr::Event]->[" +
				           aContextMgr.Name + "::Back transition requested]");
			}
		}
		
		/// <summary>
		/// Logs only the manager name; a null manager is rejected first.
		/// </summary>
		public void OnRequestContextEnd (GFContextMgr aContextMgr)
		{
            if (aContextMgr == null) {
                throw new ArgumentNullException("aContextMgr");
            }
            
			Debug.Log ("[ContextMgr::Event]->[" + 
			           aContextMgr.Name + "::End of context requested]");
		}
		#endregion
	}
} //------------------ GFContextLibDebugTools
