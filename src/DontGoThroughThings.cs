using UnityEngine;

public class DontGoThroughThings : MonoBehaviour
{
	public LayerMask mo_LayerMask; //make sure we aren't in this layer 
	public float mf_SkinWidth = 0.1f; //probably doesn't need to be changed 
	
	// We recommend that you call init from Start
	//gameobject with rigidbody and collider
	public void Init(Rigidbody ao_Rigidbody, Collider ao_Collider)
	{
		mo_RigidBody = ao_Rigidbody;
		mo_Collider = ao_Collider;

		// Offset from the rigidbody position to the collider center, so rays start at the center.
		mv3_RaycastOffset = mo_Collider.bounds.center - mo_RigidBody.position;
	}
	
	public Rigidbody mo_RigidBody;
	public Collider mo_Collider;
	
	// This is to store our offset when we raycast from the center of the object 
	// to the outer rim in the direction we are heading
	Vector3 mv3_RaycastOffset; 

	float mf_MinimumExtent;
	float mf_PartialExtent;
	float mf_SqrMinimumExtent;
	Vector3 mv3_PreviousPosition;

	//This happens every time the object is activated
	public void OnEnable()
	{
		if ( mo_RigidBody != null )
		{
			mv3_PreviousPosition = mo_RigidBody.position;
		}
	}
	
	protected void Awake()
	{

	}

	// Use this for initialization
	protected void Start()
	{
		// Needs both fields set, either by Init before Start or in the inspector.
		mv3_PreviousPosition = mo_RigidBody.position;

		// Smallest half-size of the bounds; only steps longer than this are raycast.
		mf_MinimumExtent = Mathf.Min( Mathf.Min(mo_Collider.bounds.extents.x, mo_Collider.bounds.extents.y), mo_Collider.bounds.extents.z);
		// Example: extent 0.5 with skin 0.1 gives 0.45, so the body stops just short of the hit
		// point.
		mf_PartialExtent = mf_MinimumExtent * (1.0f - mf_SkinWidth);

		mf_SqrMinimumExtent = mf_MinimumExtent * mf_MinimumExtent; 
	}
	
	// FixedUpdate is called once per physics tick.
	protected void FixedUpdate ()
	{
		// have we moved more than our minimum extent? 
		Vector3 movementThisStep = mo_RigidBody.position - mv3_PreviousPosition; 
		float movementSqrMagnitude = movementThisStep.sqrMagnitude;

		if (movementSqrMagnitude > mf_SqrMinimumExtent)
		{ 
			float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude); 
			RaycastHit hitInfo;

			// check for obstructions we might have missed 
			
			if ( Physics.Raycast( mv3_PreviousPosition + mv3_RaycastOffset, movementThisStep, out hitInfo, movementMagnitude, mo_LayerMask.value ))
			{ 
				Vector3 wantedPosition = hitInfo.point - (movementThisStep/movementMagnitude) * mf_PartialExtent; 

				// move the object to the position we would have been had we not collided with anything
				mo_RigidBody.position = wantedPosition;
			}
		}
		
		// Recorded after any correction, so the next step is measured from the adjusted position.
		mv3_PreviousPosition = mo_RigidBody.position;

	}
}
