/*
 * Builds a menu context that adds a TRC component and orders it against the base menu component
 * for enter and leave.
 */
using UnityEngine;
using GFAsyncLib;
using GFContextLib;


namespace Game
{
	public class TrcContext : MenuContext
	{
		protected TrcComponent _trcComponent;
		
		public TrcContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId) : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
		{
			_trcComponent = new TrcComponent();
			AddContextComponent (_trcComponent);
			
			// For leave the pair is listed the other way round, mirroring the enter order.
			AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _trcComponent);
			AddContextComponentDependency(GFContextAction.eLeave, _trcComponent, MenuComponent);
		}
	}
}
