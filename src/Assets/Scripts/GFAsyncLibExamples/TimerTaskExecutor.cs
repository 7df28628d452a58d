using GFAsyncLib;

namespace GFAsyncLibExamples
{
	public class TimerTaskExecutor : GFRunnableAsyncTaskExecutor
	{
		// Note::these calls can be modified to be non-protected,
		// if we add an overload on setting the value in runtime 
		// and making it work properly
		protected override void StartTask ()
		{
			// Reset on every start, so a reused executor counts the full duration again.
			mTimeLeft = mResetValue;
		}
		
		protected override void Run ()
		{
			if(!IsPaused)
			{
				mTimeLeft -= AsyncTaskMgr.RunnableMgr.FrameDuration;
			
				// Example: a reset value of 1.0 with 0.25 frames terminates on the fourth unpaused
				// Run. The <= test also catches overshoot below zero.
				if(mTimeLeft <= 0.0f)
					TerminateTask();
			}
		}
		
		public TimerTaskExecutor (float aResetValue, GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr)
		{
			mResetValue = aResetValue;
		}
		
		private float mResetValue, mTimeLeft;
	}
}
