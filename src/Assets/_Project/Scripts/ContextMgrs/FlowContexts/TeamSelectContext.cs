/*
 * Builds a menu context that holds a team-selection component, which is given the context uid to
 * return to.
 */
using UnityEngine;
using GameFramework.debug;
using GFAsyncLib;
using GFContextLib;


namespace Game
{
	public class TeamSelectContext : MenuContext
	{
		protected TeamSelectComponent _teamSelectComponent;
		
		public TeamSelectContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext) : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
		{
			_teamSelectComponent = new TeamSelectComponent(prevContext);
			AddContextComponent (_teamSelectComponent);
			
			// Enter and leave name the same two components in opposite order, so leaving reverses
			// the order set for entering.
			AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _teamSelectComponent);
			AddContextComponentDependency(GFContextAction.eLeave, _teamSelectComponent, MenuComponent);
		}
	}
}
