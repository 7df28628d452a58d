using System;
using System.Collections.Generic;

/*! \file 
 * \brief File contains GFAsyncLib::GFAsyncTask class and associated types.
 * 
 * \sa GFAsyncLib::GFAsyncTask
 */

namespace GFAsyncLib
{
/*! \brief Concrete class that represents a task.
 * 
 * A task is an object that implements an asynchronous operation point, 
 * it can be used to tell if an operation is done, or define behavior after its fulfillment.
 * 
 * GFAsyncLib::GFAsyncTask::Status is a value that represents the current status of a task. 
 * The possible values are:
 * - If Active: incomplete task, task not terminated
 * - If Done: complete and successful task
 * - If Failed: terminated task, but did not complete successfully
 * 
 * GFAsyncLib::GFAsyncTask objects are complete on their own,
 * when created they are given a termination status that represents if they were created
 * as already Done or Failed, but still cannot be changed afterwards when Active. 
 * This family of classes is meant to be inherited and re-implemented. 
 * As so you can modify their behavior during Active phase, 
 * and change their status to either Done or Failed when you feel like doing so. 
 * In other words you can append the right behavior after construction and 
 * perform a termination phase afterwards.
 * Another important aspect is that when a GFAsyncLib::GFAsyncTask notifies an event handler, 
 * the event is the same for both Done and Failed status changes.
 * Therefore, inheritors are responsible to notify the user when the final task status is Failed.
 * 
 * \sa GFAsyncLib::GFMasterAsyncTask, GFAsyncLib::GFAsyncTaskExecutor, GFAsyncLib::GFAsyncLib::GFAsyncTaskMgr
 */
	public class GFAsyncTask
	{
		/*! \brief Enumerated type that designates the task status.
		 */		
		public enum Status 
		{ 
			eActive = 0, ///< Designates an active task. A complete task with no termination. 
			eDone, ///< Designates a termination of a task. A terminated task that completed successfully.
			eFailed ///< Designates a termination of a task. A terminated task that did not complete successfully.
		};
		
		/*! \brief Interface that designates a disposable event for task status information.
		 */		
		public interface IEventHandler
		{
			///< Notifies that the status of a task has changed.
			void OnTaskStatusChanged (GFAsyncTask aTask);
		}
		
		/*! \brief Ease-of-access getter to know the current status of a task.
		 * 
		 * \return The current status of the task.
		 */		
		public GFAsyncTask.Status TaskStatus { get { return mStatus; } }

		/*! \brief Ease-of-access getter to know if a task is done.
		 * 
		 * A shortcut for TaskStatus == GFAsyncTask.Status.eDone.
		 * 
		 * \return True in the case that the task is done, false otherwise.
		 */		
		public bool IsDone { get { return mStatus == Status.eDone; } }
		
		/*! \brief The GFAsyncTaskMgr associated to the GFAsyncTask.
		 * 
		 * \return GFAsyncTaskMgr associated to the GFAsyncTask.
		 */		
		public GFAsyncTaskMgr AsyncTaskMgr { get { return mAsyncTaskMgr; } }
		
		/*! \brief Register a new event handler.
		 * 
		 * \param aEventHandler The event handler to be added in the list. 
		 * 
		 * \sa GFAsyncLib::GFAsyncTask::IEventHandler
		 * 
		 * \exception System.ArgumentException Cannot register because the event handler is already registered.
		 */		
		public void AddEventHandler (GFAsyncTask.IEventHandler aEventHandler)
		{
			// Duplicates are checked by reference across both the active and the pending lists.
			if(HasEventHandler(aEventHandler))
				throw new ArgumentException("Already an event handler of this object", "aEventHandler");
				
			// While the task is active, the handler waits for the single status change made in
			// SetStatus.
			if(mStatus == GFAsyncTask.Status.eActive)
				mEventHandlerList.Add(aEventHandler);
			else // that means mStatus is other than Active, notify event handler next frame or sooner
			{
				// The status has already changed, so no SetStatus call will follow. The handler is
				// queued and a notification event registered so it still hears about it. This is
				// how DoneInstance and FailedInstance notify late subscribers.
				mPendingEventHandlerList.Add(aEventHandler);
				RegisterNotificationEvent(); // if no event handler, create the event (a registered event is guaranteed to process)
			}
		}
		
		/// Constructor with an associated GFAsyncTaskMgr and GFAsyncLib::GFAsyncTask::Status.
		public GFAsyncTask (GFAsyncTaskMgr aAsyncTaskMgr, GFAsyncTask.Status aStatus = GFAsyncTask.Status.eActive)
		{
			mAsyncTaskMgr = aAsyncTaskMgr;
			mEventHandlerNotifier = new EventHandlerNotifier(this);
			
			// A task built as eDone or eFailed can never change status, since SetStatus accepts
			// only active tasks.
			mStatus = aStatus;
		}
		
		/*! \brief Set the GFAsyncLib::GFAsyncTask::Status status to GFAsyncLib::GFAsyncTask::Status.eDone in the case that the task is active.
		 * 
		 * \sa GFAsyncLib::GFAsyncTask::SetFailed
		 * 
		 * \exception System.InvalidOperationException The task is not active. The status cannot be changed in this case.
		 */		
		protected void SetDone ()
		{
			SetStatus(GFAsyncTask.Status.eDone);
		}
		
		/*! \brief Set the GFAsyncLib::GFAsyncTask::Status status to GFAsyncLib::GFAsyncTask::Status.eFailed in the case that the task is active.
		 * 
		 * \sa GFAsyncLib::GFAsyncTask::SetDone
		 * 
		 * \exception System.InvalidOperationException The task is not active. The status cannot be changed in this case.
		 */		
		protected void SetFailed ()
		{
			SetStatus(GFAsyncTask.Status.eFailed);
		}
		
		private void SetStatus (GFAsyncTask.Status aStatus)
		{
			// Each task terminates once; a second SetDone or SetFailed throws.
			if(mStatus != GFAsyncTask.Status.eActive) // if someone tries to change the status when it's not active
				throw new InvalidOperationException("Task is not active.");
			
			// here we do not know if there are event handlers, 
			// so we just register a callback event
			mStatus = aStatus;
			// With no handler yet, nothing is registered. Handlers added later take the pending
			// path in AddEventHandler.
			RegisterNotificationEvent();
		}
		
		private class EventHandlerNotifier : GFEventMgr.IEventHandler
		{
			private GFAsyncTask mOwner;
			
			public EventHandlerNotifier (GFAsyncTask aOwner)
			{
				mOwner = aOwner;
			}
			
			// Notify
			public void OnProcessEvent ()
			{
				mOwner.NotifyEventHandlers();
			}
		}
		
		private void NotifyEventHandlers ()
		{
			// if we have pending event handlers, move them to the active event list
			if(mPendingEventHandlerList.Count>0)
			{
				// Pending handlers are moved first so they are notified in this same pass.
				mEventHandlerList.AddRange(mPendingEventHandlerList);
				mPendingEventHandlerList.Clear();
			}
			
			for(int i=0; i<mEventHandlerList.Count; i++)
			{
				mEventHandlerList[i].OnTaskStatusChanged(this);
			}
				
			// Each handler is notified once and then dropped. A later run of the notifier with
			// empty lists notifies no one.
			mEventHandlerList.Clear();
		}
		
		private bool HasEventHandler (GFAsyncTask.IEventHandler aEventHandler)
		{
			// we check both active and pending event handlers
			return (mEventHandlerList.Exists(delegate(GFAsyncTask.IEventHandler eventHandler) {
							return object.ReferenceEquals (eventHandler,aEventHandler);} ) ||
			        mPendingEventHandlerList.Exists(delegate(GFAsyncTask.IEventHandler eventHandler) {
			                return object.ReferenceEquals (eventHandler,aEventHandler);} ));
		}
		
		private void RegisterNotificationEvent ()
		{
			// only register event if it's necessary
			if(mEventHandlerList.Count>0 || mPendingEventHandlerList.Count>0)
				AsyncTaskMgr.EventMgr.RegisterEvent(mEventHandlerNotifier);
		}
		
		private GFAsyncTask.Status mStatus;
		private GFAsyncTask.EventHandlerNotifier mEventHandlerNotifier;
		private GFAsyncTaskMgr mAsyncTaskMgr;
		
		private List<GFAsyncTask.IEventHandler> mEventHandlerList = new List<GFAsyncTask.IEventHandler>();
		private List<GFAsyncTask.IEventHandler> mPendingEventHandlerList = new List<GFAsyncTask.IEventHandler>();
	}
}
