/*
 * A context component whose Enter and Leave finish at once by returning the already-completed
 * task, so entering or leaving its context never waits on it.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Base game mode handler
    /// </summary>
    public class GameModeComponent : GFContextComponent
    {
        public GameModeComponent() : base(
            new ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            return AsyncTaskMgr.DoneInstance;
        }
    }
}
