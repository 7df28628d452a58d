/*
 * Wraps the mobile controls choice screen in the shared menu setup. Its component is linked after
 * the menu component on enter and paired with it in reverse on leave.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for controls menu
    /// </summary>    
    public class MobileChooseControlsContext : MenuContext
    {
        private MobileChooseControlsComponent mMobileChooseControls;

        public MobileChooseControlsContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            mMobileChooseControls = new MobileChooseControlsComponent();
            AddContextComponent(mMobileChooseControls);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, mMobileChooseControls);
            AddContextComponentDependency(GFContextAction.eLeave, mMobileChooseControls, MenuComponent);
        }
    }
}
