using UnityEngine;

// One finger on the screen as the input controls see it: from the frame it touched down until the frame after it
// was lifted.  The InputController updates it first thing every frame and drops it once it no longer exists.
public abstract class TouchInfo
{
	protected const float kf_TapMaxDistance = 40f;		// In pixels: a touch that moved farther is a drag, not a tap.
	protected const float kf_TapMaxDuration = 0.5f;		// In seconds: a touch held longer is a press, not a tap.

	protected Vector2 mv2_Position;
	protected Vector2 mv2_StartPosition;
	protected float mf_StartTime;
	protected float mf_MaxDistanceFromStart;
	protected bool mb_Exists;
	protected bool mb_Released;

	// Reads this frame's state of the finger.
	public abstract void Update();

	public Vector2 GetPosition()
	{
		return(mv2_Position);
	}

	// False once the finger is gone (the frame after it was lifted).
	public bool Exists()
	{
		return(mb_Exists);
	}

	// The finger was lifted this frame.
	public bool IsReleased()
	{
		return(mb_Released);
	}

	// The finger was lifted this frame, soon after touching down and near where it touched down.
	public bool IsTapped()
	{
		// Time.time is read in the release frame, so this is the time held. Down at 1.2 s and up
		// at 1.6 s gives 0.4 s, a tap if it never moved over 40 px.
		return(mb_Released
			&& (Time.time - mf_StartTime) <= kf_TapMaxDuration
			&& mf_MaxDistanceFromStart <= kf_TapMaxDistance);
	}

	protected void Begin(Vector2 av2_Position)
	{
		mv2_Position = av2_Position;
		mv2_StartPosition = av2_Position;
		mf_StartTime = Time.time;
		mf_MaxDistanceFromStart = 0f;
		mb_Exists = true;
		mb_Released = false;
	}

	protected void Move(Vector2 av2_Position, bool ab_Released)
	{
		mv2_Position = av2_Position;
		// Keeps the farthest distance, so a finger that strayed and came back is still not a tap.
		mf_MaxDistanceFromStart = Mathf.Max(mf_MaxDistanceFromStart, Vector2.Distance(mv2_StartPosition, av2_Position));
		mb_Released = ab_Released;
	}

	protected void End()
	{
		mb_Exists = false;
		// Released is cleared so a gone touch never reports a release or a tap again.
		mb_Released = false;
	}
}
