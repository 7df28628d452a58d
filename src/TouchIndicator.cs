/*
 * Places one particle emitter at each touch assigned to the global InputController, in list order,
 * and turns off emission on the leftover emitters; nothing changes while the game is paused.
 */
using UnityEngine;

public class TouchIndicator : MonoBehaviour
{
	Camera mo_camera;

	public ParticleEmitter mo_touchIndicatorEffect;

	public ParticleEmitter[] mto_touchIndicatorEffects;

	// Use this for initialization
	void Start ()
	{
		mo_camera = GetComponent<Camera>();
	}

	// Update is called once per frame
	void Update ()
	{
		// paused, don't tick the touch codde
		if( GameFlowManager.IsPaused() )
		{
			return;
		}

		int i = 0;
		foreach (ParticleEmitter lo_touchIndicatorEffect in mto_touchIndicatorEffects)
		{
			if (i < InputController.GetInstance().AssignedTouches.Count)
			{
				Vector3 lo_position = mo_camera.ScreenToWorldPoint(InputController.GetInstance().AssignedTouches[i].GetTouchInfo().GetPosition());
				// The world z is overwritten with a fixed depth after the screen-to-world
				// conversion.
				lo_position.z = 75;
				lo_touchIndicatorEffect.transform.position = lo_position;
				lo_touchIndicatorEffect.emit = true;

				i += 1;
			}

			else
			{
				lo_touchIndicatorEffect.emit = false;
			}
		}
	}
}
