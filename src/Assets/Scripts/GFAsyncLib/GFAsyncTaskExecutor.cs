using System;

/*! \file 
 * \brief File contains GFAsyncLib::GFAsyncTaskExecutor class and associated types.
 * 
 * \sa GFAsyncLib::GFAsyncTaskExecutor
 */

namespace GFAsyncLib
{
/*! \brief Base class that represents an asynchronous task manager.
 * 
 * Objects of this class create tasks and interact with it to make it run and terminate. 
 * It is meant to be derived, because it relies on the definition of a task
 * that matches the given context. 
 * 
 * It provides an interface to define the properties of a task, 
 * such as behavior during create, pause, resume and termination. 
 * These definitions are provided by redefining the virtual methods of the class.
 * 
 * Also objects of this class are a way for the user to interact with the asynchronous task they create.
 * 
\verbatim
[User] -> [Executor.ExecuteTask ()] -> [Task]
\endverbatim
 *
 * When a task is running it is not immediately added in the asynchronous environment, rather it is added next frame.
 * 
 * GFAsyncLib::GFAsyncTask are complete on their own and cannot be terminated by their performing mechanism. 
 * A running GFAsyncLib::GFAsyncTask is not required to tell if it's done, 
 * rather GFAsyncLib::GFAsyncTaskExecutor will consider it done when the task completes. 
 * Consequently, this implies that GFAsyncLib::GFAsyncTask will never be terminated before being completed.
 * GFAsyncLib::GFAsyncTask object can be re-implemented by the user, and the user can decide to make a GFAsyncLib::GFAsyncTask done and CANNOT be terminated 
 * before that. Otherwise you need to use the GFAsyncLib::GFMasterAsyncTask class that is compatible with Executor and 
 * provide a means of termination.
 * 
 * You can pause and resume a GFAsyncLib::GFAsyncTaskExecutor task with the corresponding method in this class interface.
 * 
 * \sa GFAsyncLib::GFAsyncTask, GFAsyncLib::GFMasterAsyncTask, GFAsyncLib::GFAsyncTaskMgr
 */
	public class GFAsyncTaskExecutor
	{
		#region IClassEventHandler
        
		/// <summary>
		/// Static hook shared by every executor, used for tracing as in
		/// GFAsyncTaskExecutorDebugTraces.
		/// </summary>
		public interface IClassEventHandler
		{
			void OnExecuteTask (GFAsyncTaskExecutor aObject);
			void OnTaskDone (GFAsyncTaskExecutor aObject);
			void OnPauseTask (GFAsyncTaskExecutor aObject);
			void OnResumeTask (GFAsyncTaskExecutor aObject);
		}
		
		/// <summary>
		/// Replaces the hook for all executors; null disables it.
		/// </summary>
		static public void SetClassEventHandler (IClassEventHandler aClassEventHandler)
		{
			msClassEventHandler = aClassEventHandler;
		}
		
		#endregion
		
		/*! \brief Increments the pause counter of the task.
		 * 
		 * The first increment pauses the task.
		 */
		public void IncrementPauseCounter ()
		{
			mPauseCounter++;
			// Only the zero-to-one transition acts; nested increments just count.
			if(mPauseCounter == 1) // from zero to one
			{
				// mTaskWasPaused records whether Pause was called, so Resume is only called to
				// match it.
				mTaskWasPaused = false;
				// if no task is started or task is done
				if(! ( (mTask==null) || (mTask.IsDone) ) )
				{
					mTaskWasPaused = true;
					
					if(msClassEventHandler != null)
						msClassEventHandler.OnPauseTask(this);
					
					Pause();
				}
			}
		}
		
		/*! \brief Decrements the pause counter of the task if it isn't zero.
		 * 
		 * The last increment resumes the task if the task was previously paused.
		 * 
		 * \exception System.InvalidOperationException The pause counter is zero, it cannot be decremented.
		 */
		public void DecrementPauseCounter ()
		{
			// mPauseCounter is unsigned and would wrap from zero.
			if(mPauseCounter == 0)
				throw new InvalidOperationException("'mPauseCounter' is already zero.");
			
			mPauseCounter--;
			if(mPauseCounter == 0) // from one to zero
			{
				if(mTaskWasPaused)
				{
					if(msClassEventHandler != null)
						msClassEventHandler.OnResumeTask(this);
					
					Resume();
				}
				// A start deferred by the pause is registered again here. ExecutePendingTask
				// skipped it if the starter event fired during the pause.
				if(mIsStartTaskPending)
					AsyncTaskMgr.EventMgr.RegisterEvent(mTaskStarter);
					
			}
		}

		/*! \brief Creates a new task that begins its execution next frame.
		 * 
		 * \sa GFAsyncLib::GFMasterAsyncTask
		 */
		public GFAsyncTask ExecuteTask ()
		{
			// Only one task at a time. A new one is allowed once the previous client task is
			// terminated and cleared.
			if(IsExecutingTask)
				throw new InvalidOperationException("Already executing a task.");
			
			mIsStartTaskPending = true;
			// Execute is not called here. It runs when the event manager processes mTaskStarter,
			// and only if the executor is not paused then.
			AsyncTaskMgr.EventMgr.RegisterEvent(mTaskStarter);
			
			mClientTask = new GFMasterAsyncTask(AsyncTaskMgr);
			// The caller gets the master task at once, before the real task exists. It is
			// terminated from OnTaskStatusChanged.
			return mClientTask;
		}
		
		protected virtual GFAsyncTask Execute ()
		{
			return AsyncTaskMgr.DoneInstance;
		}
		
		protected virtual void Pause () { }
		
		protected virtual void Resume () { }
		
		public bool IsExecutingTask { get { return (mClientTask!=null) && (!mClientTask.IsDone); } }
		
		public bool IsPaused { get{ return (mPauseCounter != 0); } }
		
		public virtual string Name { get { return this.GetType().Name; } }
		
		public GFAsyncTaskMgr AsyncTaskMgr { get { return mAsyncTaskMgr; } }
		
		public GFAsyncTaskExecutor (GFAsyncTaskMgr aAsyncTaskMgr)
		{
			mAsyncTaskMgr = aAsyncTaskMgr;
			mTaskStarter = new TaskStarter(this);
			mEventHandler = new EventHandler(this);
		}
		
		private void ExecutePendingTask ()
		{
			// The flag is cleared before Execute, so a second starter event registered by both
			// ExecuteTask and DecrementPauseCounter does nothing.
			if(mIsStartTaskPending && mPauseCounter == 0) // if task is pending, it means the task is not already started
			{
				mIsStartTaskPending = false;
				
				if(msClassEventHandler != null)
					msClassEventHandler.OnExecuteTask(this);
				
				mTask = Execute();
				
				if(mTask == null)
					throw new InvalidOperationException("Execute() method returned a null reference.");
				
				// Also works for already-finished tasks such as DoneInstance, because
				// AddEventHandler still queues a notification.
				mTask.AddEventHandler(mEventHandler);
			}
		}
		
		private void OnTaskStatusChanged (GFAsyncTask aTask)
		{
			// Clearing both references lets IsExecutingTask turn false, so a new ExecuteTask can
			// proceed.
			mClientTask.TerminateTask(aTask.IsDone);
			mClientTask = null;
			mTask = null;
			
			// OnTaskDone is reported only for success; a failure reaches only the client task.
			if(msClassEventHandler != null && (aTask.IsDone) )
				msClassEventHandler.OnTaskDone(this);
			
		}
		
		static private IClassEventHandler msClassEventHandler = null;
		
		private GFAsyncTaskMgr mAsyncTaskMgr;
		
		private bool mTaskWasPaused = false;
		
		private TaskStarter mTaskStarter;
		private class TaskStarter : GFEventMgr.IEventHandler
		{
			private GFAsyncTaskExecutor mOwner;
			
			public TaskStarter (GFAsyncTaskExecutor aOwner)
			{
				mOwner = aOwner;
			}

			public void OnProcessEvent ()
			{
				mOwner.ExecutePendingTask ();
			}
		}
		
		private uint mPauseCounter = 0; // a counter for pausing tasks. When there is at least one pause, tasks are paused. When it's zero, tasks run.
		private bool mIsStartTaskPending = false;
		
		private GFMasterAsyncTask mClientTask = null;
		private GFAsyncTask mTask = null; // this is just a precaution don't confuse it with client task
		
		
		private EventHandler mEventHandler;
		private class EventHandler : GFAsyncTask.IEventHandler
		{
			private GFAsyncTaskExecutor mOwner;
			public EventHandler (GFAsyncTaskExecutor aOwner)
			{
				mOwner = aOwner;
			}
			
			public void OnTaskStatusChanged (GFAsyncTask aTask)
			{
				mOwner.OnTaskStatusChanged(aTask);
			}
		}
	}
}
