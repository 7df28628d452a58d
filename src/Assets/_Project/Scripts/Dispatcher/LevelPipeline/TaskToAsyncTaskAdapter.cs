/*
 * Wraps a GameFramework Task so that it can run as a GFAsyncTask. Each Execute call forwards the
 * frame time to the task, and the task's result is turned into the adapter's done or failed
 * status.
 */
using GameFramework;
using GFAsyncLib;
using UnityEngine;

namespace Game
{
public class TaskToAsyncTaskAdapter : GFAsyncTask
{
    
    Task _task = null;
    public TaskToAsyncTaskAdapter(GFAsyncTaskMgr taskMgr, Task task) : base(taskMgr, GFAsyncTask.Status.eActive)
    {
        _task = task;
    }

    /// <summary>
    /// The owner must call this every frame. It only advances the task while the adapter is still
    /// active, so nothing runs after it is done or has failed.
    /// </summary>
    public void Execute(float deltaTime)
    {
        if (TaskStatus == GFAsyncTask.Status.eActive)
        {
            Task.Status status = _task.Execute(deltaTime);

            // Failed and Succeeded end the adapter. Any other status leaves it active for the next
            // call.
            if (status == Task.Status.Failed)
                SetFailed();
            else if (status == Task.Status.Succeeded)
                SetDone();
            
        }
    }
}
}
