/*! \file 
 * \brief File contains GFAsyncLib::GFAsyncTaskMgr class.
 * 
 * \sa GFAsyncLib::GFAsyncTaskMgr
 */
 
namespace GFAsyncLib
{
/*! \brief The core class for the asynchronous framework.
 * 
 * Allows to make updates on the asynchronous system. Objects of this class owns the runnable manager and the event manager. GFAsyncLib::GFAsyncTask and GFAsyncLib::GFEventMgr interacts with this class through the RunFrame.
 * 
 * \sa GFAsyncLib::GFRunnableMgr, GFAsyncLib::GFEventMgr 
 */
	public class GFAsyncTaskMgr
	{
		/*! \brief Commands the manager to make the runnables objects run, then processes events until none are left.
		 * 
		 * \param aFrameDuration The duration of the frame.
		 * 
		 * \sa GFAsyncLib::GFRunnableMgr::Run
		 */
		public void RunFrame (float aFrameDuration) 
		{ 
			// Runnables run first, so events they register are processed within the same frame.
			mRunnableMgr.Run (aFrameDuration); 
			
			// Loops until empty because notifying one task can terminate others, such as a group
			// whose last sub-task finished, and register further events. A whole completion chain
			// resolves within one RunFrame.
			while(mEventMgr.EventCount > 0)
				mEventMgr.Run();
		}
		
		/*! \brief An attached manager to the task manager. 
		 *  
		 * The runnable manager is the one that is commanded to run objects every frame through RunFrame method. 
		 *
		 * \return The GFAsyncLib::GFRunnableMgr attached to the GFAsyncLib::GFAsyncTaskMgr.
		 */
		public GFRunnableMgr RunnableMgr { get { return mRunnableMgr; } }
		
		/*! \brief An attached manager to the task manager. 
		 * 
		 * The event manager is responsible for executing custom events during frame run time. Tasks are
		 * notifying their event handlers through the event manager. See GFAsyncLib::GFEventMgr::RegisterEvent, GFAsyncLib::GFAsyncTask::AddEventHandler and GFAsyncLib::GFAsyncTask::SetDone.
		 *
		 * \return The GFAsyncLib::GFEventMgr attached to the GFAsyncLib::GFAsyncTaskMgr.
		 */
		public GFEventMgr EventMgr { get { return mEventMgr; } }
		
		/*! \brief An instance of GFAsyncLib::GFAsyncTask that represents a default task instance.
		 * 
		 * It is set-up as GFAsyncLib::GFAsyncTask.Status.eDone. Can be used when a method that should return a GFAsyncLib::GFAsyncTask has to notify the user that there is nothing left to do.
		 * 
		 * \return The default GFAsyncLib::GFAsyncTask instance.
		 *
		 * \sa GFAsyncLib::GFAsyncTaskMgr.FailedInstance
		 */
		public GFAsyncTask DoneInstance { get { return mDoneInstance; } }
		
		/*! \brief An instance of GFAsyncLib::GFAsyncTask that represents a default GFAsyncLib::GFAsyncTask instance.
		 * 
		 * It is set-up as GFAsyncLib::GFAsyncTask.Status.eFailed. Can be used when a method that should return a GFAsyncLib::GFAsyncTask has to notify the user that there is a failure.
		 * 
		 * \return The default GFAsyncLib::GFAsyncTask instance.
		 *
		 * \sa GFAsyncLib::GFAsyncTaskMgr.DoneInstance
		 */		
		public GFAsyncTask FailedInstance { get { return mFailedInstance; } }
		
		public GFAsyncTaskMgr ()
		{
			// mEventMgr is set by its field initializer before this body runs, so the runnable
			// manager receives a non-null event manager.
			mRunnableMgr = new GFRunnableMgr(mEventMgr);
			// Shared instances: each handler added to them is notified once through the event
			// manager and then dropped.
			mDoneInstance = new GFAsyncTask(this, GFAsyncTask.Status.eDone);
			mFailedInstance = new GFAsyncTask(this, GFAsyncTask.Status.eFailed);
		}
		
		private GFRunnableMgr mRunnableMgr;
		private GFEventMgr mEventMgr = new GFEventMgr();
		private GFAsyncTask mDoneInstance;
		private GFAsyncTask mFailedInstance;
	}
}
