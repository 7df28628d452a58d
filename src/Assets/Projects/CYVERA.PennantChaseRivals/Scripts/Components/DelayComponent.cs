using GFContextLib;
using GFAsyncLib;

namespace Game
{
    /// <summary>
    /// Holds its context for a short delay when it enters and when it leaves, so the screen shown by the context
    /// has time to come up before the work that follows it, and stays up a moment after.
    /// </summary>
    public class DelayComponent : GFContextComponent
    {
        private const float TIME_TO_WAIT = 0.5f;

        public DelayComponent()
            : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), 0 )
        {
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            return new AsyncDelayedTask( TIME_TO_WAIT, AsyncTaskMgr );
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            return new AsyncDelayedTask( TIME_TO_WAIT, AsyncTaskMgr );
        }
    }
}
