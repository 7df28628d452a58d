/*
 * Wraps the controls details screen in the shared menu setup, with the same enter link and reverse
 * leave link to the menu component.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for controls details menu
    /// </summary>    
    public class MobileControlsDetailsContext : MenuContext
    {
        protected MobileControlsDetailsComponent _controlsComponent;

        /// <summary>
        /// Both flags are passed unchanged to the details component, and the context keeps neither
        /// of them.
        /// </summary>
        public MobileControlsDetailsContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, bool detailAboutClassicInput, bool isIngameTutorial)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _controlsComponent = new MobileControlsDetailsComponent(detailAboutClassicInput, isIngameTutorial);
            AddContextComponent(_controlsComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _controlsComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _controlsComponent, MenuComponent);
        }
    }
}
