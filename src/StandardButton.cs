/*
  Basic Xbox compatible button.  It will send a new event on every release.
*/
using UnityEngine;

public class StandardButton : InputControl
{
	public delegate void ButtonCallback();

	enum eState
	{
		ke_Up,
		ke_Down
	};

	eState me_State;

	ButtonCallback mo_ButtonCallback;

	// Use this for initialization
	protected override void Awake ()
	{
		base.Awake ();

		me_State = eState.ke_Up;
	}

	protected override void Start ()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void SetButtonCallback(ButtonCallback ao_ButtonCallback)
	{
		mo_ButtonCallback = ao_ButtonCallback;
	}

	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();

		// Checked after base.Update; while loading the state is held as it is.
		if( GameFlowManager.IsLoading() )
		{
			return;
		}


		switch (me_State)
		{
			case eState.ke_Up:
			{
				if (0 < AssignedTouches.Count)
				{
					me_State = eState.ke_Down;
				}
			}
			break;

			case eState.ke_Down:
			{
				if (0 < AssignedTouches.Count)
				{
					if (AssignedTouches.Count == 1)
					{
						if (AssignedTouches[0].GetTouchInfo().IsReleased())
						{
							if (IsTouchInZone(AssignedTouches[0].GetTouchInfo().GetPosition()))
							{
								// Fires on release inside the bounds with a single touch, not on
								// press. The callback runs first, then the mapped button is
								// raised.
								me_State = eState.ke_Up;

								if (null != mo_ButtonCallback)
								{
									mo_ButtonCallback();
								}

								// Send and XBox compatable button down
								InputController.GetInstance().ButtonDown(me_MappedButton);
							}
						}
					}
				}
				else
				{
					me_State = eState.ke_Up;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Overrides to skip the empty base LateUpdate.
	/// </summary>
	protected override void LateUpdate ()
	{
		// No need for the base update
	}
}
