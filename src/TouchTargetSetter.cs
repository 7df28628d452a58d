using UnityEngine;

public class TouchTargetSetter : InputControl
{
	public Transform mo_TouchTarget;

	public TouchTargets.eTouchTargetID me_TouchTargetID;

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	// Update is called once per frame
	protected override void Update()
	{
		// base.Update runs even while paused; only the target sending below is skipped.
		base.Update();

		// paused, don't tick the touch codde
		if( GameFlowManager.IsPaused() )
		{
			return;
		}

		// There may be multiple touches, although not likely...
		if (0 < AssignedTouches.Count)
		{
			// Only the first assigned touch is used.
			InputController.sAssignedTouch lo_TouchBase = AssignedTouches[0];
			TouchInfo lo_Touch = lo_TouchBase.GetTouchInfo();

			if (lo_Touch.IsTapped())
			{
				// A fixed target transform wins over the hit point.
				if (null != mo_TouchTarget)
				{
					InputController.GetInstance().SendTouchTarget(me_TouchTargetID, mo_TouchTarget.position);
				}
				else
				{
					// Need to re-check for the collison
					InputController.sTouchCollision lo_TouchCollision = new InputController.sTouchCollision();
					// Raycast again through the camera the touch was assigned with, and send the
					// point only if this control is still what the touch hits, since bleed-over
					// can leave a touch assigned here while it is over another control.
					if (InputController.GetInstance().CollideTouchPoint(lo_Touch.GetPosition(),
																 lo_TouchBase.GetCamera(),
																 ref lo_TouchCollision))
					{
						if (lo_TouchCollision.o_CollidedControl == this)	// In case it is collided....This is needed because of bleedover
																			// want to intercept wrong collision.
						{
							// Take the collision position
							InputController.GetInstance().SendTouchTarget(me_TouchTargetID, lo_TouchCollision.o_HitInfo.point);
						}
					}
				}
			}
		}
	}
}
