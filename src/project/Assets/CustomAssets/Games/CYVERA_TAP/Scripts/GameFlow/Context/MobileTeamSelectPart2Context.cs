/*
 * Wraps the second team selection screen in the shared menu setup. Unlike the first part it takes
 * no previous-context uid, and its component is linked after the menu component on enter and in
 * reverse on leave.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for team selection menu (second part)
    /// </summary>    
    public class MobileTeamSelectPart2Context : MenuContext
    {
        protected MobileTeamSelectPart2Component _teamSelectComponent;

        public MobileTeamSelectPart2Context(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _teamSelectComponent = new MobileTeamSelectPart2Component();
            AddContextComponent(_teamSelectComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _teamSelectComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _teamSelectComponent, MenuComponent);
        }
    }
}
