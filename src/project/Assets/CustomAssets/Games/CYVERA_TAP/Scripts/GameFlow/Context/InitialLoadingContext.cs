/*
 * Shows the loading screen through the shared menu setup and runs the initial loading component
 * inside it.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for loading
    /// </summary>    
    public class InitialLoadingContext : MenuContext
    {
        protected InitialLoadingComponent _initialLoadingComponent;

        public InitialLoadingContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _initialLoadingComponent = new InitialLoadingComponent();
            AddContextComponent(_initialLoadingComponent);

            // Enter links the loading component behind the menu component and leave links them the
            // other way round, the same pair the other single-screen menu contexts use.
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _initialLoadingComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _initialLoadingComponent, MenuComponent);
        }
    }
}
