/*
 * Wraps the main menu in the shared menu setup, linking the main menu component after the menu
 * component on enter and pairing them in reverse on leave.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for main menu
    /// </summary>    
    public class MainMenuContext : MenuContext
    {
        protected MainMenuComponent _mainMenuComponent;

        public MainMenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _mainMenuComponent = new MainMenuComponent();
            AddContextComponent(_mainMenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _mainMenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _mainMenuComponent, MenuComponent);
        }
    }
}
