/*
 * Thin wrapper that caches this object's Rigidbody in Awake and forwards AddForce to it.
 * RequireComponent makes Unity add a Rigidbody when this component is added without one.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]

public class Sellaria_RigidBody : MonoBehaviour 
{
	Rigidbody mo_rigidBody;

	// Use this for initialization
	protected virtual void Awake () 
	{
		mo_rigidBody = GetComponent<Rigidbody>();
	}

	protected virtual void Start () 
	{
	}

	protected virtual void OnDestroy()
	{

	}

	public void AddForce ( Vector3 av3_force )
	{
		mo_rigidBody.AddForce ( av3_force );
	}
}
