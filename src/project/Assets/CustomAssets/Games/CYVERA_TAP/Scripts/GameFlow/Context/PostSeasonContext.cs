/*
 * Wraps the post-season screen in the shared menu setup. It forwards the previous context uid to
 * the post-season component, which is linked after the menu component on enter and in reverse on
 * leave.
 */
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Context for post season screen
    /// </summary>    
    public class PostSeasonContext : MenuContext
    {
        private string UILayerName;
        private UIScreenID uIScreenID;
        private GameFlowContextMgr.ContextUid contextUid;
        protected PostSeasonComponent _postSeasonComponent;

        public PostSeasonContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid previousContext)
           : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // previousContext is held only by the component.
            _postSeasonComponent = new PostSeasonComponent(previousContext);
            AddContextComponent(_postSeasonComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _postSeasonComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _postSeasonComponent, MenuComponent);
        }
    }
}
