using UnityEngine;

// A finger on the touch screen, followed by its finger id through Input.touches.
public class TouchscreenTouch : TouchInfo
{
	int mi_FingerId;

	// Made in the frame the finger touched down.
	public TouchscreenTouch(int ai_FingerId)
	{
		mi_FingerId = ai_FingerId;

		Touch lo_Touch;
		if (FindTouch(out lo_Touch))
		{
			Begin(lo_Touch.position);
		}
		else
		{
			// The finger id is not in Input.touches, so the touch is gone at once.
			End();
		}
	}

	public override void Update()
	{
		Touch lo_Touch;

		// Once lifted the finger is gone, even if a new touch takes its id.
		if (mb_Released || (false == mb_Exists) || (false == FindTouch(out lo_Touch)))
		{
			End();
			return;
		}

		// Canceled counts as a release, so a canceled touch can still be a tap.
		Move(lo_Touch.position, (TouchPhase.Ended == lo_Touch.phase) || (TouchPhase.Canceled == lo_Touch.phase));
	}

	bool FindTouch(out Touch ao_Touch)
	{
		foreach (Touch lo_Touch in Input.touches)
		{
			if (lo_Touch.fingerId == mi_FingerId)
			{
				ao_Touch = lo_Touch;
				return(true);
			}
		}

		// C# requires the out value to be set. Callers here read it only when true is returned.
		ao_Touch = new Touch();
		return(false);
	}
}
