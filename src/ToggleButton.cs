/*
 * Flips a ToggleableValue when the one touch assigned to this control is released over its
 * collider, and shows the value's state name in an optional text mesh. The state goes from up to
 * down once any touch is assigned, and back to up after that release or when no touches remain.
 */
using UnityEngine;

public class ToggleButton : InputControl
{
	enum eState
	{
		ke_Up,
		ke_Down
	};

	eState me_state;

	public ToggleableValue mo_ToggleableValue;

	public TextMesh mo_Text;

	// Use this for initialization
	protected override void Awake ()
	{
		base.Awake();
	}

	protected override void Start ()
	{
		base.Start();
		me_state = eState.ke_Up;

		if (null != mo_Text)
		{
			mo_Text.text = mo_ToggleableValue.GetCurrentToggleStateName();
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy();
	}

	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();

		switch(me_state)
		{
			case eState.ke_Up:
				if (0 < AssignedTouches.Count)
				{
					me_state = eState.ke_Down;
				}
			break;

			case eState.ke_Down:
				if (0 < AssignedTouches.Count)
				{
					// Nothing fires while two or more touches are assigned.
					if (AssignedTouches.Count == 1)
					{
						if (AssignedTouches[0].GetTouchInfo().IsReleased())
						{
							if (IsTouchInZone(AssignedTouches[0].GetTouchInfo().GetPosition()))
							{
								// The label changes only when ToggleValue returns true.
								if (mo_ToggleableValue.ToggleValue() && (null != mo_Text))
								{

									mo_Text.text = mo_ToggleableValue.GetCurrentToggleStateName();
								}

								me_state = eState.ke_Up;
							}
						}
					}
				}
				else
				{
					me_state = eState.ke_Up;
				}
			break;
		}
	}
}
