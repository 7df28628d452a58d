/*
 * Runs a component through three status categories (load, enter, focus) by registering async task
 * executors with the context it is attached to. Each action becomes a small task graph: a start
 * task that checks and advances the status, the component's own action tasks, and a done task that
 * checks and completes the status. When a category is not set up on the component, its status is
 * read from the context instead. A reference count driven by the run-scope flags decides when the
 * per-frame Runnable is started or stopped. A single static event handler, shared by every
 * component, observes actions and running changes.
 */
using System;
using System.Collections.Generic;
using GFAsyncLib;

namespace GFContextLib
{
    public class GFContextComponent
    {
        /// <summary>
        /// Callbacks for the one static handler. OnActionStart fires before the status changes,
        /// OnActionTask fires before the virtual action method runs, and OnActionDone fires after
        /// the status has advanced. OnStartRunning fires before the runnable starts, and
        /// OnStopRunning fires after it has stopped.
        /// </summary>
        public interface IClassEventHandler
        {
            void OnActionStart(GFContextComponent aContextComponent, GFContextAction aAction);
            void OnActionTask(GFContextComponent aContextComponent, GFContextAction aAction, UInt32 aActionTaskUid);
            void OnActionDone(GFContextComponent aContextComponent, GFContextAction aAction);

            void OnStartRunning(GFContextComponent aContextComponent);
            void OnStopRunning(GFContextComponent aContextComponent);
        }

        // Number of action tasks a component declares for each action.
        // An action with a count of zero still gets a start and a done task for sequencing.
        public class ActionTaskCount
        {
            /// <summary>
            /// Each count is stored at the action's numeric value. The tables below index by that
            /// value and list their rows in the order load, unload, enter, leave, unfocus, focus.
            /// </summary>
            public ActionTaskCount(UInt32 aLoad, UInt32 aUnload, UInt32 aEnter, UInt32 aLeave, UInt32 aUnfocus, UInt32 aFocus)
            {
                mActionCountArray[(UInt32)GFContextAction.eLoad] = aLoad;
                mActionCountArray[(UInt32)GFContextAction.eUnload] = aUnload;
                mActionCountArray[(UInt32)GFContextAction.eEnter] = aEnter;
                mActionCountArray[(UInt32)GFContextAction.eLeave] = aLeave;
                mActionCountArray[(UInt32)GFContextAction.eUnfocus] = aUnfocus;
                mActionCountArray[(UInt32)GFContextAction.eFocus] = aFocus;
            }

            public UInt32 GetActionTaskCount(GFContextAction aAction)
            {
                return mActionCountArray[(UInt32)aAction];
            }

            /// <summary>
            /// One slot per GFContextAction value, so every action has a count even if it is never
            /// set.
            /// </summary>
            private UInt32[] mActionCountArray = new UInt32[Enum.GetValues(typeof(GFContextAction)).Length];
        }

        /// <summary>
        /// Row layout for msStatusCategoryActionPairArray, which is indexed by status category.
        /// </summary>
        private struct StatusCategoryActionPair
        {
            public GFContextAction firstAction;
            public GFContextAction secondAction;
        }

        // Each status category is associated with two actions. In the case of LOAD|UNLOAD, LOAD is in the
        // LOAD_STATUS category which has a "downstream" value (pre-state) and an "upstream" value (post-state).
        // UNLOAD will have the same association to its LOAD_STATUS category but the downstream and upstream values
        // have inverse meaning.
        private static readonly StatusCategoryActionPair[] msStatusCategoryActionPairArray =
        {
            new StatusCategoryActionPair { firstAction = GFContextAction.eLoad, secondAction = GFContextAction.eUnload },
            new StatusCategoryActionPair { firstAction = GFContextAction.eEnter, secondAction = GFContextAction.eLeave },
            new StatusCategoryActionPair { firstAction = GFContextAction.eUnfocus, secondAction = GFContextAction.eFocus }
        };

        // Each status category is associated with a run scope.
        private static readonly GFContextRunScope[] msStatusCategoryRunScopeArray =
        {
            GFContextRunScope.eRunWhenLoaded,
            GFContextRunScope.eRunWhenEntered,
            GFContextRunScope.eRunWhenFocused
        };

        /// <summary>
        /// One transition for a status category: the value the category must hold before the step,
        /// and the value it holds after it.
        /// </summary>
        private struct ActionParams
        {
            public ActionParams(GFContextStatusCategory aStatusCategory, UInt32 aExpectedStatusValue, UInt32 aNewStatusValue)
            {
                statusCategory = aStatusCategory;
                expectedStatusValue = aExpectedStatusValue;
                newStatusValue = aNewStatusValue;
            }

            public GFContextStatusCategory statusCategory;
            public UInt32 expectedStatusValue;    // For verification
            public UInt32 newStatusValue;
        }

        /// <summary>
        /// Indexed by action. For example, Unload requires eLoaded and sets eUnloading. Unfocus
        /// requires eFocused, which is the value a new component starts with.
        /// </summary>
        private static readonly ActionParams[] msStartActionParams =
        {
            new ActionParams(GFContextStatusCategory.eLoadStatus, (UInt32)GFContextLoadStatus.eNotLoaded, (UInt32)GFContextLoadStatus.eLoading),
            new ActionParams(GFContextStatusCategory.eLoadStatus, (UInt32)GFContextLoadStatus.eLoaded, (UInt32)GFContextLoadStatus.eUnloading),
            new ActionParams(GFContextStatusCategory.eEnterStatus, (UInt32)GFContextEnterStatus.eNotEntered, (UInt32)GFContextEnterStatus.eEntering),
            new ActionParams(GFContextStatusCategory.eEnterStatus, (UInt32)GFContextEnterStatus.eEntered, (UInt32)GFContextEnterStatus.eLeaving),
            new ActionParams(GFContextStatusCategory.eFocusStatus, (UInt32)GFContextFocusStatus.eFocused, (UInt32)GFContextFocusStatus.eUnfocusing),
            new ActionParams(GFContextStatusCategory.eFocusStatus, (UInt32)GFContextFocusStatus.eUnfocused, (UInt32)GFContextFocusStatus.eFocusing)
        };

        /// <summary>
        /// Completes each start transition. Load's done step requires eLoading and sets eLoaded, so
        /// an action done step fails unless its own start step ran first.
        /// </summary>
        private static readonly ActionParams[] msTerminateActionParams =
        {
            new ActionParams(GFContextStatusCategory.eLoadStatus, (UInt32)GFContextLoadStatus.eLoading, (UInt32)GFContextLoadStatus.eLoaded),
            new ActionParams(GFContextStatusCategory.eLoadStatus, (UInt32)GFContextLoadStatus.eUnloading, (UInt32)GFContextLoadStatus.eNotLoaded),
            new ActionParams(GFContextStatusCategory.eEnterStatus, (UInt32)GFContextEnterStatus.eEntering, (UInt32)GFContextEnterStatus.eEntered),
            new ActionParams(GFContextStatusCategory.eEnterStatus, (UInt32)GFContextEnterStatus.eLeaving, (UInt32)GFContextEnterStatus.eNotEntered),
            new ActionParams(GFContextStatusCategory.eFocusStatus, (UInt32)GFContextFocusStatus.eUnfocusing, (UInt32)GFContextFocusStatus.eUnfocused),
            new ActionParams(GFContextStatusCategory.eFocusStatus, (UInt32)GFContextFocusStatus.eFocusing, (UInt32)GFContextFocusStatus.eFocused)
        };

        /// <summary>
        /// Both conditions are run-scope flags tested against the component's mRunScope with a
        /// bitwise AND. A match adjusts mRunnableRefCount by one.
        /// </summary>
        private struct ActionRunScopeParams
        {
            public ActionRunScopeParams(GFContextRunScope aIncrementCondition, GFContextRunScope aDecrementCondition)
            {
                incrementCondition = aIncrementCondition;
                decrementCondition = aDecrementCondition;
            }

            public GFContextRunScope incrementCondition;
            public GFContextRunScope decrementCondition;
        }

        // A run scope of 0 means no run scope is affected.
        private static readonly ActionRunScopeParams[] msStartActionRunScopeParams =
        {
            new ActionRunScopeParams(GFContextRunScope.eRunWhenLoading, 0),
            new ActionRunScopeParams(GFContextRunScope.eRunWhenUnloading, GFContextRunScope.eRunWhenLoaded),
            new ActionRunScopeParams(GFContextRunScope.eRunWhenEntering, 0),
            new ActionRunScopeParams(GFContextRunScope.eRunWhenLeaving, GFContextRunScope.eRunWhenEntered),
            new ActionRunScopeParams(GFContextRunScope.eRunWhenUnfocusing, GFContextRunScope.eRunWhenFocused),
            new ActionRunScopeParams(GFContextRunScope.eRunWhenFocusing, 0)
        };

        /// <summary>
        /// Example with mRunScope = eRunWhenLoaded: load start matches nothing, load done
        /// increments the count to 1 and running starts, and unload start decrements it back to 0
        /// and running stops.
        /// </summary>
        private static readonly ActionRunScopeParams[] msTerminateActionRunScopeParams =
        {
            new ActionRunScopeParams(GFContextRunScope.eRunWhenLoaded, GFContextRunScope.eRunWhenLoading),
            new ActionRunScopeParams(0, GFContextRunScope.eRunWhenUnloading),
            new ActionRunScopeParams(GFContextRunScope.eRunWhenEntered, GFContextRunScope.eRunWhenEntering),
            new ActionRunScopeParams(0, GFContextRunScope.eRunWhenLeaving),
            new ActionRunScopeParams(0, GFContextRunScope.eRunWhenUnfocusing),
            new ActionRunScopeParams(GFContextRunScope.eRunWhenFocused, GFContextRunScope.eRunWhenFocusing)
        };

        // A runnable (super-simple coroutine) which delegates to the Run method defined in derived components.
        private class Runnable : GFRunnable
        {
            public Runnable(GFContextComponent aOwner)
            {
                mOwner = aOwner;
            }

            /// <summary>
            /// Passes the manager's frame duration as the delta time to the owner's virtual Run.
            /// </summary>
            public override void Run()
            {
                mOwner.Run(RunnableMgr.FrameDuration);
            }

            private GFContextComponent mOwner;
        }

        // A task executor which starts an action.
        private class StartActionTaskExecutor : GFAsyncTaskExecutor
        {
            /// <summary>
            /// The base constructor reads aOwner.AsyncTaskMgr, which comes from the context. The
            /// owner must therefore already be attached, and CreateActionTaskExecutors only builds
            /// these after mContext is set.
            /// </summary>
            public StartActionTaskExecutor(GFContextComponent aOwner, GFContextAction aAction)
                : base(aOwner.AsyncTaskMgr)
            {
                mOwner = aOwner;
                mAction = aAction;
            }

            /// <summary>
            /// The start step completes synchronously, because OnStartAction returns the done
            /// instance.
            /// </summary>
            protected override GFAsyncTask Execute()
            {
                return mOwner.OnStartAction(mAction);
            }

            private GFContextComponent mOwner;
            private GFContextAction mAction;
        }

        // A task executor which delegates to behavior the derived component defines.
        private class ActionTaskTaskExecutor : GFAsyncTaskExecutor
        {
            /// <summary>
            /// aActionTaskUid is the index of this task within its action, from 0 up to the
            /// declared count minus one.
            /// </summary>
            public ActionTaskTaskExecutor(GFContextComponent aOwner, GFContextAction aAction, UInt32 aActionTaskUid)
                : base(aOwner.AsyncTaskMgr)
            {
                mOwner = aOwner;
                mAction = aAction;
                mActionTaskUid = aActionTaskUid;
            }

            protected override GFAsyncTask Execute()
            {
                return mOwner.OnActionTask(mAction, mActionTaskUid);
            }

            private GFContextComponent mOwner;
            private GFContextAction mAction;
            private UInt32 mActionTaskUid;
        }

        // A task executor which completes an action.
        private class TerminateActionTaskExecutor : GFAsyncTaskExecutor
        {
            /// <summary>
            /// Same owner and context requirement as StartActionTaskExecutor.
            /// </summary>
            public TerminateActionTaskExecutor(GFContextComponent aOwner, GFContextAction aAction)
                : base(aOwner.AsyncTaskMgr)
            {
                mOwner = aOwner;
                mAction = aAction;
            }

            protected override GFAsyncTask Execute()
            {
                return mOwner.OnActionDone(mAction);
            }

            private GFContextComponent mOwner;
            private GFContextAction mAction;
        }

        // The set of task executors defined per context action.
        private class ActionTaskExecutors
        {
            /// <summary>
            /// Both stay null until the action's category pair is set up. A non-null start executor
            /// marks the pair as set up.
            /// </summary>
            public GFAsyncTaskExecutor mStartActionTaskExecutor;
            public GFAsyncTaskExecutor mActionDoneTaskExecutor;
            /// <summary>
            /// The position in the list equals the action task uid, so GetActionTaskExecutor can
            /// look a task up by index.
            /// </summary>
            public List<GFAsyncTaskExecutor> mActionTaskExecutorList = new List<GFAsyncTaskExecutor>();
        }

        // Internal cache of data so inter-task dependencies can be resolved when the component is attached.
        private class TaskDependency
        {
            /// <summary>
            /// Both uids index action tasks of the same action. They are passed on in the same
            /// order as the start-to-task edges, so the first task precedes the second.
            /// </summary>
            public TaskDependency(UInt32 aFirstTaskUid, UInt32 aSecondTaskUid)
            {
                mFirstTaskUid = aFirstTaskUid;
                mSecondTaskUid = aSecondTaskUid;
            }

            public UInt32 mFirstTaskUid;
            public UInt32 mSecondTaskUid;
        }

        /// <summary>
        /// Load and enter start as not loaded and not entered, but focus starts as focused. A run
        /// scope of 0 means no category ever adds to the running count. Every action gets an empty
        /// executor set and dependency list here, and executors are only built when the component
        /// is attached.
        /// </summary>
        public GFContextComponent(ActionTaskCount aActionTaskCount, GFContextRunScope aRunScope = 0)
        {
            mActionTaskCount = aActionTaskCount;
            mRunScope = aRunScope;
            mRunnableRefCount = 0;
            mContextStatusValueArray[(UInt32)GFContextStatusCategory.eLoadStatus] = (UInt32)GFContextLoadStatus.eNotLoaded;
            mContextStatusValueArray[(UInt32)GFContextStatusCategory.eEnterStatus] = (UInt32)GFContextEnterStatus.eNotEntered;
            mContextStatusValueArray[(UInt32)GFContextStatusCategory.eFocusStatus] = (UInt32)GFContextFocusStatus.eFocused;
            foreach (GFContextAction lAction in Enum.GetValues(typeof(GFContextAction)))
            {
                mActionTaskExecutorsArray[(UInt32)lAction] = new ActionTaskExecutors();
                mActionTaskDependencyArray[(UInt32)lAction] = new List<TaskDependency>();
            }
            mRunnable = new Runnable(this);
        }

        /// <summary>
        /// Write-only and static, so one handler observes every component. Each call site checks it
        /// for null first.
        /// </summary>
        static public IClassEventHandler ClassEventHandler
        {
            set
            {
                msClassEventHandler = value;
            }
        }

        /// <summary>
        /// Uses the component's own value when its load pair is set up. Otherwise it mirrors the
        /// context and folds the in-between states: eLoading or eLoaded reads as eLoaded, and
        /// anything else reads as eNotLoaded.
        /// </summary>
        public GFContextLoadStatus LoadStatus
        {
            get
            {
                GFContextLoadStatus lLoadStatus = (GFContextLoadStatus)mContextStatusValueArray[(UInt32)GFContextStatusCategory.eLoadStatus];
                if (mContext != null && !IsActionConfigPairValid(GFContextStatusCategory.eLoadStatus))
                {
                    GFContextLoadStatus lContextLoadStatus = mContext.LoadStatus;
                    lLoadStatus = (lContextLoadStatus == GFContextLoadStatus.eLoading || lContextLoadStatus == GFContextLoadStatus.eLoaded)
                        ? GFContextLoadStatus.eLoaded
                        : GFContextLoadStatus.eNotLoaded;
                }
                return lLoadStatus;
            }
        }
        /// <summary>
        /// Same rule as LoadStatus: without an enter pair on the component, eEntering and eEntered
        /// from the context both read as eEntered.
        /// </summary>
        public GFContextEnterStatus EnterStatus
        {
            get
            {
                GFContextEnterStatus lEnterStatus = (GFContextEnterStatus)mContextStatusValueArray[(UInt32)GFContextStatusCategory.eEnterStatus];
                if (mContext != null && !IsActionConfigPairValid(GFContextStatusCategory.eEnterStatus))
                {
                    GFContextEnterStatus lContextEnterStatus = mContext.EnterStatus;
                    lEnterStatus = (lContextEnterStatus == GFContextEnterStatus.eEntering || lContextEnterStatus == GFContextEnterStatus.eEntered)
                        ? GFContextEnterStatus.eEntered
                        : GFContextEnterStatus.eNotEntered;
                }
                return lEnterStatus;
            }
        }
        /// <summary>
        /// Folded the other way round from the other getters: a context that is eUnfocusing or
        /// eUnfocused reads as eUnfocused, and anything else reads as eFocused.
        /// </summary>
        public GFContextFocusStatus FocusStatus
        {
            get
            {
                GFContextFocusStatus lFocusStatus = (GFContextFocusStatus)mContextStatusValueArray[(UInt32)GFContextStatusCategory.eFocusStatus];
                if (mContext != null && !IsActionConfigPairValid(GFContextStatusCategory.eFocusStatus))
                {
                    GFContextFocusStatus lContextFocusStatus = mContext.FocusStatus;
                    lFocusStatus = (lContextFocusStatus == GFContextFocusStatus.eUnfocusing || lContextFocusStatus == GFContextFocusStatus.eUnfocused)
                        ? GFContextFocusStatus.eUnfocused
                        : GFContextFocusStatus.eFocused;
                }
                return lFocusStatus;
            }
        }

        // Can be null before assignment to a context.
        public GFContext Context
        {
            get
            {
                return mContext;
            }
        }
        /// <summary>
        /// Null until the component is attached. ContextSystem below chains from this and is null
        /// in the same case.
        /// </summary>
        public GFContextMgr ContextMgr
        {
            get
            {
                return Context != null ? Context.ContextMgr : null;
            }
        }
        public GFContextSystem ContextSystem
        {
            get
            {
                return ContextMgr != null ? ContextMgr.ContextSystem : null;
            }
        }
        /// <summary>
        /// Null before attachment. The default action methods and every task executor constructor
        /// read it, so they need an attached component.
        /// </summary>
        public GFAsyncTaskMgr AsyncTaskMgr
        {
            get
            {
                return Context != null ? Context.AsyncTaskMgr : null;
            }
        }

        /// <summary>
        /// Gives the runtime type name, so a derived component reports its own class name unless it
        /// overrides this.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return GetType().Name;
            }
        }

        // Called after the component has been attached to a context.
        protected virtual void OnAddedToContext()
        {
        }

        // Called for each load action task of the component, identified by aActionTaskUid.
        protected virtual GFAsyncTask Load(UInt32 aActionTaskUid)
        {
            // Completes at once. A derived component overrides this to return its own task for the
            // given uid.
            return AsyncTaskMgr.DoneInstance;
        }

        // Same as Load() except serves the opposite purpose.
        protected virtual GFAsyncTask Unload(UInt32 aActionTaskUid)
        {
            return AsyncTaskMgr.DoneInstance;
        }

        // Same as Load() except the purpose of the call is to possibly handle an already loaded thing from the Load() task.
        protected virtual GFAsyncTask Enter(UInt32 aActionTaskUid)
        {
            return AsyncTaskMgr.DoneInstance;
        }

        // Same as Unload() except the purpose of the call is to undo what Enter() might do.
        protected virtual GFAsyncTask Leave(UInt32 aActionTaskUid)
        {
            return AsyncTaskMgr.DoneInstance;
        }
        /// <summary>
        /// The defaults for both focus actions also complete at once.
        /// </summary>
        protected virtual GFAsyncTask Unfocus(UInt32 aActionTaskUid)
        {
            return AsyncTaskMgr.DoneInstance;
        }
        protected virtual GFAsyncTask Focus(UInt32 aActionTaskUid)
        {
            return AsyncTaskMgr.DoneInstance;
        }

        // Called each frame as long as the component has a non-zero reference from a populated run scope.
        protected virtual void Run(float aDeltaTime)
        {
        }

        // Must be called before the component's context is assigned.
        protected void AddTaskDependency(GFContextAction aAction, UInt32 aFirstTaskUid, UInt32 aSecondTaskUid)
        {
            if (mContext != null)
            {
                throw new InvalidOperationException("Cannot add task dependencies once a component is attached to a context.");
            }
            mActionTaskDependencyArray[(UInt32)aAction].Add(new TaskDependency(aFirstTaskUid, aSecondTaskUid));
        }

        // Verifies and advances the status when an action starts.
        private GFAsyncTask OnStartAction(GFContextAction aAction)
        {
            // The status check throws if the actions arrive out of order, for example Leave while
            // the enter status is eNotEntered.
            ActionParams lParams = msStartActionParams[(UInt32)aAction];
            if (mContextStatusValueArray[(UInt32)lParams.statusCategory] != lParams.expectedStatusValue)
            {
                throw new InvalidOperationException("Expected status value is incorrect");
            }
            // The handler sees the status as it was before the action started.
            if (msClassEventHandler != null)
            {
                msClassEventHandler.OnActionStart(this, aAction);
            }
            mContextStatusValueArray[(UInt32)lParams.statusCategory] = lParams.newStatusValue;
            // The run-scope update uses the new status, so a matching increment condition can
            // start the runnable inside this step.
            UpdateRunnableState(msStartActionRunScopeParams[(UInt32)aAction]);
            return AsyncTaskMgr.DoneInstance;
        }

        // Dispatches an action task to the matching virtual method.
        private GFAsyncTask OnActionTask(GFContextAction aAction, UInt32 aActionTaskUid)
        {
            if (msClassEventHandler != null)
            {
                msClassEventHandler.OnActionTask(this, aAction, aActionTaskUid);
            }
            // Kept only when the action matches none of the six branches.
            GFAsyncTask lTask = AsyncTaskMgr.FailedInstance;
            if (aAction == GFContextAction.eLoad)
            {
                lTask = Load(aActionTaskUid);
            }
            else if (aAction == GFContextAction.eUnload)
            {
                lTask = Unload(aActionTaskUid);
            }
            else if (aAction == GFContextAction.eEnter)
            {
                lTask = Enter(aActionTaskUid);
            }
            else if (aAction == GFContextAction.eLeave)
            {
                lTask = Leave(aActionTaskUid);
            }
            else if (aAction == GFContextAction.eUnfocus)
            {
                lTask = Unfocus(aActionTaskUid);
            }
            else if (aAction == GFContextAction.eFocus)
            {
                lTask = Focus(aActionTaskUid);
            }
            return lTask;
        }

        // Verifies and advances the status when an action completes.
        private GFAsyncTask OnActionDone(GFContextAction aAction)
        {
            // Requires the in-between value that the matching start step set.
            ActionParams lParams = msTerminateActionParams[(UInt32)aAction];
            if (mContextStatusValueArray[(UInt32)lParams.statusCategory] != lParams.expectedStatusValue)
            {
                throw new InvalidOperationException("Expected status value is incorrect");
            }
            mContextStatusValueArray[(UInt32)lParams.statusCategory] = lParams.newStatusValue;
            UpdateRunnableState(msTerminateActionRunScopeParams[(UInt32)aAction]);
            // Runs after the status and the running state are updated, so the handler sees the
            // finished state.
            if (msClassEventHandler != null)
            {
                msClassEventHandler.OnActionDone(this, aAction);
            }
            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// The increment is applied before the decrement. If one step matched both flags, the count
        /// would go up and then down, leaving it unchanged.
        /// </summary>
        private void UpdateRunnableState(ActionRunScopeParams aActionRunScopeParams)
        {
            if ((mRunScope & aActionRunScopeParams.incrementCondition) != 0)
            {
                ++mRunnableRefCount;
            }
            // The count is unsigned, so the guard keeps a decrement at zero from wrapping around.
            if ((mRunScope & aActionRunScopeParams.decrementCondition) != 0 && mRunnableRefCount > 0)
            {
                --mRunnableRefCount;
            }
            // The runnable is only started or stopped when the count crosses zero. Repeated
            // increments while it is already running do nothing more.
            if (mRunnableRefCount > 0)
            {
                if (!mRunnable.IsRunning)
                {
                    if (msClassEventHandler != null)
                    {
                        msClassEventHandler.OnStartRunning(this);
                    }
                    StartRunning();
                }
            }
            else if (mRunnable.IsRunning)
            {
                mRunnable.StopRunning();
                if (msClassEventHandler != null)
                {
                    msClassEventHandler.OnStopRunning(this);
                }
            }
        }

        /// <summary>
        /// Example: with counts Load = 0 and Unload = 2, the load pair is created. With all counts
        /// 0, it is created only if mRunScope includes that category's run scope, so a run-only
        /// component still gets status tracking.
        /// </summary>
        private bool ShouldCreateActionConfigPair(GFContextStatusCategory aStatusCategory)
        {
            StatusCategoryActionPair lStatusCategoryActionPair = msStatusCategoryActionPairArray[(UInt32)aStatusCategory];
            UInt32 lActionTaskCount = mActionTaskCount.GetActionTaskCount(lStatusCategoryActionPair.firstAction);
            UInt32 lActionTaskCompanionCount = mActionTaskCount.GetActionTaskCount(lStatusCategoryActionPair.secondAction);
            bool lRunWhenInStatusCategory = (mRunScope & msStatusCategoryRunScopeArray[(UInt32)aStatusCategory]) != 0;
            return lActionTaskCount > 0 || lActionTaskCompanionCount > 0 || lRunWhenInStatusCategory;
        }

        private void SetupActionConfigPair(GFContextStatusCategory aStatusCategory)
        {
            // Makes setup idempotent. Calling this again for a pair that is already set up adds no
            // executors and no duplicate dependencies.
            if (!IsActionConfigPairValid(aStatusCategory))
            {
                StatusCategoryActionPair lStatusCategoryActionPair = msStatusCategoryActionPairArray[(UInt32)aStatusCategory];
                CreateActionTaskExecutors(lStatusCategoryActionPair.firstAction);
                CreateActionTaskExecutors(lStatusCategoryActionPair.secondAction);
            }
        }

        /// <summary>
        /// Builds the graph for one action. Start and done are always registered. Every action task
        /// depends on start, and done depends on every action task. Example with count 2: start to
        /// task 0 to done, and start to task 1 to done, with tasks 0 and 1 unordered unless
        /// AddTaskDependency links them.
        /// </summary>
        private void CreateActionTaskExecutors(GFContextAction aAction)
        {
            ActionTaskExecutors lActionTaskExecutors = mActionTaskExecutorsArray[(UInt32)aAction];
            lActionTaskExecutors.mStartActionTaskExecutor = new StartActionTaskExecutor(this, aAction);
            lActionTaskExecutors.mActionDoneTaskExecutor = new TerminateActionTaskExecutor(this, aAction);
            mContext.AddTaskExecutor(aAction, lActionTaskExecutors.mStartActionTaskExecutor);
            mContext.AddTaskExecutor(aAction, lActionTaskExecutors.mActionDoneTaskExecutor);
            UInt32 lActionTaskCount = mActionTaskCount.GetActionTaskCount(aAction);
            if (lActionTaskCount > 0)
            {
                // The uid is the loop index, which matches the task's position in
                // mActionTaskExecutorList.
                for (UInt32 lActionTaskUid = 0; lActionTaskUid < lActionTaskCount; ++lActionTaskUid)
                {
                    GFAsyncTaskExecutor lActionTaskExecutor = new ActionTaskTaskExecutor(this, aAction, lActionTaskUid);
                    mContext.AddTaskExecutor(aAction, lActionTaskExecutor);
                    mContext.AddTaskExecutorDependency(aAction, lActionTaskExecutors.mStartActionTaskExecutor, lActionTaskExecutor);
                    mContext.AddTaskExecutorDependency(aAction, lActionTaskExecutor, lActionTaskExecutors.mActionDoneTaskExecutor);
                    lActionTaskExecutors.mActionTaskExecutorList.Add(lActionTaskExecutor);
                }
            }
            else
            {
                // To allow actions to complete even if given a count of 0
                mContext.AddTaskExecutorDependency(aAction, lActionTaskExecutors.mStartActionTaskExecutor, lActionTaskExecutors.mActionDoneTaskExecutor);
            }
        }

        /// <summary>
        /// Checking only the first action is enough, because SetupActionConfigPair always creates
        /// both actions of a pair together.
        /// </summary>
        private bool IsActionConfigPairValid(GFContextStatusCategory aStatusCategory)
        {
            StatusCategoryActionPair lStatusCategoryActionPair = msStatusCategoryActionPairArray[(UInt32)aStatusCategory];
            ActionTaskExecutors lActionTaskExecutors = mActionTaskExecutorsArray[(UInt32)lStatusCategoryActionPair.firstAction];
            return lActionTaskExecutors.mStartActionTaskExecutor != null;
        }

        /// <summary>
        /// Sets up the pair lazily, so the context can ask for executors of a category that
        /// ShouldCreateActionConfigPair skipped. This requires the component to be attached.
        /// </summary>
        internal GFAsyncTaskExecutor GetStartActionTaskExecutor(GFContextAction aAction)
        {
            SetupActionConfigPair(msStartActionParams[(UInt32)aAction].statusCategory);
            return mActionTaskExecutorsArray[(UInt32)aAction].mStartActionTaskExecutor;
        }

        /// <summary>
        /// Unlike the start and done getters, this does not set up the pair. On a pair that was
        /// never set up, the list is empty and any uid throws.
        /// </summary>
        internal GFAsyncTaskExecutor GetActionTaskExecutor(GFContextAction aAction, UInt32 aActionTaskUid)
        {
            ActionTaskExecutors lActionTaskExecutors = mActionTaskExecutorsArray[(UInt32)aAction];
            if (aActionTaskUid >= lActionTaskExecutors.mActionTaskExecutorList.Count)
            {
                throw new ArgumentOutOfRangeException("aActionTaskUid", "Action task uid is out of range.");
            }
            return lActionTaskExecutors.mActionTaskExecutorList[(int)aActionTaskUid];
        }

        /// <summary>
        /// Uses the same lazy pair setup as GetStartActionTaskExecutor.
        /// </summary>
        internal GFAsyncTaskExecutor GetActionDoneTaskExecutor(GFContextAction aAction)
        {
            SetupActionConfigPair(msStartActionParams[(UInt32)aAction].statusCategory);
            return mActionTaskExecutorsArray[(UInt32)aAction].mActionDoneTaskExecutor;
        }

        /// <summary>
        /// The order matters. mContext must be set before the executors are built, the pairs must
        /// exist before the stored dependencies are resolved by uid, and OnAddedToContext runs
        /// last, once the graph is complete.
        /// </summary>
        internal void AttachToContext(GFContext aContext)
        {
            // Task executors and their dependencies are attached to the context here.
            mContext = aContext;
            foreach (GFContextStatusCategory lStatusCategory in Enum.GetValues(typeof(GFContextStatusCategory)))
            {
                if (ShouldCreateActionConfigPair(lStatusCategory))
                {
                    SetupActionConfigPair(lStatusCategory);
                }
            }
            // The loop index is cast back to an action, which relies on the action values running
            // from 0 up to the array length.
            for (UInt32 lActionUid = 0; lActionUid < mActionTaskDependencyArray.Length; ++lActionUid)
            {
                GFContextAction lAction = (GFContextAction)lActionUid;
                foreach (TaskDependency lTaskDependency in mActionTaskDependencyArray[lActionUid])
                {
                    GFAsyncTaskExecutor lFirstAsyncTaskExecutor = GetActionTaskExecutor(lAction, lTaskDependency.mFirstTaskUid);
                    GFAsyncTaskExecutor lSecondAsyncTaskExecutor = GetActionTaskExecutor(lAction, lTaskDependency.mSecondTaskUid);
                    mContext.AddTaskExecutorDependency(lAction, lFirstAsyncTaskExecutor, lSecondAsyncTaskExecutor);
                }
            }
            OnAddedToContext();
        }

        /// <summary>
        /// The manager is reassigned from the current context system on every start. This requires
        /// an attached component whose context manager has a context system.
        /// </summary>
        private void StartRunning()
        {
            mRunnable.RunnableMgr = ContextSystem.RunnableMgr;
            mRunnable.StartRunning();
        }

        /// <summary>
        /// Static, so it is shared by all components.
        /// </summary>
        static private IClassEventHandler msClassEventHandler;

        private GFContext mContext;
        private GFContextComponent.ActionTaskCount mActionTaskCount;
        /// <summary>
        /// Indexed by status category. These are the component's own values, which the status
        /// getters return while the category is set up on the component.
        /// </summary>
        private uint[] mContextStatusValueArray = new uint[Enum.GetValues(typeof(GFContextStatusCategory)).Length];
        private ActionTaskExecutors[] mActionTaskExecutorsArray = new ActionTaskExecutors[Enum.GetValues(typeof(GFContextAction)).Length];
        /// <summary>
        /// Filled by AddTaskDependency before attachment and read once by AttachToContext.
        /// </summary>
        private List<TaskDependency>[] mActionTaskDependencyArray = new List<TaskDependency>[Enum.GetValues(typeof(GFContextAction)).Length];
        private GFContextRunScope mRunScope;
        private Runnable mRunnable;
        /// <summary>
        /// The number of matching run-scope flags currently held. The runnable runs while this is
        /// above zero.
        /// </summary>
        private UInt32 mRunnableRefCount;
    }
}
