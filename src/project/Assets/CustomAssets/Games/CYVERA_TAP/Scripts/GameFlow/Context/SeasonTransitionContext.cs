/*
 * Returns from a match to the menus for the season flow, using the same steps as the main-menus
 * transition: unload the in-game content, load the main menus, then transit to the caller's
 * destination uid. These components are chained behind the menu component on enter, and only the
 * unload's leave is paired with the menu component.
 */
using GameFramework;
using static GameFramework.Device;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Context for ineffective frame used as a transition for a dummy one
    /// </summary>    
    public class SeasonTransitionContext : MenuContext
    {
        public SeasonTransitionContext(GFAsyncTaskMgr asyncTaskMgr, string layerName, UIScreenID screenId, GameFlowContextMgr.ContextUid destination) : base(asyncTaskMgr, layerName, screenId)
        {
            InGameUnloadComponent UnloadComp = new InGameUnloadComponent();
            AddContextComponent(UnloadComp);

            MainMenusLoadComponent LoadComp = new MainMenusLoadComponent();
            AddContextComponent(LoadComp);

            TransitToComponent Transition = new TransitToComponent(destination, false);
            AddContextComponent(Transition);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, UnloadComp);
            AddContextComponentDependency(GFContextAction.eEnter, UnloadComp, LoadComp);
            AddContextComponentDependency(GFContextAction.eEnter, LoadComp, Transition);

            AddContextComponentDependency(GFContextAction.eLeave, UnloadComp, MenuComponent);
        }
    }
}
