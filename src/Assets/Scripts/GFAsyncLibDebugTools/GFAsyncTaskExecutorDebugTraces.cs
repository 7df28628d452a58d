/*
 * Prints a console line each time a task executor raises one of its four class-wide events. An
 * instance only receives calls after it is installed with
 * GFAsyncTaskExecutor.SetClassEventHandler, which keeps a single static handler shared by all
 * executors.
 */
using System;
using GFAsyncLib;

namespace GFAsyncLibDebugTools
{
	public class GFAsyncTaskExecutorDebugTraces : GFAsyncTaskExecutor.IClassEventHandler
	{
		public GFAsyncTaskExecutorDebugTraces ()
		{
		}

		#region IClassEventHandler implementation
		
		public void OnExecuteTask (GFAsyncTaskExecutor aObject)
		{
			Console.WriteLine ("[TaskExecutor::Event]->[\"{0}\"::\"OnExecuteTask\"]", aObject.Name);
		}
		
		/// <summary>
		/// The executor raises this only when the inner task ends as Done, so a Failed task prints
		/// no trace.
		/// </summary>
		public void OnTaskDone (GFAsyncTaskExecutor aObject)
		{
			Console.WriteLine ("[TaskExecutor::Event]->[\"{0}\"::\"OnTaskDone\"]", aObject.Name);
		}
		
		public void OnPauseTask (GFAsyncTaskExecutor aObject)
		{
            Console.WriteLine ("[TaskExecutor::Event]->[\"{0}\"::\"OnPauseTask\"]", aObject.Name);
		}
		
		public void OnResumeTask (GFAsyncTaskExecutor aObject)
		{
            Console.WriteLine ("[TaskExecutor::Event]->[\"{0}\"::\"OnResumeTask\"]", aObject.Name);
		}
		
		#endregion
	}
}
