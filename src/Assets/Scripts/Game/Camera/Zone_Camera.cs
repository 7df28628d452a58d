/// <summary>
/// Zone_Camera.cs.
/// 
/// Offset to camera position in this zone.
/// </summary>

using UnityEngine;

/// <summary>
/// Holds the camera settings for a zone. Sellaria_Camera.StartTransition reads the offset, field of
/// view, transition time and boundaries from it.
/// </summary>
public class Zone_Camera : Sellaria_GameObject
{
	public Vector3 mv3_CameraOffset;
	public float mf_FOV;
	/// <summary>
	/// Duration in the same time units as the camera's timer. A value of zero or less makes the
	/// camera jump to the targets on its first update.
	/// </summary>
	public float mf_TransitionTime = 1.0f;

	/// <summary>
	/// Copied by value when a transition starts, so later edits here do not affect a transition
	/// already running. Must not be null.
	/// </summary>
	public Sellaria_Camera.CameraBoundaries mo_CameraBoundaries;
	public Sellaria_Camera.CameraBoundaries GetCameraBoundaries()
	{
		return mo_CameraBoundaries;
	}


	protected override void Awake ()
	{
		base.Awake ();
	}


	protected override void Start()
	{
		base.Start();
	}


	protected override void OnDestroy()
	{
		base.OnDestroy();
	}


	// ============================================================================================================================================
	// GETTERS

	public Vector3 GetOffset()
	{
		return mv3_CameraOffset;
	}

	public float GetFOV()
	{
		return mf_FOV;
	}

	public float GetTransitionTime()
	{
		return mf_TransitionTime;
	}


	protected override void Update ()
	{
		base.Update ();
		if (GameFlowManager.IsPaused())
        {
            return;
        }
	}


	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();
		if (GameFlowManager.IsPaused())
        {
            return;
        }
	}


	public override void HandleOnTriggerStay(Collider other)
	{
	}
}
