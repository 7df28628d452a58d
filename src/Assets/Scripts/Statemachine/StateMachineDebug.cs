/*
 * Editor-only overlay for a StateMachine on the same GameObject. Start caches the machine and
 * destroys this component outside the editor, OnGUI draws the current state's type name or "NULL
 * State!", and Update logs the object name with the current state every frame.
 */
using UnityEngine;

class StateMachineDebug : MonoBehaviour
{
	private StateMachine _stateMachine;
	// Use this for initialization
	public void Start ()
    {
		_stateMachine = GetComponent<StateMachine>();
		
		if (!Application.isEditor)
		{
			Destroy (this);
		}
	}
	
	public void OnGUI()
	{
		GUI.skin.font = null;

		if (_stateMachine.GetCurrentState() != null)
        {
			GUI.Label(new Rect(10, 70, 400, 60), _stateMachine.GetCurrentState().GetStateName());
		}
        else
        {
			GUI.Label(new Rect(10, 70, 400, 60), "NULL State!");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (_stateMachine.GetCurrentState() != null)
        {
            Debug.Log(string.Format("{0} - {1}\n", gameObject.name, _stateMachine.GetCurrentState().GetStateName()));
        }
	}
}
