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
            new ActionTaskCount(aLoadingTasks: 0, aEnteringTasks: 0, aFocusingTasks: 1, aDiscardingTasks: 1))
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
