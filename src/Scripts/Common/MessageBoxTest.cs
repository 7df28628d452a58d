using GameFramework;
using UnityEngine;
using Game;

/// <summary>
/// TEST CODE ONLY
/// </summary>
public class MessageBoxTest : MonoBehaviour
{
		/// <summary>
		/// Only the YES value is compared against MessageResult.
		/// </summary>
		private const int CELL_MSGDIALOG_BUTTON_YES = 0;
		private const int CELL_MSGDIALOG_BUTTON_NO = -1;

    Game.Messaging.MessageBoxYesNoTask _messagingTask = null;
	
	/// <summary>
	/// Starting at MinValue lets the first press through without waiting.
	/// </summary>
	float time = float.MinValue;
	
		TaskSequence _taskSeq;
    
    // Use this for initialization
    void Start () 
    {
				_taskSeq = new TaskSequence();
    }
    
    // Update is called once per frame
    void Update () 
    {
		if (UnityEngine.Input.GetButton(InputUtils.GetInputName(InputUtils.eInput.UI_Action1, 0))
		    && Time.time > time)
		{
			// Holding the button creates a new task at most once every 5 seconds.
			time = Time.time + 5f;

            _messagingTask = new Game.Messaging.MessageBoxYesNoTask(title: "Title", message: "Message");
		}

        if (_messagingTask != null)
        {
            // The task is ticked every frame. Only Succeeded is acted on; any other status just
            // keeps the task being polled.
            Task.Status taskStatus = _messagingTask.Execute(Time.deltaTime);

            switch (taskStatus)
            {
                case Task.Status.Succeeded:
                    {
                        OnMessageResult(_messagingTask.MessageResult);

                        break;
                    }
                default:
                    break;
            }
        }
	}
	
    void OnMessageResult(int result)
	{
	    if (result == CELL_MSGDIALOG_BUTTON_YES)
	    {
            // this is silly if you aren't signed in, because the user will be signed back out immediately
	        Core.RequestSignIn(false);
	    }
	        
	    // Clearing the field stops the next Update from executing a finished task.
	    _messagingTask.Dispose();
		_messagingTask = null;
	}
}
