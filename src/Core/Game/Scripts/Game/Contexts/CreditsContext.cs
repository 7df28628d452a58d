/*
 * Menu context that builds a CreditsComponent from the previous context uid and registers an enter
 * dependency between MenuComponent and it, plus a leave dependency with the pair reversed.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

using System;

using eMenuButton = Game.UIScreenView.eButtonID;

namespace Game
{
	public class CreditsContext : MenuContext
	{
		protected CreditsComponent _creditsComponent;
		
		public CreditsContext( GFAsyncTaskMgr aAsyncTaskMgr, String uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext) : base( aAsyncTaskMgr, uiLayerName, uiScreenId )
		{
			_creditsComponent = new CreditsComponent(prevContext);
			AddContextComponent( _creditsComponent );
			
			AddContextComponentDependency( GFContextAction.eEnter, MenuComponent, _creditsComponent );
			AddContextComponentDependency( GFContextAction.eLeave, _creditsComponent, MenuComponent );
		}
	}
}
