/*
 * Runs the player data component as a plain context, with no menu component, popup feedback or
 * links around it.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for player data
    /// </summary>    
    public class PlayerDataContext : GFContext
    {
        protected PlayerDataComponent mPlayerDataComponent;

        public PlayerDataContext(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            mPlayerDataComponent = new PlayerDataComponent();
            AddContextComponent(mPlayerDataComponent);
        }
    }
}
