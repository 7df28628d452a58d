/*
 * Moves from the menus into a match. It registers a delay, a main-menu unload, an in-game load, a
 * camera initialization and a transition component. The enter links chain the delay, the unload
 * and the load after the menu component, so the transition to the in-game setup context is the
 * last link. Only the delay's leave is tied back to the menu component.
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
    public class InGameTransitionContext : MenuContext
    {
        private DelayComponent mDelayComponent;
        private MainMenusUnloadComponent mMainMenusUnloadComponent;
        private InGameLoadComponent mInGameLoadComponent;
        private CameraInitializationComponent mCameraInitializationComponent;
        private TransitToComponent mSwitchToNextContext;

        public InGameTransitionContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            //
            // Transition components
            //
            mDelayComponent = new DelayComponent();
            AddContextComponent(mDelayComponent);

            mMainMenusUnloadComponent = new MainMenusUnloadComponent();
            AddContextComponent(mMainMenusUnloadComponent);

            mInGameLoadComponent = new InGameLoadComponent();
            AddContextComponent(mInGameLoadComponent);

            mCameraInitializationComponent = new CameraInitializationComponent();
            AddContextComponent(mCameraInitializationComponent);

            //
            // Address the next context
            //
            mSwitchToNextContext = new TransitToComponent(GameFlowContextMgr.ContextUid.eInGameSetupContext, false);
            AddContextComponent(mSwitchToNextContext);

            //
            // Set dependencies
            //
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, mDelayComponent);
            // Each step is linked to the one before it: menu component, delay, unload of the main
            // menus, in-game load, then the switch to eInGameSetupContext.
            AddContextComponentDependency(GFContextAction.eEnter, mDelayComponent, mMainMenusUnloadComponent);
            AddContextComponentDependency(GFContextAction.eEnter, mMainMenusUnloadComponent, mInGameLoadComponent);
            AddContextComponentDependency(GFContextAction.eEnter, mInGameLoadComponent, mSwitchToNextContext);
            // The leave link mirrors only the first enter link.
            AddContextComponentDependency(GFContextAction.eLeave, mDelayComponent, MenuComponent);
        }
    }
}
