/*
 * Wraps the newspaper screen in the shared menu setup, linking the newspaper component after the
 * menu component on enter and pairing them in reverse order on leave.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for newspaper screen
    /// </summary>    
    public class NewsPaperContext : MenuContext
    {
        protected NewsPaperComponent _newsPaperComponent;

        public NewsPaperContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _newsPaperComponent = new NewsPaperComponent();
            AddContextComponent(_newsPaperComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _newsPaperComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _newsPaperComponent, MenuComponent);
        }
    }
}
