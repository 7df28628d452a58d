/*
 * Runs a fixed set of executors as one async task, starting each as soon as the executors it
 * depends on are done, so independent ones run side by side. Executors and dependency edges can
 * only be added between runs. Execute creates the client task and makes a first start pass. Each
 * completion event adds to a counter and triggers another pass until every node has started. The
 * run succeeds when all nodes are done and fails on the first status change that isn't done.
 * Either way the nodes are reset for the next run.
 */
using System;
using System.Collections.Generic;

namespace GFAsyncLib
{
    public class GFAsyncTaskScheduler : GFAsyncTaskExecutor
    {
        /// Inner classes /////////////////////////////////////////////////////

        private sealed class EventHandler : GFAsyncTask.IEventHandler
        {
            private GFAsyncTaskScheduler mOwner;

            public EventHandler(GFAsyncTaskScheduler aOwner)
            {
                mOwner = aOwner;
            }

            public void OnTaskStatusChanged(GFAsyncTask aTask)
            {
                mOwner.OnTaskStatusChanged(aTask);
            }
        }

        /// <summary>
        /// One node in the dependency graph. It holds the task from the current run, which is null
        /// until started, and the nodes that must be done before it may start.
        /// </summary>
        private sealed class TaskInfo
        {
            private GFAsyncTaskExecutor mTaskExecutor;
            private List<TaskInfo> mDependencies = new List<TaskInfo>();
            private GFAsyncTask mTask;

            public TaskInfo(GFAsyncTaskExecutor aTaskExecutor)
            {
                mTaskExecutor = aTaskExecutor;
            }

            /// <summary>
            /// Called when a run ends, so IsTaskStarted is false again and the next Execute starts
            /// this node afresh. IsCurrentTask then also ignores late events from the old task.
            /// </summary>
            public void ResetTask()
            {
                mTask = null;
            }

            public bool IsTaskStarted()
            {
                return mTask != null;
            }

            /// <summary>
            /// Every dependency must have a started task that reports IsDone. An unstarted
            /// dependency counts as unsatisfied, an empty list is satisfied, and the loop stops at
            /// the first unsatisfied entry.
            /// </summary>
            public bool AreDependenciesSatisfied()
            {
                bool satisfied = true;

                for (int i = 0; i < mDependencies.Count && satisfied; ++i)
                {
                    GFAsyncTask task = mDependencies[i].GetTask();
                    satisfied = task != null && task.IsDone;
                }

                return satisfied;
            }

            /// <summary>
            /// Storing the task makes IsTaskStarted true until ResetTask.
            /// </summary>
            public GFAsyncTask StartTask()
            {
                mTask = mTaskExecutor.ExecuteTask();

                return mTask;
            }

            /// <summary>
            /// Edges already reachable through existing chains are skipped, so nothing is stored
            /// twice. Cycle example: B depends on A, and A.AddDependency(B) finds B unreachable
            /// from A. B.HasDependency(A) is then true, so it throws.
            /// </summary>
            public void AddDependency(TaskInfo aDependency)
            {
                if (ReferenceEquals(this, aDependency))
                {
                    throw new ArgumentException("Cannot add a dependency to ourselves.");
                }

                if (!HasDependency(aDependency))
                {
                    if (aDependency.HasDependency(this))
                    {
                        throw new ArgumentException("Cannot add dependency, this would introduce a cycle in the dependency graph.", "aDependency");
                    }

                    mDependencies.Add(aDependency);
                }
            }

            /// <summary>
            /// Depth-first search that is true when aDependency is this node or reachable through
            /// any dependency chain. AddDependency is the only place edges are added, and it
            /// rejects cycles, so the recursion ends.
            /// </summary>
            private bool HasDependency(TaskInfo aDependency)
            {
                bool result = ReferenceEquals(this, aDependency);

                if (!result)
                {
                    for (int i = 0; i < mDependencies.Count && !result; ++i)
                    {
                        result = mDependencies[i].HasDependency(aDependency);
                    }
                }

                return result;
            }

            public GFAsyncTaskExecutor GetTaskExecutor()
            {
                return mTaskExecutor;
            }

            public GFAsyncTask GetTask()
            {
                return mTask;
            }
        }

        /// Fields ////////////////////////////////////////////////////////////

        private List<TaskInfo> mTaskInfoList = new List<TaskInfo>();
        /// <summary>
        /// Master task of the current run. It is non-null and not done while a run is in progress,
        /// and is cleared when the run ends.
        /// </summary>
        private GFMasterAsyncTask mClientTask;
        /// <summary>
        /// Per-run counters, reset by Execute and compared with the node count to detect when every
        /// node has started or finished.
        /// </summary>
        private uint mStartedTaskCount;
        private uint mCompletedTaskCount;
        private EventHandler mEventHandler;

        /// Public methods ////////////////////////////////////////////////////

        public GFAsyncTaskScheduler(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            mStartedTaskCount = 0;
            mCompletedTaskCount = 0;
            mEventHandler = new EventHandler(this);
        }

        /// <summary>
        /// Executors are matched by reference, so the same instance cannot be added twice.
        /// </summary>
        public void AddTaskExecutor(GFAsyncTaskExecutor aTaskExecutor)
        {
            if (IsExecutionInProgress())
            {
                throw new InvalidOperationException("Cannot add a task while tasks are being executed.");
            }

            TaskInfo taskInfo = GetTaskInfoFromTaskExecutor(aTaskExecutor);

            if (taskInfo != null)
            {
                throw new ArgumentException("Task executor was already added.", "aTaskExecutor");
            }

            mTaskInfoList.Add(new TaskInfo(aTaskExecutor));
        }

        /// <summary>
        /// aSecond waits for aFirst: after AddDependency(A, B), B starts only once A's task is
        /// done. It throws when either executor was not added or the edge would form a cycle.
        /// </summary>
        public void AddDependency(GFAsyncTaskExecutor aFirst, GFAsyncTaskExecutor aSecond)
        {
            if (IsExecutionInProgress())
            {
                throw new InvalidOperationException("Cannot add a dependency while tasks are being executed.");
            }

            TaskInfo firstInfo = GetTaskInfoFromTaskExecutor(aFirst);
            TaskInfo secondInfo = GetTaskInfoFromTaskExecutor(aSecond);
            bool taskInfosExist = firstInfo != null && secondInfo != null;

            if (!taskInfosExist)
            {
                throw new InvalidOperationException("One or both task executors were not added to this manager.");
            }

            secondInfo.AddDependency(firstInfo);
        }

        /// Protected methods /////////////////////////////////////////////////

        protected override GFAsyncTask Execute()
        {
            if (IsExecutionInProgress())
            {
                throw new InvalidOperationException("Tasks are already being executed.");
            }

            mClientTask = new GFMasterAsyncTask(AsyncTaskMgr);

            // With no executors the run is empty, so the client task is terminated as successful
            // before the caller receives it.
            if (mTaskInfoList.Count == 0)
            {
                mClientTask.TerminateTask();
            }
            else
            {
                // Nodes from an earlier run were reset when it ended, so StartTasks sees every
                // node as unstarted.
                mStartedTaskCount = 0;
                mCompletedTaskCount = 0;
                StartTasks();
            }

            return mClientTask;
        }

        /// <summary>
        /// Applied to every executor, whether or not its node has started. Resume releases the same
        /// set.
        /// </summary>
        protected override void Pause()
        {
            foreach (TaskInfo taskInfo in mTaskInfoList)
            {
                taskInfo.GetTaskExecutor().IncrementPauseCounter();
            }
        }

        /// <summary>
        /// After releasing every executor, starts any waiting nodes whose dependencies are now
        /// done.
        /// </summary>
        protected override void Resume()
        {
            foreach (TaskInfo taskInfo in mTaskInfoList)
            {
                taskInfo.GetTaskExecutor().DecrementPauseCounter();
            }

            if (!AreAllTasksStarted())
            {
                StartTasks();
            }
        }

        /// Private methods ///////////////////////////////////////////////////

        private TaskInfo GetTaskInfoFromTaskExecutor(GFAsyncTaskExecutor aTaskExecutor)
        {
            TaskInfo result = null;

            for (int i = 0; i < mTaskInfoList.Count && result == null; ++i)
            {
                if (ReferenceEquals(mTaskInfoList[i].GetTaskExecutor(), aTaskExecutor))
                {
                    result = mTaskInfoList[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Single pass in insertion order that starts each unstarted node whose dependencies are
        /// done and subscribes to its task. A node unblocked later is picked up by the pass that a
        /// completion event triggers. Throws outside a run.
        /// </summary>
        private void StartTasks()
        {
            if (!IsExecutionInProgress())
            {
                throw new InvalidOperationException("Should not be called when no execution task is pending (bug in GFAsyncTaskScheduler.).");
            }

            foreach (TaskInfo taskInfo in mTaskInfoList)
            {
                if (!taskInfo.IsTaskStarted() && taskInfo.AreDependenciesSatisfied())
                {
                    GFAsyncTask startedTask = taskInfo.StartTask();

                    ++mStartedTaskCount;
                    startedTask.AddEventHandler(mEventHandler);
                }
            }
        }

        private bool IsExecutionInProgress()
        {
            return mClientTask != null && !mClientTask.IsDone;
        }

        /// <summary>
        /// This and AreAllTasksDone return false when no run is in progress.
        /// </summary>
        private bool AreAllTasksStarted()
        {
            return IsExecutionInProgress() && (mStartedTaskCount == mTaskInfoList.Count);
        }

        private bool AreAllTasksDone()
        {
            return IsExecutionInProgress() && (mCompletedTaskCount == mTaskInfoList.Count);
        }

        /// <summary>
        /// Matches by reference against tasks of the current run, so events from tasks left over
        /// after a reset are ignored.
        /// </summary>
        private bool IsCurrentTask(GFAsyncTask aTask)
        {
            foreach (TaskInfo taskInfo in mTaskInfoList)
            {
                if (ReferenceEquals(taskInfo.GetTask(), aTask))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Trace with B depending on A: Execute starts A (started 1). A done gives completed 1; not
        /// all nodes have started, so a pass starts B (started 2). B done gives completed 2, and
        /// the run ends in success with all nodes reset.
        /// </summary>
        private void OnTaskStatusChanged(GFAsyncTask aTask)
        {
            if (!IsExecutionInProgress() || !IsCurrentTask(aTask))
            {
                return;
            }

            if (aTask.IsDone)
            {
                ++mCompletedTaskCount;

                // A completion can unblock dependants, so passes continue until every node has
                // started. Only after that can every node be done.
                if (!AreAllTasksStarted())
                {
                    StartTasks();
                }
                else if (AreAllTasksDone())
                {
                    mClientTask.TerminateTask();
                    mClientTask = null;

                    foreach (TaskInfo taskInfo in mTaskInfoList)
                    {
                        taskInfo.ResetTask();
                    }
                }
            }
            else
            {
                // Any status change where the task isn't done counts as failure. The whole run
                // fails and all nodes reset, so later events from tasks still running are dropped
                // by the guard above.
                mClientTask.TerminateTask(false);
                mClientTask = null;

                foreach (TaskInfo taskInfo in mTaskInfoList)
                {
                    taskInfo.ResetTask();
                }
            }
        }
    }
}
