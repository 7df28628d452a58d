using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This system was made to abstracted the touch input with the arrow key on keyboard
/// so the code associate with the input event doesn't have to know all of the input system
/// </summary>

public class InputManagerAbstractionLayer : MonoBehaviour 
{
  public System.Action OnUserBallControllerReadInput = () => { return; };

	/// <summary>
	/// Lifecycle per key: Added on the first frame, Ending on the next, removed on the one after
	/// unless re-added.
	/// </summary>
	private class InputInformation
	{
		public InputStatus Status;
		public float Power;
	}
	
	private enum InputStatus
	{
		Added,
		Ongoing,
		Ending
	}
	
	private Dictionary<string,InputInformation> currentFrameInputInformation = new Dictionary<string, InputInformation>();
	// The inputs added during a frame count from the next one, and the update is done once a frame before any use:
	// every reader sees a faked tap pressed for a whole frame, then released, whatever order the Updates run in.
	private Dictionary<string,float> nextFrameInputInformation = new Dictionary<string, float>();
	private int updatedFrame = -1;
  private static InputManagerAbstractionLayer instance = null;
  public static InputManagerAbstractionLayer Instance
  {
    get
    {
      if(instance == null)
      {
        instance = new GameObject() { name = "InputManagerAbstractionLayer" }.AddComponent<InputManagerAbstractionLayer>();
        instance.InputsEnabled = true;
      }
        
      return instance;
    }
  }

  public void AddInput(string eventInput, float power = 1f)
  {
    // Settling this frame first means the new input only takes effect in the next frame. Adding
    // the same key twice in one frame keeps the last power.
    Update();
    nextFrameInputInformation[eventInput] = power;
  }

  private void StartInput(string eventInput, float power)
  {
    // A key that is already present becomes Ongoing rather than Added, so GetButtonDown does not
    // fire again while it is re-added every frame.
    if (currentFrameInputInformation.ContainsKey(eventInput))
    {
      InputInformation information = currentFrameInputInformation[eventInput];
      information.Power = power;
      information.Status = InputStatus.Ongoing;
    }
    else
    {
      // Status is left at its default, the first member Added.
      currentFrameInputInformation.Add(eventInput,(new InputInformation(){Power = power})); 
    }

  }
	
	public void Update () 
	{
		// Every getter calls this, so the guard keeps the state change to once per frame.
		if (updatedFrame == Time.frameCount)
		{
			return;
		}
		updatedFrame = Time.frameCount;
		List<string> inputToRemove = new List<string>();
		// A tap added in frame N reads as down in N+1 and as up in N+2, and is gone in N+3.
		// GetButton is true in both N+1 and N+2.
		foreach (KeyValuePair<string,InputInformation> kvp in currentFrameInputInformation)
		{
			if (kvp.Value.Status == InputStatus.Ending)
			{
				inputToRemove.Add(kvp.Key);
			}
			else
			{
				kvp.Value.Status = InputStatus.Ending;
			}
		}
		
		// Removal waits until after the loop, because a Dictionary cannot be changed while it is
		// being enumerated.
		foreach (string key in inputToRemove)  
		{
			currentFrameInputInformation.Remove(key);
		}
		foreach (KeyValuePair<string,float> kvp in nextFrameInputInformation)
		{
			StartInput(kvp.Key, kvp.Value);
		}
		nextFrameInputInformation.Clear();
	}
	
	public bool GetButton(string eventName, bool bypassForDebugMenu = false)
	{
		Update();
		// Real Unity input is always accepted alongside the faked inputs.
		return currentFrameInputInformation.ContainsKey(eventName) || Input.GetButton(eventName);
	}
	
	public bool GetButtonDown(string eventName, bool bypassForDebugMenu = false)
	{
		Update();
		// && binds before ||, so the real button's down state counts whatever the faked entry
		// holds.
		return currentFrameInputInformation.ContainsKey(eventName) && currentFrameInputInformation[eventName].Status == InputStatus.Added || Input.GetButtonDown(eventName);
	}

	public bool GetButtonUp(string eventName, bool bypassForDebugMenu = false)
	{
		Update();
		return currentFrameInputInformation.ContainsKey(eventName) && currentFrameInputInformation[eventName].Status == InputStatus.Ending || Input.GetButtonUp(eventName);
	}

	public float GetAxis(string axisName, bool bypassForDebugMenu = false)
	{
		Update();
		// A touch control faking an axis at rest (the medium pitch, a level device) leaves the pad's axis to be read.
		if (currentFrameInputInformation.ContainsKey(axisName) && currentFrameInputInformation[axisName].Power != 0f)
		{
			return currentFrameInputInformation[axisName].Power;
		}
		
		return Input.GetAxis(axisName);
	}
  
  public bool anyKey
  {
    get
    {
      return Input.anyKey || Input.touches.Length > 0;
    }
  }

  public Vector3 acceleration
  {
    get
    { 
      return Input.acceleration;
    }
  }

  public string printInput()
  {
    string debugString = string.Empty;
    foreach (KeyValuePair<string, InputInformation> kvp in currentFrameInputInformation)
    {
      debugString += string.Format("\n Key :{0} Power :{1} Status :{2}",kvp.Key,kvp.Value.Power,kvp.Value.Status);
    }

    return debugString;
  }

  public bool InputsEnabled { get; set; }
}
