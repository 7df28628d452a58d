/*
 * Builds the season calendar's context by adding a CalendarComponent to the base MenuContext and
 * ordering it against the menu's own component for entering and leaving.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for season calendar screen
    /// </summary>    
    public class CalendarContext : MenuContext
    {
        protected CalendarComponent _calendarComponent;

        public CalendarContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _calendarComponent = new CalendarComponent();
            AddContextComponent(_calendarComponent);

            // The two pairs are given in opposite order, so leaving reverses the order set for
            // entering.
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _calendarComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _calendarComponent, MenuComponent);
        }
    }
}
