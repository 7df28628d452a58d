using GFAsyncLib;

namespace Game
{
    /// <summary>
    /// Transition context from main menu to the start menu
    /// </summary>    
    public class StartMenuTransitionContext : MainMenusTransitionContext
    {
        public StartMenuTransitionContext(GFAsyncTaskMgr asyncTaskMgr, string layerName, UIScreenID screenId) : base(asyncTaskMgr, layerName, screenId, GameFlowContextMgr.ContextUid.eStartMenuContext)
        {
        }
    }
}
