/*
 * Wraps the leaderboard screen in the shared menu setup, with the leaderboard component linked
 * after the menu component on enter and before it on leave.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for leaderboard
    /// </summary>    
    public class LeaderboardContext : MenuContext
    {
        /// <summary>
        /// Session takes the numeric uid of eMainMenuContext, so casting it to uint yields that
        /// context's uid.
        /// </summary>
        public enum eType : uint
        {
            Session = (uint)GameFlowContextMgr.ContextUid.eMainMenuContext,
        }

        protected LeaderboardComponent _leaderboardComponent;

        public LeaderboardContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _leaderboardComponent = new LeaderboardComponent();
            AddContextComponent(_leaderboardComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _leaderboardComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _leaderboardComponent, MenuComponent);
        }
    }
}
