/*
 * Wraps the first team selection screen in the shared menu setup, with the usual enter link and
 * reverse leave link to the menu component.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for team selection menu (first part)
    /// </summary>    
    public class MobileTeamSelectPart1Context : MenuContext
    {
        protected MobileTeamSelectPart1Component _teamSelectComponent;

        /// <summary>
        /// prevContext is forwarded to the component, and the context itself keeps no copy.
        /// </summary>
        public MobileTeamSelectPart1Context(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _teamSelectComponent = new MobileTeamSelectPart1Component(prevContext);
            AddContextComponent(_teamSelectComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _teamSelectComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _teamSelectComponent, MenuComponent);
        }
    }
}
