/*
 * Prepares a match before play: a double-pitcher player substitution, then game initialization,
 * then a transition to the in-game context. The enter links chain these three components after the
 * menu component, and only the substitution's leave is tied back to the menu component.
 */
using GameFramework;
using static GameFramework.Device;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Context for setting up a game before it starts
    /// </summary>    
    public class InGameSetupContext : MenuContext
    {
        private PlayerSubstitutionComponent mInitialPlayerSelection;
        private GameInitializationComponent mGameInitializationComponent;
        private TransitToComponent mSwitchToNextContext;

        public InGameSetupContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            //
            // Player substitution
            //
            mInitialPlayerSelection = new PlayerSubstitutionComponent(PlayerSubtitutionType.DoublePitcher);
            AddContextComponent(mInitialPlayerSelection);

            //
            // Initialize the game
            //
            mGameInitializationComponent = new GameInitializationComponent();
            AddContextComponent(mGameInitializationComponent);

            //
            // Return to In Game context
            //
            mSwitchToNextContext = new TransitToComponent(GameFlowContextMgr.ContextUid.eInGameContext, false);
            AddContextComponent(mSwitchToNextContext);

            //
            // Set dependencies
            //
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, mInitialPlayerSelection);

            if (mGameInitializationComponent == null)
            {
                AddContextComponentDependency(GFContextAction.eEnter, mInitialPlayerSelection, mSwitchToNextContext);
            }
            else
            {
                // The enter chain runs from the menu component to the initial player selection,
                // then to game initialization, then to the switch to eInGameContext, so the
                // transition is the last link.
                AddContextComponentDependency(GFContextAction.eEnter, mInitialPlayerSelection, mGameInitializationComponent);
                AddContextComponentDependency(GFContextAction.eEnter, mGameInitializationComponent, mSwitchToNextContext);
            }

            // The leave link mirrors only the first enter link, pairing the substitution component
            // with the menu component.
            AddContextComponentDependency(GFContextAction.eLeave, mInitialPlayerSelection, MenuComponent);
        }
    }
}
