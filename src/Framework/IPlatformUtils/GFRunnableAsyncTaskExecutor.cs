/*
 * Turns per-frame work into an async task. Execute registers a runnable with the task manager's
 * runnable manager, creates the returned master task and calls StartTask. From then on the derived
 * Run is called each frame until the derived class calls TerminateTask, which stops the runnable
 * and ends the task as successful.
 */
namespace GFAsyncLib
{
    public abstract class GFRunnableAsyncTaskExecutor : GFAsyncTaskExecutor
    {
        private sealed class Runnable : GFRunnable
        {
            private GFRunnableAsyncTaskExecutor mOwner;

            public Runnable(GFRunnableAsyncTaskExecutor aOwner)
            {
                mOwner = aOwner;
            }

            public override void Run()
            {
                mOwner.Run();
            }
        }

        private Runnable mRunnable;
        private GFMasterAsyncTask mTask;

        public GFRunnableAsyncTaskExecutor(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            mRunnable = new Runnable(this);
            mRunnable.RunnableMgr = AsyncTaskMgr.RunnableMgr;
        }

        protected abstract void StartTask();

        protected abstract void Run();

        protected sealed override GFAsyncTask Execute()
        {
            // StartRunning throws while still running, so Execute cannot start again before
            // TerminateTask.
            mRunnable.StartRunning();
            mTask = new GFMasterAsyncTask(AsyncTaskMgr);

            StartTask();

            return mTask;
        }

        protected void TerminateTask()
        {
            mRunnable.StopRunning();
            mTask.TerminateTask();
            mTask = null;
        }
    }
}
