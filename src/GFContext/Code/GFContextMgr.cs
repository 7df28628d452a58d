/*
 * Runs one group of contexts, each known by a non-zero uid and built lazily by a factory that
 * calls the subclass's CreateContext. It moves between them one step at a time on a task queue. A
 * transition request updates the navigation history and queues work. That work is either a leave
 * of the current context, or, on first entry, activation of the focus node and entry into the
 * optional navigation context. The enter task follows. When the queue runs that task, EnterContext
 * makes the context current. PostLeaveCurrentContext closes the leave and, if no enter is still
 * pending, tears the navigation context down. Focus changes pass through a separate focus queue
 * and hold transitions back until focus returns.
 */
using System;
using System.Collections.Generic;
using GFAsyncLib;


namespace GFContextLib
{
    /// <summary>
    /// Subclasses only supply CreateContext. The manager must be added to a GFContextSystem before
    /// any transition is requested, because requests read the system status.
    /// </summary>
    public abstract class GFContextMgr : IDisposable
    {
        #region Members

        /// <summary>
        /// Supplied by the caller. Both task queues, every executor and the focus node are built on
        /// this manager.
        /// </summary>
        private GFAsyncTaskMgr mAsyncTaskMgr;

        /// <summary>
        /// Assigned by GFContextSystem.AddContextMgr and null until then. RequestContextTransition
        /// and RequestContextBackTransition read Status through it.
        /// </summary>
        internal GFContextSystem mContextSystem = null;

        /// <summary>
        /// Set only when an enter task actually runs and reset to 0 in PostLeaveCurrentContext.
        /// mFinalContextUid, by contrast, changes as soon as a request is made.
        /// </summary>
        private uint mCurrentContextUid = 0;
        /// <summary>
        /// Copied from the current uid after each leave, and cleared to 0 when the navigation
        /// context is torn down.
        /// </summary>
        private uint mPreviousContextUid = 0;

        // Last request context uid. 0 if there is no transition in progress
        private uint mFinalContextUid = 0;

        // Navigation context uid. 0 if there is no navigation context
        private uint mNavigationContextUid = 0;

        // Flag to indicate if the last requested transition was put on the navigation stack
        private bool mWasFinalContextPushedToNavigationStack = false;

        /// <summary>
        /// Back-navigation history. The top is the most recently pushed uid, which is normally the
        /// final context itself when mWasFinalContextPushedToNavigationStack is true.
        /// </summary>
        GFContextUidStack mNavigationStack = new GFContextUidStack();
        /// <summary>
        /// Uids whose transition was requested but whose enter task has not run yet.
        /// PrepareTransition enqueues and EnterContext dequeues, so both sides keep the same
        /// first-in, first-out order.
        /// </summary>
        Queue<uint> mPendingContextUidQueue = new Queue<uint>();
        /// <summary>
        /// Context object for mCurrentContextUid. It is null between PostLeaveCurrentContext and
        /// the next EnterContext.
        /// </summary>
        private GFContext mCurrentContext = null;

        /// <summary>
        /// Master task handed out as ContextTransition.LeaveContextTask for the current context.
        /// PostLeaveCurrentContext terminates it with true and drops it.
        /// </summary>
        private GFMasterAsyncTask mCurrentContextLeaveTask = null;
        /// <summary>
        /// One group is shared by every transition of a navigation session. It is created lazily in
        /// PrepareTransition, then closed and dropped in PostLeaveCurrentContext, so the next
        /// session gets a fresh group.
        /// </summary>
        private GFAsyncTaskGroup mLeaveNavigationContextTask = null;

        /// <summary>
        /// Owns the created contexts. Its ContextFactory subclass routes creation back to this
        /// manager's CreateContext.
        /// </summary>
        private GFContextFactory _contextFactory = null;

        // Context transition queue
        private GFAsyncTaskQueue mTaskQueue = null;

        // Focus manager to priority children queue
        private GFAsyncTaskQueue mFocusTaskQueue = null;

        // Navigation context status
        private GFContextEnterStatus mPendingNavigationContextStatus = GFContextEnterStatus.eNotEntered;

        // Priority node to give focus to child managers (default priority)
        private FocusAsyncPriorityNode mFocusPriorityNode = null;

        // Flags to indicate if the context or the navigation context must be given the focus. 
        private bool mMustFocusCurrentContext = false;
        /// <summary>
        /// Both must-focus flags become true only when the matching unfocus step found an active
        /// context, so the later focus step refocuses only what it actually unfocused.
        /// </summary>
        private bool mMustFocusNavigationContext = false;

        // Generic task executors
        private GenericTaskExecutor mActivateFocusPriorityNodeTaskExecutor;
        /// <summary>
        /// Each executor is built once in the constructor, and the same instance is pushed again on
        /// every request that needs that step.
        /// </summary>
        private GenericTaskExecutor mDeactivateFocusPriorityNodeTaskExecutor;
        private GenericTaskExecutor mFocusCurrentContextTaskExecutor;
        private GenericTaskExecutor mUnfocusCurrentContextTaskExecutor;
        private GenericTaskExecutor mFocusNavigationContextTaskExecutor;
        private GenericTaskExecutor mUnfocusNavigationContextTaskExecutor;
        private GenericTaskExecutor mResumeTaskQueueTaskExecutor;
        private GenericTaskExecutor mEnterNavigationTaskExecutor;
        private GenericTaskExecutor mLeaveNavigationTaskExecutor;
        private GenericTaskExecutor mLeaveContextTaskExecutor;
        private GenericTaskExecutor mPostLeaveContextTaskExecutor;

        // class event handler. May be null.
        private static IClassEventHandler msClassEventHandler = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the transition queue first, then the executors that push onto it, the focus
        /// queue with its executors, the factory, and the focus node.
        /// </summary>
        public GFContextMgr( GFAsyncTaskMgr aAsyncTaskMgr )
        {
            mAsyncTaskMgr = aAsyncTaskMgr;
            mTaskQueue = new GFAsyncTaskQueue( AsyncTaskMgr );

            mActivateFocusPriorityNodeTaskExecutor = new GenericTaskExecutor(this, GenericTaskExecutor.TaskId.ActivatePriorityNode);
            mDeactivateFocusPriorityNodeTaskExecutor = new GenericTaskExecutor(this, GenericTaskExecutor.TaskId.DeactivatePriorityNode);
            mEnterNavigationTaskExecutor = new GenericTaskExecutor(this, GenericTaskExecutor.TaskId.EnterNavigationContext );
            mLeaveNavigationTaskExecutor = new GenericTaskExecutor(this, GenericTaskExecutor.TaskId.LeaveNavigationContext );
            mLeaveContextTaskExecutor = new GenericTaskExecutor(this, GenericTaskExecutor.TaskId.LeaveCurrentContext);
            mPostLeaveContextTaskExecutor = new GenericTaskExecutor(this, GenericTaskExecutor.TaskId.PostLeaveCurrentContext);

            // Kept apart from mTaskQueue. UnfocusManager raises mTaskQueue's pause counter, and
            // the task that lowers it again is queued here.
            mFocusTaskQueue = new GFAsyncTaskQueue( AsyncTaskMgr );
            mFocusCurrentContextTaskExecutor = new GenericTaskExecutor( this, GenericTaskExecutor.TaskId.FocusCurrentContext );
            mUnfocusCurrentContextTaskExecutor = new GenericTaskExecutor( this, GenericTaskExecutor.TaskId.UnfocusCurrentContext );
            mFocusNavigationContextTaskExecutor = new GenericTaskExecutor( this, GenericTaskExecutor.TaskId.FocusNavigationContext );
            mUnfocusNavigationContextTaskExecutor = new GenericTaskExecutor(this, GenericTaskExecutor.TaskId.UnfocusNavigationContext );
            mResumeTaskQueueTaskExecutor = new GenericTaskExecutor( this, GenericTaskExecutor.TaskId.ResumeContextTransitions );

            _contextFactory = new ContextFactory( this );

            mFocusPriorityNode = new FocusAsyncPriorityNode( this );
        }

        /// <summary>
        /// Releases only the factory; the queues and executors are not touched.
        /// </summary>
        public virtual void Dispose()
        {
            _contextFactory.Dispose();
        }

        /*
         *  Each context mapped to this manager must be registered, but not necessarily created.
         */
        public void RegisterContextUid( uint aContextUid, bool aIsNavigationContext = false )
        {
            // Zero is reserved as "none": CurrentContextUid, NextContextUid, FinalContextUid and
            // the navigation stack all report 0 for no context.
            if ( aContextUid == 0 )
            {
                throw new InvalidOperationException( "The context uid cannot be zero." );
            }

            if ( aIsNavigationContext )
            {
                // Only one navigation context is allowed per manager; a second registration with
                // the flag set throws.
                if ( mNavigationContextUid != 0 )
                {
                    throw new InvalidOperationException( "This manager already has a navigation context." );
                }
                else
                {
                    mNavigationContextUid = aContextUid;
                }
            }

            // The navigation context is registered with the factory like any other, so
            // EnterNavigationContext can build it through GetOrCreate.
            _contextFactory.RegisterContextUid( aContextUid );
        }

        public GFAsyncTask CreateAllContexts()
        {
            return _contextFactory.CreateAllContexts();
        }

        /// <summary>
        /// Builds the context through the factory, which calls CreateContext, when it does not
        /// exist yet.
        /// </summary>
        public GFContext GetOrCreate( uint aContextUid )
        {
            return _contextFactory.GetOrCreate( aContextUid );
        }

        /// <summary>
        /// Does not create anything. UnloadContext relies on this to skip contexts that were never
        /// built.
        /// </summary>
        public GFContext Get( uint aContextUid )
        {
            return _contextFactory.Get( aContextUid );
        }

		public List< uint > GetContextUidList()
		{
			return _contextFactory.GetContextUidList();
		}
					
        public GFContextSystem ContextSystem
        {
            get 
            {
                return mContextSystem;
            }
        }

        public GFAsyncTaskMgr AsyncTaskMgr
        {
            get
            {
                return mAsyncTaskMgr;
            }
        }

        public GFAsyncPriorityNode FocusPriorityNode
        {
            get 
            {
                return mFocusPriorityNode;
            }
        }

        /*
         *  Load action.
         */
        public GFAsyncTask LoadContext( uint aContextUid )
        {
            // Loading builds the context first if needed, so a uid can be loaded before it is ever
            // entered.
            GFContext context = _contextFactory.GetOrCreate( aContextUid );

            return context.PushLoadActionRequestIfNecessary();
        }

        /*
         *  Unload action.
         */
        public GFAsyncTask UnloadContext( uint aContextUid )
        {
            // Compares against the uid made current by an executed enter task. A context that is
            // only requested, and not yet entered, passes this check.
            if( aContextUid == mCurrentContextUid )
            {
                throw new InvalidOperationException( "Cannot unload an active context. Please review your flow." );
            }

            GFContext context = _contextFactory.Get( aContextUid );

            if ( context != null )
            {
                return context.PushUnloadActionRequestIfNecessary();
            }

            // An unknown or never-created context has nothing to unload, so an already-finished
            // task is returned.
            return AsyncTaskMgr.DoneInstance;
        }

        /*
         *  Context transition
         */

        public class ContextTransition
        {
            /// <summary>
            /// Filled by PrepareTransition. All three stay null when the request arrives while the
            /// system is shutting down.
            /// </summary>
            internal GFAsyncTask mEnterContextTask = null;
            internal GFAsyncTask mLeaveContextTask = null;
            internal GFAsyncTask mLeaveNavigationContextTask = null;

            /// <summary>
            /// Only code in this assembly creates transitions, so callers can only receive them
            /// from the request methods.
            /// </summary>
            internal ContextTransition()
            {
            }

            public GFAsyncTask EnterContextTask
            {
                get
                {
                    return mEnterContextTask;
                }
            }

            public GFAsyncTask LeaveContextTask
            {
                get
                {
                    return mLeaveContextTask;
                }
            }

            public GFAsyncTask LeaveNavigationContextTask
            {
                get
                {
                    return mLeaveNavigationContextTask;
                }
            }
        }

        /// <summary>
        /// Returns the queued tasks of the transition. Nothing is queued while shutting down; in
        /// that case an empty transition comes back. A zero uid throws.
        /// </summary>
        public ContextTransition RequestContextTransition( uint aContextUid, uint aTransitionId = 0, object aUserData = null, bool aPushToNavigationStack = true )
        {
            ContextTransition transition = null;

            if ( ContextSystem.Status != GFContextSystemStatus.eShuttingDown )
            {
                if ( aContextUid == 0 )
                {
                    throw new InvalidOperationException( "Context uid cannot be zero." );
                }

                if ( msClassEventHandler != null )
                {
                    msClassEventHandler.OnRequestContextTransition( this, aContextUid, aTransitionId, aPushToNavigationStack );
                }

                // With aPushToNavigationStack false, the context is entered but never becomes a
                // back-navigation target.
                if ( aPushToNavigationStack )
                {
                    mNavigationStack.Push( aContextUid );
                }

                // Records whether the top of the stack is the requested context itself. Later back
                // transitions and BackTransitionContextUid use this to decide how far to unwind.
                mWasFinalContextPushedToNavigationStack = aPushToNavigationStack;

                transition = PrepareTransition( aContextUid, aTransitionId, aUserData );
            }
            else
            {
                transition = new ContextTransition();
            }

            return transition;
        }

        /// <summary>
        /// With a uid, the stack is unwound until that uid is on top. With 0, only the current
        /// entry is dropped. Either way the new top is entered again and stays on the stack.
        /// Example: with stack A,B,C (C on top, pushed), a request with 0 pops C and enters B; a
        /// request with A pops C and B and enters A.
        /// </summary>
        public ContextTransition RequestContextBackTransition( uint aContextUid = 0, uint aTransitionId = 0, object userData = null )
        {
            ContextTransition transition = null;

            if ( ContextSystem.Status != GFContextSystemStatus.eShuttingDown )
            {
				if ( msClassEventHandler != null )
				{
					msClassEventHandler.OnRequestContextBackTransition( this, aContextUid, aTransitionId );
				}
				
                // PopByContextUid throws if the uid is not on the stack, and leaves the stack
                // empty in that case.
                if ( aContextUid != 0 )
                {
                    mNavigationStack.PopByContextUid( aContextUid );
                }
                else if ( mWasFinalContextPushedToNavigationStack )
                {
                    // When the final context was not pushed, the top is already the previous
                    // target, so nothing is popped.
                    mNavigationStack.PopByContextCount( 1 );
                }

                // An empty stack returns 0, which is why a back request with no history throws
                // here.
                uint pendingContextUid = mNavigationStack.GetLastContextUid();

                if ( pendingContextUid == 0 )
                {
                    throw new InvalidOperationException( "There is no last context." );
                }

                // The re-entered context is now the top of the stack, so the next back request
                // must pop it.
                mWasFinalContextPushedToNavigationStack = true;

                transition = PrepareTransition( pendingContextUid, aTransitionId, userData );
            }
            else
            {
                transition = new ContextTransition();
            }

            return transition;
        }

        /// <summary>
        /// Notifies the handler even when nothing is active.
        /// </summary>
        public GFAsyncTask RequestContextEnd()
        {
			if ( msClassEventHandler != null )
			{
				msClassEventHandler.OnRequestContextEnd( this );
			}

			GFAsyncTask result = null;

            // A non-zero final uid means a context is active or about to be. Clearing it first
            // makes later transitions skip queuing another leave.
            if ( mFinalContextUid != 0 )
            {
                mFinalContextUid = 0;
                mWasFinalContextPushedToNavigationStack = false;

                // The leave is queued before the post-leave, so the post-leave runs only after the
                // context's leave action has been pushed.
                mTaskQueue.PushTaskRequest( mLeaveContextTaskExecutor );

                // The post-leave task is returned as the completion of the end request.
                result = mTaskQueue.PushTaskRequest( mPostLeaveContextTaskExecutor );
            }
            else
            {
                // Nothing is active, so a bare executor is queued and the caller still gets a task
                // from the same queue as any pending work.
                result = mTaskQueue.PushTaskRequest( new GFAsyncTaskExecutor( AsyncTaskMgr ) );
            }

            return result;
        }

        public uint CurrentContextUid
        {
            get
            {
                return mCurrentContextUid;
            }
        }


        public uint PreviousContextUid
        {
            get
            {
                return mPreviousContextUid;
            }
            set
            {
                mPreviousContextUid = value;
            }
        }


        /// <summary>
        /// Peeks the oldest requested uid whose enter task has not run yet, or 0 if none.
        /// </summary>
        public uint NextContextUid
        {
            get
            {
                return ( mPendingContextUidQueue.Count > 0 ) ? mPendingContextUidQueue.Peek() : 0;
            }
        }

        public uint FinalContextUid
        {
            get
            {
                return mFinalContextUid;
            }
        }


        /// <summary>
        /// If the final context was pushed, the top is that context, so the back target is one
        /// below it. Otherwise the top already is the target. Example: stack A,B with B pushed
        /// gives A; with B not pushed it gives B.
        /// </summary>
        public uint BackTransitionContextUid
        {
            get
            {
                return mWasFinalContextPushedToNavigationStack ? mNavigationStack.GetNextToLastContextUid() : mNavigationStack.GetLastContextUid();
            }
        }


        /// <summary>
        /// Counts requested enters that have not yet run. PostLeaveCurrentContext uses 0 to decide
        /// whether to tear down the navigation context.
        /// </summary>
        public uint PendingContextTransitionCount
        {
            get
            {
                return ( uint )mPendingContextUidQueue.Count;
            }
        }


        /// <summary>
        /// Defaults to the runtime type name of the subclass.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// Links the child manager's focus node under this manager's node.
        /// </summary>
        public void AddFocusPriority( GFContextMgr aChildManager )
        {
            FocusPriorityNode.AddChild( aChildManager.FocusPriorityNode );
        }

        /// <summary>
        /// Static and write-only: one handler shared by every manager. It may be set to null to
        /// stop notifications.
        /// </summary>
        public static IClassEventHandler ClassEventHandler
        {
            set
            {
                msClassEventHandler = value;
            }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Called by the factory whenever a registered uid is first needed.
        /// </summary>
        protected abstract GFContext CreateContext( uint aContextUid );

        /// <summary>
        /// Chooses what to queue before the enter task. If a context is active or pending, its
        /// leave and post-leave come first. If the navigation context has not been entered this
        /// session, the focus node is activated and the navigation context entered first.
        /// Otherwise, as after RequestContextEnd with a still-entered navigation context, nothing
        /// is added.
        /// </summary>
        private ContextTransition PrepareTransition( uint aContextUid, uint aTransitionId, object userData )
        {
            if ( mFinalContextUid != 0 )
            {
                mTaskQueue.PushTaskRequest( mLeaveContextTaskExecutor );
                mTaskQueue.PushTaskRequest( mPostLeaveContextTaskExecutor );
            }
            else if ( mPendingNavigationContextStatus == GFContextEnterStatus.eNotEntered )
            {
                // Activation is queued before the navigation enter, so the focus node is active
                // before any context of this manager is entered.
                mTaskQueue.PushTaskRequest( mActivateFocusPriorityNodeTaskExecutor );
                mTaskQueue.PushTaskRequest( mEnterNavigationTaskExecutor );

                // Marked as entered at request time, so further requests before the teardown do
                // not queue a second navigation enter.
                mPendingNavigationContextStatus = GFContextEnterStatus.eEntered;
            }

            ContextTransition transition = new ContextTransition();
            // The executor builds its leave task now, so the transition can hand it out before the
            // enter has run.
            EnterContextTaskExecutor aTask = new EnterContextTaskExecutor( this, aContextUid, aTransitionId, userData );

            transition.mEnterContextTask = mTaskQueue.PushTaskRequest( aTask );
            // The final uid and the pending queue are updated at request time. A post-leave
            // already queued ahead of this enter therefore sees a pending count above 0 and keeps
            // the navigation context.
            mFinalContextUid = aContextUid;
            mPendingContextUidQueue.Enqueue( aContextUid );

            transition.mLeaveContextTask = aTask.mContextLeaveTask;
            
            // Every transition of the same navigation session shares this one group until
            // PostLeaveCurrentContext closes it.
            if ( mLeaveNavigationContextTask == null )
            {
                mLeaveNavigationContextTask = new GFAsyncTaskGroup( AsyncTaskMgr );
            }

            transition.mLeaveNavigationContextTask = mLeaveNavigationContextTask;

            return transition;
        }

        /// <summary>
        /// Maps a fixed step id to a manager method, so the reusable executors can be pushed onto
        /// either queue.
        /// </summary>
        private class GenericTaskExecutor : GFAsyncTaskExecutor
        {
            public enum TaskId
            {
                ActivatePriorityNode,
                DeactivatePriorityNode,
                FocusCurrentContext,
                UnfocusCurrentContext,
                FocusNavigationContext,
                UnfocusNavigationContext,
                ResumeContextTransitions,
                EnterNavigationContext,
                LeaveNavigationContext,
                LeaveCurrentContext,
                PostLeaveCurrentContext
            }

            private GFContextMgr mOwner = null;
            private TaskId mTaskId;

            public GenericTaskExecutor( GFContextMgr aOwner, TaskId aTaskId )
                : base( aOwner.AsyncTaskMgr )
            {
                mOwner = aOwner;
                mTaskId = aTaskId;
            }

            protected override GFAsyncTask Execute()
            {
                // Starts as the failed task, and each case replaces it.
                GFAsyncTask result = AsyncTaskMgr.FailedInstance;

                switch ( mTaskId )
                {
                    case TaskId.ActivatePriorityNode:
                        result = mOwner.mFocusPriorityNode.PushActivateRequest();
                        break;

                    case TaskId.DeactivatePriorityNode:
                        result = mOwner.mFocusPriorityNode.PushDeactivateRequest();
                        break;

                    case TaskId.FocusCurrentContext:
                        result = mOwner.FocusCurrentContext();
                        break;

                    case TaskId.UnfocusCurrentContext:
                        result = mOwner.UnfocusCurrentContext();
                        break;

                    case TaskId.FocusNavigationContext:
                        result = mOwner.FocusNavigationContext();
                        break;

                    case TaskId.UnfocusNavigationContext:
                        result = mOwner.UnfocusNavigationContext();
                        break;

                    // Lowers the pause counter that UnfocusManager raised on the transition queue,
                    // and completes at once.
                    case TaskId.ResumeContextTransitions:
                        mOwner.mTaskQueue.DecrementPauseCounter();
                        result = AsyncTaskMgr.DoneInstance;
                        break;

                    case TaskId.EnterNavigationContext:
                        result = mOwner.EnterNavigationContext();
                        break;

                    case TaskId.LeaveNavigationContext:
                        result = mOwner.LeaveNavigationContext();
                        break;

                    case TaskId.LeaveCurrentContext:
                        result = mOwner.LeaveCurrentContext();
                        break;

                    // The post-leave bookkeeping is synchronous, so the step reports done
                    // immediately.
                    case TaskId.PostLeaveCurrentContext:
                        mOwner.PostLeaveCurrentContext();
                        result = AsyncTaskMgr.DoneInstance;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// One instance is created per transition request; it carries the uid, transition id and
        /// user data until the queue reaches it.
        /// </summary>
        private class EnterContextTaskExecutor : GFAsyncTaskExecutor
        {
            internal GFMasterAsyncTask mContextLeaveTask = null;

            GFContextMgr mOwner = null;
            uint mContextUid = 0;
            uint mTransitionId = 0;
            object mUserData;

            public EnterContextTaskExecutor( GFContextMgr aOwner, uint aContextUid, uint aTransitionId, object userData )
                : base( aOwner.AsyncTaskMgr )
            {
                mOwner = aOwner;
                mContextUid = aContextUid;
                mTransitionId = aTransitionId;
                mUserData = userData;

                // Created up front and later terminated by PostLeaveCurrentContext, once this
                // context has been left.
                mContextLeaveTask = new GFMasterAsyncTask( aOwner.AsyncTaskMgr );
            }

            protected override GFAsyncTask Execute()
            {
                return mOwner.EnterContext( mContextUid, mTransitionId, mUserData, mContextLeaveTask );
            }
        }

        /// <summary>
        /// Runs when the queue reaches the enter task: it makes the context current, attaches the
        /// user data and pushes the context's enter action.
        /// </summary>
        private GFAsyncTask EnterContext( uint aContextUid, uint aTransitionId, object userData, GFMasterAsyncTask aContextLeaveTask)
        {
            mCurrentContextLeaveTask = aContextLeaveTask;
            mCurrentContextUid = aContextUid;
			mCurrentContext = GetOrCreate( aContextUid );
			mCurrentContext.UserData = userData;
            // Removes the uid that PrepareTransition enqueued for this enter; both sides keep the
            // same order.
            mPendingContextUidQueue.Dequeue();            
            
            return mCurrentContext.PushEnterActionRequest( aTransitionId );
        }

        /// <summary>
        /// Assumes a current context exists. PrepareTransition and RequestContextEnd queue this
        /// step only when mFinalContextUid is non-zero.
        /// </summary>
        private GFAsyncTask LeaveCurrentContext()
        {
            return mCurrentContext.PushLeaveActionRequest();
        }

        /// <summary>
        /// Ends the leave of the current context. If no enter is still pending, it also queues the
        /// navigation leave and the focus-node deactivation, and resets the session state.
        /// </summary>
        private void PostLeaveCurrentContext()
        {
            mPreviousContextUid = mCurrentContextUid;

            mCurrentContextUid = 0;
			mCurrentContext.UserData = null;
			mCurrentContext = null;

            // tell upper managers that the previous context leave time is over.
            mCurrentContextLeaveTask.TerminateTask( true );
            mCurrentContextLeaveTask = null;

            // Zero pending means no further transition was requested, for example after
            // RequestContextEnd, so the navigation session ends here.
            if ( PendingContextTransitionCount == 0 )
            {
                mTaskQueue.PushTaskRequest( mLeaveNavigationTaskExecutor );

                // The deactivate task is queued after the navigation leave, added to the shared
                // group, and the group is then closed and dropped.
                mLeaveNavigationContextTask.AddTask( mTaskQueue.PushTaskRequest( mDeactivateFocusPriorityNodeTaskExecutor ) );
                mLeaveNavigationContextTask.CreationDone();
                mLeaveNavigationContextTask = null;

                mPendingNavigationContextStatus = GFContextEnterStatus.eNotEntered;
                // Clearing the history and the previous uid makes the next session start with no
                // back targets.
                mNavigationStack.Clear();
                mPreviousContextUid = 0;
            }
        }


        /*
         * Request sub mgrs to unfocus ( remove focus from them ).
         */
        private GFAsyncTask UnfocusManager()
        {
            // Raises the transition queue's pause counter. The resume step queued by FocusManager
            // lowers it again.
            mTaskQueue.IncrementPauseCounter();

            mFocusTaskQueue.PushTaskRequest( mUnfocusCurrentContextTaskExecutor );

            return mFocusTaskQueue.PushTaskRequest( mUnfocusNavigationContextTaskExecutor );
        }

        /*
         * Request sub mgrs to focus ( give focus back to them ).
         */
        private GFAsyncTask FocusManager()
        {
            // Refocuses in the reverse order of UnfocusManager: the navigation context first, then
            // the current context, then transitions resume.
            mFocusTaskQueue.PushTaskRequest( mFocusNavigationContextTaskExecutor );
            mFocusTaskQueue.PushTaskRequest( mFocusCurrentContextTaskExecutor );

            return mFocusTaskQueue.PushTaskRequest( mResumeTaskQueueTaskExecutor );
        }

        /*
         * Pop action : Focus --> UnFocus
         */
        private GFAsyncTask UnfocusCurrentContext()
        {
            // Unfocuses only an active current context; otherwise it completes at once and leaves
            // the flag untouched.
            GFAsyncTask task = AsyncTaskMgr.DoneInstance;

            if ( mCurrentContext != null && mCurrentContext.IsActive )
            {
                task = mCurrentContext.PushUnfocusActionRequest();
                mMustFocusCurrentContext = true;
            }

            return task;
        }

        /*
         * Push action : UnFocus --> Focus
         */
        private GFAsyncTask FocusCurrentContext()
        {
            // The flag is cleared whether or not a focus action was pushed, so each unfocus is
            // matched by at most one focus.
            GFAsyncTask task = mMustFocusCurrentContext ? mCurrentContext.PushFocusActionRequest() : AsyncTaskMgr.DoneInstance;
            mMustFocusCurrentContext = false;

            return task;
        }

        private GFAsyncTask EnterNavigationContext()
        {
            // Without a registered navigation context, entering and leaving complete immediately.
            return ( mNavigationContextUid != 0 ) ? GetOrCreate( mNavigationContextUid ).PushEnterActionRequest( 0 ) : AsyncTaskMgr.DoneInstance;
        }

        private GFAsyncTask LeaveNavigationContext()
        {
            return ( mNavigationContextUid != 0 ) ? GetOrCreate( mNavigationContextUid ).PushLeaveActionRequest() : AsyncTaskMgr.DoneInstance;
        }

        /*
         * Pop action : Focus --> UnFocus
         */
        private GFAsyncTask UnfocusNavigationContext()
        {
            // Builds the navigation context if needed, and unfocuses it only when active,
            // recording that it must be refocused.
            GFAsyncTask task = AsyncTaskMgr.DoneInstance;

            if ( mNavigationContextUid != 0 )
            {
                GFContext navigationContext = GetOrCreate( mNavigationContextUid );

                if ( navigationContext.IsActive )
                {
                    task = navigationContext.PushUnfocusActionRequest();
                    mMustFocusNavigationContext = true;
                }
            }
            return task;
        }

        /*
         * Push action : UnFocus --> Focus
         */
        private GFAsyncTask FocusNavigationContext()
        {
            // Refocuses the navigation context only if UnfocusNavigationContext actually unfocused
            // it.
            GFAsyncTask task = mMustFocusNavigationContext ? GetOrCreate( mNavigationContextUid ).PushFocusActionRequest() : AsyncTaskMgr.DoneInstance;
            mMustFocusNavigationContext = false;

            return task;
        }


        /// <summary>
        /// Ties the generic priority node to this manager: pausing the node unfocuses the manager's
        /// contexts, and resuming refocuses them.
        /// </summary>
        private class FocusAsyncPriorityNode : GFAsyncPriorityNode
        {
            private GFContextMgr mOwner = null;

            public FocusAsyncPriorityNode( GFContextMgr aOwner )
                : base( aOwner.AsyncTaskMgr )
            {
                mOwner = aOwner;
            }

            protected override GFAsyncTask Pause()
            {
                return mOwner.UnfocusManager();
            }

            protected override GFAsyncTask Resume()
            {
				return mOwner.FocusManager();
            }
        }

		/// <summary>
		/// Lets the base factory reach the manager's protected CreateContext through its ContextMgr
		/// reference.
		/// </summary>
		private class ContextFactory : GFContextFactory
		{
			public ContextFactory( GFContextMgr aOwner ) : base( aOwner )
			{}

			protected override GFContext CreateContext( uint aContextUid )
			{
				return ContextMgr.CreateContext( aContextUid );
			}
		}

        /// <summary>
        /// Receives each transition, back transition and end request before any of them is
        /// processed. aShouldSaveToHistory carries the push-to-stack flag.
        /// </summary>
        public interface IClassEventHandler 
        {
            void OnRequestContextTransition( GFContextMgr aContextMgr, uint aContextUid, uint aTransitionId, bool aShouldSaveToHistory );

            void OnRequestContextBackTransition( GFContextMgr aContextMgr, uint aContextUid, uint aTransitionId );

            void OnRequestContextEnd( GFContextMgr aContextMgr );
        }
        #endregion
    }
}
