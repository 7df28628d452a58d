/*
 * Base for the menu screens. It creates the menu component for the given UI layer and screen plus
 * a popup feedback component, and exposes both so subclasses can link their own components to the
 * menu component.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for menu
    /// </summary>    
    public class MenuContext : GFContext
    {
        public MenuComponent MenuComponent { get; protected set; }
        public PopupFeedbackComponent PopupUserFeedbackComponent { get; protected set; }

        public MenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr)
        {
            MenuComponent = new MenuComponent(uiLayerName, uiScreenId);
            AddContextComponent(MenuComponent);

            PopupUserFeedbackComponent = new PopupFeedbackComponent();
            AddContextComponent(PopupUserFeedbackComponent);

            // Enter links the menu component behind the popup feedback component, and the leave
            // link reverses the pair.
            AddContextComponentDependency(GFContextAction.eEnter, PopupUserFeedbackComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, PopupUserFeedbackComponent);
        }
    }
}
