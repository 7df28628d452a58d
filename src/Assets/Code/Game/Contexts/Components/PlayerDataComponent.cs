/*
 * Enter and Leave do nothing and complete at once through the done task instance, so this
 * component only contributes its action task counts to its context.
 */
using GFAsyncLib;
using GFContextLib;
using Game;

namespace Game
{
    public class PlayerDataComponent : GFContextComponent
    {
        public PlayerDataComponent()
            :base( new ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
        }

        protected override GFAsyncTask Enter (uint aActionTask)
        {
            return AsyncTaskMgr.DoneInstance;
        }     

        protected override GFAsyncTask Leave (uint aActionTask)
        {
            return AsyncTaskMgr.DoneInstance;
        }
    }
}
