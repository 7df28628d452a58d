/*
 * Builds the in-game screen on top of the shared menu setup, adding a HUD component, a pause
 * component and the in-game component to the context.
 */
using GameFramework;
using static GameFramework.Device;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Context for the in-game screen
    /// </summary>    
    public class InGameContext : MenuContext
    {
        public InGameContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            HUDComponent = new HUDComponent();
            AddContextComponent(HUDComponent);
            // The HUD's enter is linked behind the menu component and its leave mirrors that pair,
            // while the pause and in-game components get no links.
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, HUDComponent);
            AddContextComponentDependency(GFContextAction.eLeave, HUDComponent, MenuComponent);
            PauseComponent = new PauseComponent();
            AddContextComponent(PauseComponent);
            AddContextComponent(new InGameComponent());
        }

        protected HUDComponent HUDComponent { get; set; }
        protected PauseComponent PauseComponent { get; set; }
    }
}
