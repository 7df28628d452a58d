/*
 * Menu context that adds a ControlsComponent and registers an enter dependency between
 * MenuComponent and it, plus a leave dependency with the pair reversed.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

using System;

using eMenuButton = Game.UIScreenView.eButtonID;

namespace Game
{
	public class ControlsContext : MenuContext
	{
		protected ControlsComponent _controlsComponent;
		
		public ControlsContext( GFAsyncTaskMgr aAsyncTaskMgr, String uiLayerName, UIScreenID uiScreenId ) : base( aAsyncTaskMgr, uiLayerName, uiScreenId )
		{
			_controlsComponent = new ControlsComponent();
			AddContextComponent( _controlsComponent );
			
			AddContextComponentDependency( GFContextAction.eEnter, MenuComponent, _controlsComponent );
			AddContextComponentDependency( GFContextAction.eLeave, _controlsComponent, MenuComponent );
		}
	}
}
