/*
 * Wraps the options menu in the shared menu setup, with the usual enter link and reverse leave
 * link between the options component and the menu component.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for options menu
    /// </summary>    
    public class OptionsContext : MenuContext
    {
        protected OptionsComponent mOptionsComponent;

        /// <summary>
        /// optionsType defaults to MainMenuOptions and is passed to the component.
        /// </summary>
        public OptionsContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, OptionsType optionsType = OptionsType.MainMenuOptions)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            mOptionsComponent = new OptionsComponent(optionsType);
            AddContextComponent(mOptionsComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, mOptionsComponent);
            AddContextComponentDependency(GFContextAction.eLeave, mOptionsComponent, MenuComponent);
        }
    }
}
