/*
 * Wraps the control choice screen in the shared menu setup, linking its component after the menu
 * component on enter and in reverse on leave.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for control choice menu
    /// </summary>    
    public class MobileControlChoiceContext : MenuContext
    {
        protected MobileControlChoiceComponent _controlsComponent;

        /// <summary>
        /// optionType defaults to MainMenuOptions and is handed straight to the component.
        /// </summary>
        public MobileControlChoiceContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, OptionsType optionType = OptionsType.MainMenuOptions)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _controlsComponent = new MobileControlChoiceComponent(optionType);
            AddContextComponent(_controlsComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _controlsComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _controlsComponent, MenuComponent);
        }
    }
}
