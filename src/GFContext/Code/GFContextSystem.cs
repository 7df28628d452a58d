/*
 * Holds the context managers, one per concrete type, and runs a session over them. StartSession
 * moves from idle to active and requests the entry point's first context. TerminateSession
 * switches to shutting down and queues three steps: ending every manager's contexts, unloading
 * (which completes immediately), and finally returning to idle while completing the session task.
 * UpdateSession advances this system's async task manager by one frame.
 */
using System;
using System.Collections.Generic;
using GFAsyncLib;


namespace GFContextLib {
	
	public class GFContextSystem {
		
		#region inner classes
		
		/// <summary>
		/// Each of the three nested executors forwards to one private shutdown step, so the steps
		/// can be queued in order on mTaskQueue.
		/// </summary>
		private class LeaveAllContextsTaskExecutor : GFAsyncTaskExecutor {
			
			private GFContextSystem mOwner = null;
			
			public LeaveAllContextsTaskExecutor( GFContextSystem aOwner ) : base( aOwner.AsyncTaskMgr )
			{
				mOwner = aOwner;
			}
			
			protected override GFAsyncTask Execute()
			{
				return mOwner.OnLeaveAllContextsTaskExecute();
			}
		}
		
		private class UnloadAllContextsTaskExecutor : GFAsyncTaskExecutor {
			
			private GFContextSystem mOwner = null;
			
			public UnloadAllContextsTaskExecutor( GFContextSystem aOwner ) : base( aOwner.AsyncTaskMgr )
			{
				mOwner = aOwner;
			}
			
			protected override GFAsyncTask Execute()
			{
				return mOwner.OnUnloadAllContextsTaskExecute();
			}
		}
		
		private class PostTerminateSessionTaskExecutor : GFAsyncTaskExecutor {
			
			private GFContextSystem mOwner = null;
			
			public PostTerminateSessionTaskExecutor( GFContextSystem aOwner ) : base( aOwner.AsyncTaskMgr )
			{
				mOwner = aOwner;
			}
			
			protected override GFAsyncTask Execute()
			{
				return mOwner.OnPostTerminateSessionTaskExecute();
			}
		}
		
		/// <summary>
		/// Manager type and context uid requested when the session starts.
		/// </summary>
		private class EntryPoint {
			public Type initialContextMgrType;
			public uint mInitialContextUid;
			
			public EntryPoint( Type initialContextMgrType, uint aInitialContextUid ) {
				this.initialContextMgrType = initialContextMgrType;
				mInitialContextUid = aInitialContextUid;
			}
		};
		
		#endregion
		
		/// <summary>
		/// Returned by StartSession and terminated only by the last shutdown step, so it spans the
		/// whole session.
		/// </summary>
		GFMasterAsyncTask mSessionTask = null;
		
		/// <summary>
		/// Keyed by the manager's runtime type. GetContextMgr looks managers up by type, and the
		/// uid argument of AddContextMgr is not used as a key.
		/// </summary>
		Dictionary<Type, GFContextMgr> mContextMgrMap = new Dictionary<Type, GFContextMgr>();
		GFContextSystem.EntryPoint mEntryPoint = null;
		/// <summary>
		/// Changes only from eIdle to eActive, then to eShuttingDown, then back to eIdle. Managers
		/// read it to refuse transitions during shutdown.
		/// </summary>
		GFContextSystemStatus mStatus = GFContextSystemStatus.eIdle;
		
		GFAsyncTaskQueue mTaskQueue = null;
		GFAsyncTaskMgr mAsyncTaskMgr = new GFAsyncTaskMgr();
		
		GFContextSystem.LeaveAllContextsTaskExecutor mLeaveAllContextsTaskExecutor;
		GFContextSystem.UnloadAllContextsTaskExecutor mUnloadAllContextsTaskExecutor;
		GFContextSystem.PostTerminateSessionTaskExecutor mPostTerminateSessionTaskExecutor;
		
		#region public methods
		
		public GFContextSystem() {
			mTaskQueue = new GFAsyncTaskQueue( AsyncTaskMgr );
			mLeaveAllContextsTaskExecutor = new GFContextSystem.LeaveAllContextsTaskExecutor( this );
			mUnloadAllContextsTaskExecutor = new GFContextSystem.UnloadAllContextsTaskExecutor( this );
			mPostTerminateSessionTaskExecutor = new GFContextSystem.PostTerminateSessionTaskExecutor( this );
		}
		
		/// <summary>
		/// Managers can be added only while idle, and each manager can join only one system. A
		/// second manager of the same concrete type throws.
		/// </summary>
		public void AddContextMgr( uint aContextMgrUid, GFContextMgr aContextMgr ) {
			
			if ( aContextMgr == null ) {
				throw new ArgumentNullException( "aContextMgr" );
			}
			
			if ( mStatus != GFContextSystemStatus.eIdle ) {
				throw new InvalidOperationException( "Context system must be idle to add a context manager." );
			}
			
			if ( aContextMgr.mContextSystem != null ) {
				throw new InvalidOperationException( "Context manager already belongs to a context system." );
			}
			
			if ( mContextMgrMap.ContainsKey( aContextMgr.GetType() ) ) {
				throw new ArgumentException( "Context manager uid is already used.", "aContextMgrUid" );
			}
			
			mContextMgrMap[ aContextMgr.GetType() ] = aContextMgr;
			aContextMgr.mContextSystem = this;
		}
		
		/// <summary>
		/// The manager type must already be added; the context uid is not checked here.
		/// </summary>
		public void SetEntryPoint<CtxMgrT>( uint aInitialContextUid ) {
			Type ctxMgrType = typeof( CtxMgrT );
			
			if ( mStatus != GFContextSystemStatus.eIdle ) {
				throw new InvalidOperationException( "Context system must be idle to set the entry point." );
			}
			
			if ( !mContextMgrMap.ContainsKey( ctxMgrType ) ) {
				throw new ArgumentException( "Context manager was not added to this object.", "aInitialContextMgrUid" );
			}
			
			mEntryPoint = new GFContextSystem.EntryPoint( ctxMgrType, aInitialContextUid );
		}
		
		/// <summary>
		/// Requires idle status and an entry point. The first transition uses the defaults, so it
		/// is pushed onto that manager's navigation stack.
		/// </summary>
		public GFAsyncTask StartSession() {
			
			if ( mStatus != GFContextSystemStatus.eIdle ) {
				throw new InvalidOperationException( "Context system must be idle to be started." );
			}
			
			if ( mEntryPoint == null ) {
				throw new InvalidOperationException( "No context entry point was specified. Did you call SetEntryPoint() ?" );
			}
			
			// Status becomes active before the first request, because the manager reads it to
			// decide whether to queue the transition.
			mStatus = GFContextSystemStatus.eActive;
			mSessionTask = new GFMasterAsyncTask( AsyncTaskMgr );
			
			GetContextMgr( mEntryPoint.initialContextMgrType ).RequestContextTransition( mEntryPoint.mInitialContextUid );
			
			return mSessionTask;
		}
		
		/// <summary>
		/// Runs one frame of this system's task manager; queued session and shutdown steps advance
		/// only through these calls.
		/// </summary>
		public void UpdateSession( float aFrameDuration ) {
			mAsyncTaskMgr.RunFrame( aFrameDuration );
		}
		
		/// <summary>
		/// Only an active session can be terminated; calling it again during shutdown throws.
		/// </summary>
		public void TerminateSession() {
			
			if ( mStatus != GFContextSystemStatus.eActive ) {
				throw new InvalidOperationException( "No active session." );
			}
			
			// Set before queuing, so transition requests made from now on return empty
			// transitions.
			mStatus = GFContextSystemStatus.eShuttingDown;
			
			// The queue runs the steps in order: leave everything, unload, then return to idle.
			mTaskQueue.PushTaskRequest( mLeaveAllContextsTaskExecutor );
			mTaskQueue.PushTaskRequest( mUnloadAllContextsTaskExecutor );
			mTaskQueue.PushTaskRequest( mPostTerminateSessionTaskExecutor );
		}
		
		public GFContextMgr GetContextMgr<CtxMgrT>() {
			
			return GetContextMgr( typeof( CtxMgrT ) );
		}
		
		/// <summary>
		/// Throws for any type that was not added through AddContextMgr.
		/// </summary>
		public GFContextMgr GetContextMgr( Type ctxMgrType ) {
			
			if ( !mContextMgrMap.ContainsKey( ctxMgrType ) ) {
				throw new ArgumentException( "Invalid context manager uid", "aContextMgrUid" );
			}
			
			return mContextMgrMap[ ctxMgrType ];
		}
		
		public GFContextSystemStatus Status { get { return mStatus; } }
		
		public GFAsyncTaskMgr AsyncTaskMgr { get { return mAsyncTaskMgr; } }
		
		public GFRunnableMgr RunnableMgr { get { return AsyncTaskMgr.RunnableMgr; } }
		
		#endregion
		
		#region private methods
		
		/// <summary>
		/// Asks every manager to end its context and returns one group holding all of their end
		/// tasks, closed with CreationDone.
		/// </summary>
		private GFAsyncTask OnLeaveAllContextsTaskExecute() {
			GFAsyncTaskGroup taskGroup = new GFAsyncTaskGroup( AsyncTaskMgr );
			
			foreach ( var contextMgr in mContextMgrMap.Values ) {
				taskGroup.AddTask( contextMgr.RequestContextEnd() );
			}
			
			taskGroup.CreationDone();
			
			return taskGroup;
		}
		
		private GFAsyncTask OnUnloadAllContextsTaskExecute() {
			return AsyncTaskMgr.DoneInstance;
		}
		
		/// <summary>
		/// Last shutdown step: the system becomes idle again, so it can be reconfigured or
		/// restarted, and the session task completes with true.
		/// </summary>
		private GFAsyncTask OnPostTerminateSessionTaskExecute() {
			mStatus = GFContextSystemStatus.eIdle;
			mSessionTask.TerminateTask( true );
			return AsyncTaskMgr.DoneInstance;
		}
		#endregion
	}
}
