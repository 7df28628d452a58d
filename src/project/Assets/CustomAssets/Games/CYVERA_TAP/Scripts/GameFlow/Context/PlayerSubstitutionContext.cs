/*
 * Shows a player substitution screen of the requested type and then hands off to a pop-context
 * component. On enter, the menu component, the substitution component and the pop component form
 * one chain. On leave, only the substitution component is paired back with the menu component.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for player substitution menu
    /// </summary>    
    public class PlayerSubstitutionContext : MenuContext
    {
        private PlayerSubstitutionComponent _playerSubstitutionComponent;
        private PopContextComponent         _popContextComponent;

        public PlayerSubstitutionContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, PlayerSubtitutionType substitutionType)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _playerSubstitutionComponent = new PlayerSubstitutionComponent(substitutionType);
            AddContextComponent(_playerSubstitutionComponent);

            _popContextComponent = new PopContextComponent();
            AddContextComponent(_popContextComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _playerSubstitutionComponent);
            // The pop component is the last enter link, placed after the substitution.
            AddContextComponentDependency(GFContextAction.eEnter, _playerSubstitutionComponent, _popContextComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _playerSubstitutionComponent, MenuComponent);
        }
    }
}
