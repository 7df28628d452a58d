/*
 * Wraps the legal screen in the shared menu setup. The legal screen component is linked after the
 * menu component on enter, and the leave link runs in the reverse direction.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for legal menu
    /// </summary>    
    public class LegalScreenContext : MenuContext
    {
        protected LegalScreenComponent _legalScreenComponent;

        public LegalScreenContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _legalScreenComponent = new LegalScreenComponent();
            AddContextComponent(_legalScreenComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _legalScreenComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _legalScreenComponent, MenuComponent);
        }
    }
}
