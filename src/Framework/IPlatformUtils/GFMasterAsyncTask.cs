/*
 * An active task that its owner ends explicitly: TerminateTask marks it done by default, or failed
 * when passed false.
 */
namespace GFAsyncLib
{
    public class GFMasterAsyncTask : GFAsyncTask
    {
        public GFMasterAsyncTask(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr, Status.eActive)
        {
        }

        public void TerminateTask(bool aSuccess = true)
        {
            if (aSuccess)
            {
                SetDone();
            }
            else
            {
                SetFailed();
            }
        }
    }
}
