/*
 * Builds a menu context holding an upsell component. GameFlowContextMgr creates it with a
 * different return uid for each of its two upsell entries.
 */
using UnityEngine;
using GameFramework.debug;
using GFAsyncLib;
using GFContextLib;


namespace Game
{
	public class UpsellScreenContext : MenuContext
	{
		protected UpsellScreenComponent _upsellScreenComponent;
		
		public UpsellScreenContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext) : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
		{
			_upsellScreenComponent = new UpsellScreenComponent(prevContext);
			AddContextComponent (_upsellScreenComponent);
			
			// As in the other menu contexts, the leave dependency swaps the two components used
			// for enter, so teardown mirrors setup.
			AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _upsellScreenComponent);
			AddContextComponentDependency(GFContextAction.eLeave, _upsellScreenComponent, MenuComponent);
		}
	}
}
