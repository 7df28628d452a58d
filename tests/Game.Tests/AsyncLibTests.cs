using GFAsyncLib;
using GFAsyncLibExamples;
using Xunit;

namespace Game.Tests
{
	// The asynchronous task library under the contexts: a queue runs its tasks one after the other, a group and a
	// scheduler run theirs side by side.
	public class AsyncLibTests
	{
		static int FramesUntilDone(GFAsyncTaskMgr mgr, GFAsyncTask task)
		{
			int frames = 0;
			while (!task.IsDone && frames < 100)
			{
				mgr.RunFrame(0.1f);
				frames++;
			}
			return frames;
		}

		[Fact]
		public void QueueRunsTasksInOrder()
		{
			var mgr = new GFAsyncTaskMgr();
			var queue = new GFAsyncTaskQueue(mgr);
			var first = new TimerTaskExecutor(0.3f, mgr);
			var second = new TimerTaskExecutor(0.3f, mgr);
			GFAsyncTask firstTask = queue.PushTaskRequest(first);
			GFAsyncTask secondTask = queue.PushTaskRequest(second);

			FramesUntilDone(mgr, firstTask);
			Assert.False(secondTask.IsDone);
			// then the second runs its own 0.3 s: three frames of 0.1 s
			Assert.Equal(3, FramesUntilDone(mgr, secondTask));

			// a task that fails fails its request, and the next one still runs
			GFAsyncTask failed = queue.PushTaskRequest(new FailingTaskExecutor(mgr));
			GFAsyncTask next = queue.PushTaskRequest(new TimerTaskExecutor(0.3f, mgr));
			FramesUntilDone(mgr, next);
			Assert.Equal(GFAsyncTask.Status.eFailed, failed.TaskStatus);
			Assert.True(next.IsDone);
		}

		class FailingTaskExecutor : GFAsyncTaskExecutor
		{
			public FailingTaskExecutor(GFAsyncTaskMgr mgr) : base(mgr) { }

			protected override GFAsyncTask Execute()
			{
				return AsyncTaskMgr.FailedInstance;
			}
		}

		[Fact]
		public void GroupAndSchedulerRunTasksInParallel()
		{
			var mgr = new GFAsyncTaskMgr();
			var queue = new GFAsyncTaskQueue(mgr);
			var group = new GFAsyncTaskGroup(mgr);
			group.AddTask(queue.PushTaskRequest(new TimerTaskExecutor(0.3f, mgr)));
			group.AddTask(new GFAsyncTaskQueue(mgr).PushTaskRequest(new TimerTaskExecutor(0.3f, mgr)));
			group.CreationDone();
			int parallel = FramesUntilDone(mgr, group);

			var scheduler = new GFAsyncTaskScheduler(mgr);
			var a = new TimerTaskExecutor(0.3f, mgr);
			var b = new TimerTaskExecutor(0.3f, mgr);
			scheduler.AddTaskExecutor(a);
			scheduler.AddTaskExecutor(b);
			scheduler.AddDependency(a, b);
			int chained = FramesUntilDone(mgr, scheduler.ExecuteTask());

			Assert.True(group.IsDone);
			Assert.True(chained > parallel + 1, "a dependency makes the scheduler run its tasks one after the other");
		}
	}
}
