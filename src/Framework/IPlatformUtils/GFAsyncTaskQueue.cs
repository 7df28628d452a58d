/*
 * Runs queued asynchronous task requests one at a time, in the order they were pushed.
 * PushTaskRequest queues an executor together with a client task that goes back to the caller at
 * once. Update starts the next executor only when nothing is running and the pause counter is
 * zero. When the running task reports a status change through the private handler, its client task
 * is terminated and the next request is started. Pausing nests through a counter, which is also
 * passed to the executor that is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GFAsyncLib
{
    public class GFAsyncTaskQueue
    {
        private sealed class EventHandler : GFAsyncTask.IEventHandler
        {
            private GFAsyncTaskQueue mOwner;

            public EventHandler(GFAsyncTaskQueue aOwner)
            {
                mOwner = aOwner;
            }

            public void OnTaskStatusChanged(GFAsyncTask aTask)
            {
                mOwner.OnTaskStatusChanged(aTask);
            }
        }

        /// <summary>
        /// Pairs a queued executor with the client task already handed to the caller, so that task
        /// can be terminated once the executor's own task reports back.
        /// </summary>
        private sealed class TaskInfo
        {
            public GFAsyncTaskExecutor mTaskExecutor;
            public GFMasterAsyncTask mClientTask;

            public TaskInfo(GFAsyncTaskExecutor aTaskExecutor, GFMasterAsyncTask aClientTask)
            {
                mTaskExecutor = aTaskExecutor;
                mClientTask = aClientTask;
            }
        }

        private Queue<TaskInfo> mQueue = new Queue<TaskInfo>();
        private GFMasterAsyncTask mClientTask;
        private GFAsyncTaskExecutor mCurrentTaskExecutor;
        private uint mPauseCounter;
        private GFAsyncTaskMgr mAsyncTaskMgr;
        private EventHandler mEventHandler;

        public GFAsyncTaskQueue(GFAsyncTaskMgr aAsyncTaskMgr)
        {
            mAsyncTaskMgr = aAsyncTaskMgr;
            mEventHandler = new EventHandler(this);
        }

        public GFAsyncTask PushTaskRequest(GFAsyncTaskExecutor aTaskExecutor)
        {
            if (aTaskExecutor == null)
            {
                throw new ArgumentNullException("aTaskExecutor");
            }

            // The caller gets this task before its executor runs; Update starts it right away only
            // if the queue is idle and not paused.
            GFMasterAsyncTask clientTask = new GFMasterAsyncTask(AsyncTaskMgr);

            mQueue.Enqueue(new TaskInfo(aTaskExecutor, clientTask));
            Update();
            return clientTask;
        }

        public void IncrementPauseCounter()
        {
            ++mPauseCounter;

            if (mCurrentTaskExecutor != null)
            {
                mCurrentTaskExecutor.IncrementPauseCounter();
            }
        }

        public void DecrementPauseCounter()
        {
            // Checking for zero first keeps the unsigned counter from wrapping around to its
            // maximum value.
            if (mPauseCounter == 0)
            {
                throw new InvalidOperationException("'mPauseCounter' is already zero.");
            }

            --mPauseCounter;

            if (mCurrentTaskExecutor != null)
            {
                mCurrentTaskExecutor.DecrementPauseCounter();
            }

            Update();
        }

        public bool AreTasksPending()
        {
            return mClientTask != null || mQueue.Count > 0;
        }

        public void FlushPendingTaskRequests()
        {
            // Only requests that have not started are terminated here, with false; a task that is
            // already running goes on.
            foreach (TaskInfo taskInfo in mQueue)
            {
                taskInfo.mClientTask.TerminateTask(false);
            }

            mQueue.Clear();
        }

        public GFAsyncTaskMgr AsyncTaskMgr
        {
            get { return mAsyncTaskMgr; }
        }

        private void Update()
        {
            // IsExecutionInProgress is false when no client task is set or the current one is
            // already done.
            if (!IsExecutionInProgress() && mPauseCounter == 0 && mQueue.Count > 0)
            {
                TaskInfo taskInfo = mQueue.Dequeue();

                mClientTask = taskInfo.mClientTask;
                mCurrentTaskExecutor = taskInfo.mTaskExecutor;

                GFAsyncTask asyncTask = mCurrentTaskExecutor.ExecuteTask();

                if (asyncTask == null)
                {
                    throw new InvalidOperationException("ExecuteTask() method returned a null reference.");
                }

                asyncTask.AddEventHandler(mEventHandler);
            }
        }

        private bool IsExecutionInProgress()
        {
            return mClientTask != null && mClientTask.IsDone == false;
        }

        /// <summary>
        /// Any status-change notification ends the current request. The client task is terminated
        /// with aTask.IsDone, then both fields are cleared so Update can dequeue the next request.
        /// </summary>
        private void OnTaskStatusChanged(GFAsyncTask aTask)
        {
            mClientTask.TerminateTask(aTask.IsDone);
            mClientTask = null;
            mCurrentTaskExecutor = null;

            Update();
        }
    }
}
