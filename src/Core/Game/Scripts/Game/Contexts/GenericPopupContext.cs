/*
 * Menu context that adds a GenericPopupComponent and registers an enter dependency between
 * MenuComponent and it, plus a leave dependency with the pair reversed.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

using System;

using eMenuButton = Game.UIScreenView.eButtonID;
using ePopup = GenericPopupConfig.ePopup;

namespace Game
{
	public class GenericPopupContext : MenuContext
	{
		protected GenericPopupComponent _popupComponent;
		
		public GenericPopupContext( GFAsyncTaskMgr aAsyncTaskMgr, String uiLayerName, UIScreenID uiScreenId ) : base( aAsyncTaskMgr, uiLayerName, uiScreenId )
		{
			_popupComponent = new GenericPopupComponent();
			AddContextComponent( _popupComponent );
			
			
			AddContextComponentDependency( GFContextAction.eEnter, MenuComponent, _popupComponent );
			AddContextComponentDependency( GFContextAction.eLeave, _popupComponent, MenuComponent );
		}
	}
}
