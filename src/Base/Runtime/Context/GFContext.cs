/*
 * Tracks a context's load, enter and focus states and changes them only through queued
 * asynchronous actions. Each Push request records the status the context will have once the queue
 * drains, then enqueues an action executor: load, unload, enter and leave go on the default queue,
 * while focus and unfocus go on a separate focus queue. When an executor runs, it checks and
 * advances the current status and runs that action's scheduler. The scheduler holds the component
 * executors and dependencies registered while unloaded, and the executor's task finishes when the
 * scheduler's task reports a change. A static handler, if set, hears the start and end of every
 * action.
 */
namespace GFContextLib {
using System;
using GFAsyncLib;

public class GFContext : IDisposable {
	/// <summary>
	/// Creates one scheduler per GFContextAction value, indexed by the value cast to uint. The
	/// array is sized by the number of values, so the enum values must run from zero without gaps.
	/// Every last-pending task starts as the manager's DoneInstance, so the IfNecessary methods
	/// return a finished task before any request is made.
	/// </summary>
	public GFContext(GFAsyncTaskMgr aAsyncTaskMgr) {
		mAsyncTaskMgr= aAsyncTaskMgr;
		mDefaultTaskQueue= new GFAsyncTaskQueue(aAsyncTaskMgr);
		mFocusTaskQueue= new GFAsyncTaskQueue(aAsyncTaskMgr);
		foreach(GFContextAction vAction in Enum.GetValues(typeof(GFContextAction))) {
			mTaskSchedulerArray[(uint)vAction]= new GFAsyncTaskScheduler(AsyncTaskMgr);
		}
		mLastPendingLoadTask= AsyncTaskMgr.DoneInstance;
		mLastPendingUnloadTask= AsyncTaskMgr.DoneInstance;
		mLastPendingEnterTask= AsyncTaskMgr.DoneInstance;
		mLastPendingLeaveTask= AsyncTaskMgr.DoneInstance;
		mLastPendingUnfocusTask= AsyncTaskMgr.DoneInstance;
		mLastPendingFocusTask= AsyncTaskMgr.DoneInstance;
	}

	public virtual void Dispose() {
	}

	public GFContextLoadStatus LoadStatus { get { return mLoadStatus; } }

	public GFContextEnterStatus EnterStatus { get { return mEnterStatus; } }

	public GFContextFocusStatus FocusStatus { get { return mFocusStatus; } }

	/// <summary>
	/// True from the start of an enter until a leave has finished; eNotEntered is the only inactive
	/// state.
	/// </summary>
	public bool IsActive { get { return mEnterStatus == GFContextEnterStatus.eEntering || mEnterStatus == GFContextEnterStatus.eEntered || mEnterStatus == GFContextEnterStatus.eLeaving; } }

	public uint TransitionId { get { return mTransitionId; } }

	public GFContextMgr ContextMgr { get { return mContextMgr; } }

	/// <summary>
	/// Null until a manager has been assigned to mContextMgr.
	/// </summary>
	public GFContextSystem ContextSystem { get { return ContextMgr != null ? ContextMgr.ContextSystem : null; } }

	public GFAsyncTaskMgr AsyncTaskMgr { get { return mAsyncTaskMgr; } }

	public virtual string Name { get { return GetType().Name; } }

	public object UserData { get; set; }

	/// <summary>
	/// Write-only and static, so one handler serves every context instance.
	/// </summary>
	public static IClassEventHandler ClassEventHandler { set { msClassEventHandler= value; } }

	public void AddContextComponent(GFContextComponent aContextComponent) {
		aContextComponent.AttachToContext(this);
	}

	/// <summary>
	/// Makes aSecond's start of the action wait for aFirst to finish the whole action. The
	/// overloads that take a task uid narrow either side to one specific task of that component.
	/// </summary>
	public void AddContextComponentDependency(GFContextAction aAction, GFContextComponent aFirst, GFContextComponent aSecond) {
		VerifyCanAddDependency(aAction, aFirst, aSecond);

		GFAsyncTaskExecutor vFirstTaskExecutor= aFirst.GetActionDoneTaskExecutor(aAction);
		GFAsyncTaskExecutor vSecondTaskExecutor= aSecond.GetStartActionTaskExecutor(aAction);
		AddTaskExecutorDependency(aAction, vFirstTaskExecutor, vSecondTaskExecutor);
	}

	public void AddContextComponentDependency(GFContextAction aAction, GFContextComponent aFirst, uint aFirstTaskUid, GFContextComponent aSecond) {
		VerifyCanAddDependency(aAction, aFirst, aSecond);

		GFAsyncTaskExecutor vFirstTaskExecutor= aFirst.GetActionTaskExecutor(aAction, aFirstTaskUid);
		GFAsyncTaskExecutor vSecondTaskExecutor= aSecond.GetStartActionTaskExecutor(aAction);
		AddTaskExecutorDependency(aAction, vFirstTaskExecutor, vSecondTaskExecutor);
	}

	public void AddContextComponentDependency(GFContextAction aAction, GFContextComponent aFirst, GFContextComponent aSecond, uint aSecondTaskUid) {
		VerifyCanAddDependency(aAction, aFirst, aSecond);

		GFAsyncTaskExecutor vFirstTaskExecutor= aFirst.GetActionDoneTaskExecutor(aAction);
		GFAsyncTaskExecutor vSecondTaskExecutor= aSecond.GetActionTaskExecutor(aAction, aSecondTaskUid);
		AddTaskExecutorDependency(aAction, vFirstTaskExecutor, vSecondTaskExecutor);
	}

	public void AddContextComponentDependency(GFContextAction aAction, GFContextComponent aFirst, uint aFirstTaskUid, GFContextComponent aSecond, uint aSecondTaskUid) {
		VerifyCanAddDependency(aAction, aFirst, aSecond);

		GFAsyncTaskExecutor vFirstTaskExecutor= aFirst.GetActionTaskExecutor(aAction, aFirstTaskUid);
		GFAsyncTaskExecutor vSecondTaskExecutor= aSecond.GetActionTaskExecutor(aAction, aSecondTaskUid);
		AddTaskExecutorDependency(aAction, vFirstTaskExecutor, vSecondTaskExecutor);
	}

	/// <summary>
	/// The pending status is set immediately, so IfNecessary calls made before this task runs
	/// already see the load as requested.
	/// </summary>
	internal GFAsyncTask PushLoadActionRequest() {
		mPendingLoadStatus= GFContextLoadStatus.eLoaded;
		mLastPendingLoadTask= mDefaultTaskQueue.PushTaskRequest(new LoadActionTaskExecutor(this));
		return mLastPendingLoadTask;
	}

	internal GFAsyncTask PushUnloadActionRequest() {
		mPendingLoadStatus= GFContextLoadStatus.eNotLoaded;
		mLastPendingUnloadTask= mDefaultTaskQueue.PushTaskRequest(new UnloadActionTaskExecutor(this));
		return mLastPendingUnloadTask;
	}

	/// <summary>
	/// If no load is pending, one is queued first on the same queue, so the enter's status check
	/// finds eLoaded. For example, entering a fresh context queues load and then enter.
	/// </summary>
	internal GFAsyncTask PushEnterActionRequest(uint aTransitionId) {
		if (mPendingLoadStatus == GFContextLoadStatus.eNotLoaded) {
			PushLoadActionRequest();
		}
		mPendingEnterStatus= GFContextEnterStatus.eEntered;
		mLastPendingEnterTask= mDefaultTaskQueue.PushTaskRequest(new EnterActionTaskExecutor(this, aTransitionId));
		return mLastPendingEnterTask;
	}

	internal GFAsyncTask PushLeaveActionRequest() {
		mPendingEnterStatus= GFContextEnterStatus.eNotEntered;
		mLastPendingLeaveTask= mDefaultTaskQueue.PushTaskRequest(new LeaveActionTaskExecutor(this));
		return mLastPendingLeaveTask;
	}

	/// <summary>
	/// Focus actions use their own queue, so they are not held back by the pause counter that
	/// unfocus raises on the default queue.
	/// </summary>
	internal GFAsyncTask PushUnfocusActionRequest() {
		mPendingFocusStatus= GFContextFocusStatus.eUnfocused;
		mLastPendingUnfocusTask= mFocusTaskQueue.PushTaskRequest(new UnfocusActionTaskExecutor(this));
		return mLastPendingUnfocusTask;
	}

	internal GFAsyncTask PushFocusActionRequest() {
		mPendingFocusStatus= GFContextFocusStatus.eFocused;
		mLastPendingFocusTask= mFocusTaskQueue.PushTaskRequest(new FocusActionTaskExecutor(this));
		return mLastPendingFocusTask;
	}

	/// <summary>
	/// Compares the pending status, not the current one. After PushLoadActionRequest, a repeat call
	/// returns the same queued task instead of queuing a second load.
	/// </summary>
	internal GFAsyncTask PushLoadActionRequestIfNecessary() {
		return mPendingLoadStatus != GFContextLoadStatus.eLoaded ? PushLoadActionRequest() : mLastPendingLoadTask;
	}

	internal GFAsyncTask PushUnloadActionRequestIfNecessary() {
		return mPendingLoadStatus != GFContextLoadStatus.eNotLoaded ? PushUnloadActionRequest() : mLastPendingUnloadTask;
	}

	/// <summary>
	/// Both current statuses must equal the expected pair, or InvalidOperationException is thrown
	/// and nothing changes.
	/// </summary>
	private void UpdateLoadStatus(GFContextLoadStatus aLoadStatus, GFContextEnterStatus aEnterStatus, GFContextLoadStatus aNewLoadStatus) {
		CheckStatus(aLoadStatus, aEnterStatus);
		mLoadStatus= aNewLoadStatus;
	}

	private void UpdateEnterStatus(GFContextLoadStatus aLoadStatus, GFContextEnterStatus aEnterStatus, GFContextEnterStatus aNewEnterStatus) {
		CheckStatus(aLoadStatus, aEnterStatus);
		mEnterStatus= aNewEnterStatus;
	}

	private void UpdateFocusStatus(GFContextFocusStatus aFocusStatus, GFContextFocusStatus aNewFocusStatus) {
		if (mFocusStatus != aFocusStatus) {
			throw new InvalidOperationException("Focus status is incorrect.");
		}
		mFocusStatus= aNewFocusStatus;
	}

	private void CheckStatus(GFContextLoadStatus aLoadStatus, GFContextEnterStatus aEnterStatus) {
		if (mLoadStatus != aLoadStatus) {
			throw new InvalidOperationException("Load status is incorrect.");
		}
		if (mEnterStatus != aEnterStatus) {
			throw new InvalidOperationException("Enter status is incorrect.");
		}
	}

	/// <summary>
	/// Component executors may only be registered while the context is both unloaded and not
	/// entered.
	/// </summary>
	internal void AddTaskExecutor(GFContextAction aAction, GFAsyncTaskExecutor aTaskExecutor) {
		CheckStatus(GFContextLoadStatus.eNotLoaded, GFContextEnterStatus.eNotEntered);
		mTaskSchedulerArray[(uint)aAction].AddTaskExecutor(aTaskExecutor);
	}

	/// <summary>
	/// Performs no status check itself; the public overloads check through VerifyCanAddDependency
	/// first.
	/// </summary>
	internal void AddTaskExecutorDependency(GFContextAction aAction, GFAsyncTaskExecutor aFirst, GFAsyncTaskExecutor aSecond) {
		mTaskSchedulerArray[(uint)aAction].AddDependency(aFirst, aSecond);
	}

	/// <summary>
	/// Null components throw ArgumentNullException. The same component on both sides, or a context
	/// that is not unloaded, throws InvalidCastException. Only the load status is checked here, not
	/// the enter status.
	/// </summary>
	private void VerifyCanAddDependency(GFContextAction aAction, GFContextComponent aFirst, GFContextComponent aSecond) {
		if (aFirst == null) {
			throw new ArgumentNullException("aFirst");
		}
		if (aSecond == null) {
			throw new ArgumentNullException("aSecond");
		}
		if (ReferenceEquals(aFirst, aSecond)) {
			throw new InvalidCastException("Components must be different");
		}
		if (LoadStatus != GFContextLoadStatus.eNotLoaded) {
			throw new InvalidCastException("Load status is incorrect.");
		}
	}

	/// <summary>
	/// Template for every action. The subclass supplies the status change before and after, and
	/// this class runs the scheduler and reports completion.
	/// </summary>
	private abstract class ContextActionExecutor : GFAsyncTaskExecutor {
		public ContextActionExecutor(GFContext aContext, GFContextAction aAction) : base(aContext.AsyncTaskMgr) {
			mContext= aContext;
			mAction= aAction;
			mEventHandler= new EventHandler(this);
		}

		/// <summary>
		/// OnPreAction runs before the scheduler, so a failed status check throws before any
		/// component work starts. The returned master task is what the queue waits on, and it stays
		/// open until OnTaskDone terminates it.
		/// </summary>
		protected sealed override GFAsyncTask Execute() {
			if (msClassEventHandler != null) {
				msClassEventHandler.OnActionStart(mContext, mAction);
			}

			OnPreAction();
			GFAsyncTask vAsyncTask= mContext.mTaskSchedulerArray[(uint)mAction].ExecuteTask();
			vAsyncTask.AddEventHandler(mEventHandler);

			mClientTask= new GFMasterAsyncTask(AsyncTaskMgr);
			return mClientTask;
		}

		protected abstract void OnPreAction();
		protected abstract void OnPostAction();

		/// <summary>
		/// The final status is written before the client task is terminated, so anything waiting on
		/// the queued task sees the completed status. The notification comes last.
		/// </summary>
		private void OnTaskDone() {
			OnPostAction();

			mClientTask.TerminateTask(true);
			mClientTask= null;

			if (msClassEventHandler != null) {
				msClassEventHandler.OnActionDone(mContext, mAction);
			}
		}

		/// <summary>
		/// Treats any status change of the scheduler's task as completion; it does not inspect
		/// aTask.
		/// </summary>
		private class EventHandler : GFAsyncTask.IEventHandler {
			public EventHandler(ContextActionExecutor aOwner) {
				mOwner= aOwner;
			}

			public void OnTaskStatusChanged(GFAsyncTask aTask) {
				mOwner.OnTaskDone();
			}

			private ContextActionExecutor mOwner;
		}

		protected GFContext mContext;
		private GFContextAction mAction;
		private GFMasterAsyncTask mClientTask;
		private EventHandler mEventHandler;
	}

	private class LoadActionTaskExecutor : ContextActionExecutor {
		public LoadActionTaskExecutor(GFContext aContext) : base(aContext, GFContextAction.eLoad) {
		}
		/// <summary>
		/// Requires the context to be unloaded and not entered; the post step sets eLoaded without
		/// rechecking.
		/// </summary>
		protected override void OnPreAction() {
			mContext.UpdateLoadStatus(GFContextLoadStatus.eNotLoaded, GFContextEnterStatus.eNotEntered, GFContextLoadStatus.eLoading);
		}
		protected override void OnPostAction() {
			mContext.mLoadStatus= GFContextLoadStatus.eLoaded;
		}
	}

	private class UnloadActionTaskExecutor : ContextActionExecutor {
		public UnloadActionTaskExecutor(GFContext aContext) : base(aContext, GFContextAction.eUnload) {
		}
		/// <summary>
		/// Unloading is only allowed after a leave has completed, since the enter status must be
		/// eNotEntered.
		/// </summary>
		protected override void OnPreAction() {
			mContext.UpdateLoadStatus(GFContextLoadStatus.eLoaded, GFContextEnterStatus.eNotEntered, GFContextLoadStatus.eUnloading);
		}
		protected override void OnPostAction() {
			mContext.mLoadStatus= GFContextLoadStatus.eNotLoaded;
		}
	}

	private class EnterActionTaskExecutor : ContextActionExecutor {
		public EnterActionTaskExecutor(GFContext aContext, uint aTransitionId) : base(aContext, GFContextAction.eEnter) {
			mTransitionId= aTransitionId;
		}
		/// <summary>
		/// The transition id becomes visible through TransitionId as soon as entering starts, not
		/// only once it has finished.
		/// </summary>
		protected override void OnPreAction() {
			mContext.UpdateEnterStatus(GFContextLoadStatus.eLoaded, GFContextEnterStatus.eNotEntered, GFContextEnterStatus.eEntering);
			mContext.mTransitionId= mTransitionId;
		}
		protected override void OnPostAction() {
			mContext.mEnterStatus= GFContextEnterStatus.eEntered;
		}

		private uint mTransitionId;
	}

	private class LeaveActionTaskExecutor : ContextActionExecutor {
		public LeaveActionTaskExecutor(GFContext aContext) : base(aContext, GFContextAction.eLeave) {
		}
		protected override void OnPreAction() {
			mContext.UpdateEnterStatus(GFContextLoadStatus.eLoaded, GFContextEnterStatus.eEntered, GFContextEnterStatus.eLeaving);
		}
		/// <summary>
		/// Clears the transition id to 0 once leaving finishes, so a left context reports 0.
		/// </summary>
		protected override void OnPostAction() {
			mContext.mEnterStatus= GFContextEnterStatus.eNotEntered;
			mContext.mTransitionId= 0;
		}
	}

	private class UnfocusActionTaskExecutor : ContextActionExecutor {
		public UnfocusActionTaskExecutor(GFContext aContext) : base(aContext, GFContextAction.eUnfocus) {
		}
		/// <summary>
		/// Raises the default queue's pause counter as unfocus starts. The counter is lowered only
		/// when a later focus completes, so default-queue actions stay held while the context is
		/// unfocused.
		/// </summary>
		protected override void OnPreAction() {
			mContext.mDefaultTaskQueue.IncrementPauseCounter();
			mContext.UpdateFocusStatus(GFContextFocusStatus.eFocused, GFContextFocusStatus.eUnfocusing);
		}
		protected override void OnPostAction() {
			mContext.mFocusStatus= GFContextFocusStatus.eUnfocused;
		}
	}

	private class FocusActionTaskExecutor : ContextActionExecutor {
		public FocusActionTaskExecutor(GFContext aContext) : base(aContext, GFContextAction.eFocus) {
		}
		protected override void OnPreAction() {
			mContext.UpdateFocusStatus(GFContextFocusStatus.eUnfocused, GFContextFocusStatus.eFocusing);
		}
		/// <summary>
		/// The status is set to eFocused before the pause counter drops.
		/// </summary>
		protected override void OnPostAction() {
			mContext.mFocusStatus= GFContextFocusStatus.eFocused;
			mContext.mDefaultTaskQueue.DecrementPauseCounter();
		}
	}

	/// <summary>
	/// Receives OnActionStart before the status check and OnActionDone after the final status is
	/// set, for every context and action.
	/// </summary>
	public interface IClassEventHandler {
		void OnActionStart(GFContext aContext, GFContextAction aAction);
		void OnActionDone(GFContext aContext, GFContextAction aAction);
	}

	/// <summary>
	/// Current statuses change only while an action executes.
	/// </summary>
	private GFContextLoadStatus mLoadStatus;
	private GFContextEnterStatus mEnterStatus;
	private GFContextFocusStatus mFocusStatus;
	/// <summary>
	/// The status expected once every queued request has run; the Push methods set it when a
	/// request is queued.
	/// </summary>
	private GFContextLoadStatus mPendingLoadStatus;
	private GFContextEnterStatus mPendingEnterStatus;
	private GFContextFocusStatus mPendingFocusStatus;

	/// <summary>
	/// Internal, so the manager can assign itself.
	/// </summary>
	internal GFContextMgr mContextMgr;

	private GFAsyncTaskMgr mAsyncTaskMgr;
	private uint mTransitionId;
	private GFAsyncTaskQueue mDefaultTaskQueue;
	private GFAsyncTaskQueue mFocusTaskQueue;
	/// <summary>
	/// Each holds the task of the most recent request of its kind, or DoneInstance if none has been
	/// made.
	/// </summary>
	private GFAsyncTask mLastPendingLoadTask;
	private GFAsyncTask mLastPendingUnloadTask;
	private GFAsyncTask mLastPendingEnterTask;
	private GFAsyncTask mLastPendingLeaveTask;
	private GFAsyncTask mLastPendingUnfocusTask;
	private GFAsyncTask mLastPendingFocusTask;
	private GFAsyncTaskScheduler[] mTaskSchedulerArray= new GFAsyncTaskScheduler[Enum.GetValues(typeof(GFContextAction)).Length];
	private static IClassEventHandler msClassEventHandler;
}
}
