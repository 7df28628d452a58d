using UnityEngine;

public class LoadLevelButton : InputControl
{
	enum eState
	{
		up,
		down
	}

	eState me_state;

	// Set these programatically if you want to change scenes based on button
	public string msz_level;				// Level you want to load.
	public string msz_loadingScreenPrefabResource;		// Optional!  Specify a loading screen prefab that you want to use.
														// this loading screen should come with its own camera, overriding the default

	public TextMesh mo_buttonText;

	bool mb_load;

	// Use this for initialization
	protected override void Awake ()
	{
		base.Awake();
	}

	protected override void Start ()
	{
		base.Start();
		me_state = eState.up;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy();
	}

	// Update is called once per frame
	protected override void Update ()
	{
		// load the level after the end of the last frame
		if (mb_load)
		{
			GameFlowManager.LoadScene(msz_level, msz_loadingScreenPrefabResource);
			mb_load = false;
			return;
		}

		base.Update();

		switch(me_state)
		{
			case eState.up:
				if (0 < AssignedTouches.Count)
				{
					me_state = eState.down;
				}
			break;

			case eState.down:
				if (0 < AssignedTouches.Count)
				{
					// Loads only when exactly one assigned touch is released inside the bounds; a
					// release outside, or two touches from bleed-over, leaves the state down until
					// the list empties.
					if (AssignedTouches.Count == 1)
					{
						if (AssignedTouches[0].GetTouchInfo().IsReleased())
						{
							if (IsTouchInZone(AssignedTouches[0].GetTouchInfo().GetPosition()))
							{
								mb_load = true;
								me_state = eState.up;
							}
						}
					}
				}
				else
				{
					me_state = eState.up;
				}
			break;
		}
	}
}
