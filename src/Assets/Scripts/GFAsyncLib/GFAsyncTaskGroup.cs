using System;

/*! \file 
 * \brief File contains GFAsyncLib::GFAsyncTaskGroup class.
 * 
 * \sa GFAsyncLib::GFAsyncTaskGroup
 */

namespace GFAsyncLib
{
/*! \brief Concrete class that represents a task combination.
 * 
 * Objects of this class are complex tasks that represent the combination of one or multiple sub-tasks. 
 * They are monitoring every tasks in the combination. 
 * 
 * GFAsyncTask.Status.eActive: Once a GFAsyncTaskGroup is created, its status will be always active until the creation phase is done. 
 * It does not even bother to monitor sub-tasks until the creation phase is complete 
 * (the client has no reason to monitor the GFAsyncTaskGroup status before it's creation is done).
 * 
 * GFAsyncTask.Status.eDone: When the creation phase is completed and all sub-tasks are GFAsyncTask.Status.eDone.
 * 
 * GFAsyncTask.Status.eFailed: When any sub-task has failed.
 * 
 * The user can add new task entries to a GFAsyncTaskGroup with AddTask once, and it can be done while the group is active 
 * or while it's not done yet. For example, if we add a task while the group is already active, 
 * there is a chance that when the new task is made active and the last task done, 
 * the creation is done, so the GFAsyncTaskGroup status will be changed to done. 
 * This is why it's necessary to let the GFAsyncTaskGroup object know there is no more task 
 * to be added with GFAsyncTaskGroup::CreationDone. 
 * Once GFAsyncTaskGroup::CreationDone is made, it's not possible to add more tasks, 
 * if this is attempted, GFAsyncTaskGroup::AddTask will throw an exception.
 *
 * \sa GFAsyncLib::GFAsyncTask
 */
	public class GFAsyncTaskGroup : GFAsyncTask
	{
		/*! \brief Constructor with an associated GFAsyncTaskMgr.
		 */		
		public GFAsyncTaskGroup (GFAsyncTaskMgr aAsyncTaskMgr) : base (aAsyncTaskMgr,GFAsyncTask.Status.eActive)
		{
			mEventHandler = new EventHandler(this);
		}
		
		/*! \brief Adds a new task to the separate task entries.
		 * 
		 * \param aTask Task to add to this group.
		 * 
		 * \sa GFAsyncTaskGroup::CreationDone
		 * 
		 * \exception System.ArgumentNullException aTask argument is null.
		 * \exception System.InvalidOperationException Method cannot be performed because the creation phase is over.
		*/		
		public void AddTask (GFAsyncTask aTask)
		{
			if(aTask == null)
				throw new ArgumentNullException("aTask");
			
			if(mIsCreationDone)
				throw new InvalidOperationException("Cannot add task, creation phase is done.");
				
			// Tasks already done add nothing. Active and failed tasks are counted; a failed one
			// notifies through the pending path and fails the group.
			if(!aTask.IsDone)
			{
				aTask.AddEventHandler(mEventHandler);
				mPendingTaskCount++;
			}
		}
		
		/*! \brief Defines when the group is done with adding tasks.
		 * 
		 * This must be called only once, if called more than once, consecutive calls are ignored.
		 * 
		 * \sa GFAsyncTaskGroup::AddTask
		 */
		public void CreationDone ()
		{
			if(!mIsCreationDone)
			{
				mIsCreationDone = true;
				// With nothing pending, for example when every added task was already done or none
				// was added, the group is done immediately.
				if(mPendingTaskCount == 0)
					SetDone();
			}
		}
		
		private void OnTaskStatusChanged (GFAsyncTask aTask)
		{
			// Each counted task notifies once, so the count reaches zero exactly when all of them
			// have terminated.
			mPendingTaskCount--;
			
			if(aTask.IsDone)
			{
				// A group that already failed stays failed; later completions only decrement the
				// count.
				if(mPendingTaskCount == 0 && mIsCreationDone && TaskStatus == GFAsyncTask.Status.eActive)
					SetDone();
			}
			else if(TaskStatus == GFAsyncTask.Status.eActive)
				SetFailed(); // if one of the task failed, this task is also considered failed.
		}
		
		private class EventHandler : GFAsyncTask.IEventHandler
		{
			private GFAsyncTaskGroup mOwner;
			public EventHandler (GFAsyncTaskGroup aOwner)
			{
				mOwner = aOwner;
			}
			
			// Notify
			public void OnTaskStatusChanged (GFAsyncTask aTask)
			{
				mOwner.OnTaskStatusChanged(aTask);
			}
		}
		
		private EventHandler mEventHandler;
		private uint mPendingTaskCount = 0;
		private bool mIsCreationDone = false;
	}
}
