/*
 * Builds the Xbla main menu context by adding its component, which takes no constructor arguments.
 */
using UnityEngine;
using GFAsyncLib;
using GFContextLib;


namespace Game
{
	public class XblaMainMenuContext : MenuContext
	{
		protected XblaMainMenuComponent _xblaMainMenuComponent;
		
		public XblaMainMenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId) : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
		{
			_xblaMainMenuComponent = new XblaMainMenuComponent();
			AddContextComponent (_xblaMainMenuComponent);
			
			// Leave swaps the components given for enter, so the two actions run in mirrored
			// order.
			AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _xblaMainMenuComponent);
			AddContextComponentDependency(GFContextAction.eLeave, _xblaMainMenuComponent, MenuComponent);
		}
	}
}
