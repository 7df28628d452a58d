/*
 * Completes an async task once a given time has passed, by checking Unity's game time each time
 * its runnable is run.
 */
using System;
using GFAsyncLib;

namespace Game
{
    public class AsyncDelayedTask : GFAsyncTask
    {
        // Sub class
        protected class RunningTask : GFRunnable
        {
            protected Action _runCallback;

            public RunningTask(Action runCallback)
            {
                _runCallback = runCallback;
            }

            public override void Run()
            {
                _runCallback();
            }
        }

        // Attributes
        private float _startTime;
        private float _timeToWait;
        private RunningTask _task;

        public AsyncDelayedTask(float timeToWait, GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr, GFAsyncTask.Status.eActive)
        {
            _startTime = UnityEngine.Time.time;
            _timeToWait = timeToWait;

            _task = new RunningTask(Execute);
            _task.RunnableMgr = aAsyncTaskMgr.RunnableMgr;
            _task.StartRunning();
        }

        public void Execute()
        {
            // Completion needs strictly more than the wait. For example, with a start of 10.0 and
            // a wait of 2, the task finishes on the first run after Time.time passes 12.0.
            if (UnityEngine.Time.time - _startTime > _timeToWait)
            {
                // The runnable is stopped before SetDone, so Execute is not scheduled again for a
                // finished task.
                _task.StopRunning();
                SetDone();
            }
        }
    }
}
