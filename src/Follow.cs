/*
 * Moves this object toward a target's position plus an offset in each physics step, with per-axis
 * locks and a dead zone. Speed grows with the distance beyond that zone through a quadratic, a
 * linear and a constant term. It is capped at that distance.
 */
using UnityEngine;

public class Follow : MonoBehaviour 
{
	Transform mo_Transform;
	[SerializeField]
	Transform mo_Target;

	[SerializeField]
	float mf_FollowDistance;
	[SerializeField]
	float mf_FollowSpeed_Quadratic = 0.5f;
	[SerializeField]
	float mf_FollowSpeed_Linear = 0.75f;
	[SerializeField]
	float mf_FollowSpeed_Constant;

	[SerializeField]
	bool mb_FollowX = true;
	[SerializeField]
	bool mb_FollowY = true;
	[SerializeField]
	bool mb_FollowZ = true;

	/// <summary>
	/// This is added to the target position, and only the private SetOffset changes it.
	/// </summary>
	Vector3 mv3_Offset; // Distance to maintain with the target 

	// Use this for initialization
	protected virtual void Awake () 
	{
		mo_Transform = transform;
	}
	
	// Use this for initialization
	protected virtual void Start () 
	{

	}
	
	protected virtual void OnDestroy()
	{
		
	}
	
	public Transform Target 
	{ 
		get
		{ 
			return mo_Target; 
		}
	}

	public float FollowDistance
	{ 
		get
		{ 
			return mf_FollowDistance; 
		}
	}

	public float FollowSpeed_Quadratic
	{ 
		get
		{ 
			return mf_FollowSpeed_Quadratic; 
		}
	}
	
	public float FollowSpeed_Linear
	{ 
		get
		{ 
			return mf_FollowSpeed_Linear; 
		}
	}
	
	public float FollowSpeed_Constant
	{ 
		get
		{ 
			return mf_FollowSpeed_Constant; 
		}
	}

	public Vector3 GetOffset()
	{ 
		return mv3_Offset; 
	}
	
	void SetOffset( Vector3 av3_Offset )
	{
		mv3_Offset = av3_Offset;
	}
	
	public bool pb_FollowX
	{ 
		get
		{ 
			return mb_FollowX; 
		}
		set 
		{ 
			mb_FollowX = value; 
		}
	}
	
	public bool pb_FollowY
	{ 
		get
		{ 
			return mb_FollowY; 
		}
		set 
		{ 
			mb_FollowY = value; 
		}
	}
	
	public bool pb_FollowZ
	{ 
		get
		{ 
			return mb_FollowZ; 
		}
		set 
		{ 
			mb_FollowZ = value; 
		}
	}
	
	protected virtual void Update()
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}
	}
	
	protected virtual void FixedUpdate()
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}
		
		// If a Target is assigned, move towards it
		if ( Target != null )
		{
			// A locked axis takes this object's own coordinate, so the difference along it becomes
			// zero.
			Vector3 lv3_Next_Target_pos = Target.position + GetOffset();
			
			// Force not to move in some axis
			if ( pb_FollowX == false )
			{
				lv3_Next_Target_pos.x = mo_Transform.position.x;
			}
			if ( pb_FollowY == false )
			{
				lv3_Next_Target_pos.y = mo_Transform.position.y;
			}
			if ( pb_FollowZ == false )
			{
				lv3_Next_Target_pos.z = mo_Transform.position.z;
			}
			
			// Move the Camera with a Speed
			Vector3 lo_Current_to_Next = new Vector3 (
				lv3_Next_Target_pos.x - mo_Transform.position.x, 
				lv3_Next_Target_pos.y - mo_Transform.position.y, 
				lv3_Next_Target_pos.z - mo_Transform.position.z);
			
			Vector3 lv3_Apply_Vector = Vector3.zero;
			
			float lf_distance = lo_Current_to_Next.magnitude;
			
			// Inside FollowDistance nothing moves; this is the dead zone.
			if ( lf_distance > FollowDistance )
			{
				lf_distance -= FollowDistance;
				
				// Example: an object 5 units away with FollowDistance 1 is 4 beyond the zone. With
				// the defaults 0.5 and 0.75, a constant of 0 and a fixedDeltaTime of 0.02, the
				// step is (8 + 3 + 0) * 0.02 = 0.22. That is below 4, so it moves 0.22. The Min
				// keeps large steps from crossing into the dead zone.
				lv3_Apply_Vector = 
					lo_Current_to_Next.normalized * 
						Mathf.Min( lf_distance, (
						mf_FollowSpeed_Quadratic * lf_distance * lf_distance + 
						mf_FollowSpeed_Linear * lf_distance + 
						mf_FollowSpeed_Constant )  * Time.fixedDeltaTime );
			}
			
			mo_Transform.position = mo_Transform.position + lv3_Apply_Vector;
		}
	}
}
