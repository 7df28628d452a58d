/*
 * Wraps the pause menu in the shared menu setup. The pause menu component is linked after the menu
 * component on enter, and the leave link pairs them in reverse.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for pause menu
    /// </summary>    
    public class PauseMenuContext : MenuContext
    {
        protected PauseMenuComponent _pauseMenuComponent;

        public PauseMenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _pauseMenuComponent = new PauseMenuComponent();
            AddContextComponent(_pauseMenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _pauseMenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _pauseMenuComponent, MenuComponent);
        }
    }
}
