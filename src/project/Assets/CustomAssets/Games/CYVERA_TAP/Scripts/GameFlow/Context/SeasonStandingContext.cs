/*
 * Wraps the season standing screen in the shared menu setup, linking its component after the menu
 * component on enter and pairing them in reverse on leave.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for SeasonStanding Screen
    /// </summary>    
    public class SeasonStandingContext : MenuContext
    {
        protected SeasonStandingComponent _seasonStandingComponent;

        public SeasonStandingContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _seasonStandingComponent = new SeasonStandingComponent();
            AddContextComponent(_seasonStandingComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _seasonStandingComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _seasonStandingComponent, MenuComponent);
        }
    }
}
