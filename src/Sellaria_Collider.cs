/*
 * Lets a collider report its physics events elsewhere. Each enter, stay and exit collision or
 * trigger event can be forwarded to an owner Sellaria_GameObject and is then passed to at most one
 * registered delegate per event kind. Two static helpers find a component of a given type starting
 * from a collider. They fall back to the owner named by a Sellaria_Collider on that collider's
 * object.
 */
using UnityEngine;

public class Sellaria_Collider : MonoBehaviour 
{
	Collider mo_collider;
	/// <summary>
	/// This is needed whenever mb_ForwardEventsToOwner is true, because each event handler then
	/// calls into it.
	/// </summary>
	public Sellaria_GameObject mo_owner;
	public bool mb_ForwardEventsToOwner = false;

	// Use this for initialization
	protected virtual void Awake () 
	{
		mo_collider = GetComponent<Collider>();
	}
	
	// Use this for initialization
	protected virtual void Start () 
	{
	
	}

	protected virtual void OnDestroy()
	{

	}

	public Collider GetCollider()
	{
		return mo_collider;
	}

	public Sellaria_GameObject GetOwner()
	{
		return mo_owner;
	}
	
	//////////////////////////////////////////////////////////////
	// CUSTOM CALLBACK

	public delegate void CollisionCallback(Collision collision);
	public delegate void TriggerCallback(Collider ao_Other);
	
	/// <summary>
	/// The values 0 to 2 index the three-slot callback arrays below, so adding a member needs
	/// larger arrays.
	/// </summary>
	public enum eCollisionCallbackType
	{
		ke_Enter,
		ke_Exit,
		ke_Stay,
	}
	
	public enum eTriggerCallbackType
	{
		ke_Enter,
		ke_Exit,
		ke_Stay,
	}
	
	
	/// <summary>
	/// Each slot holds one delegate: setting a slot replaces the earlier delegate, and null
	/// disables that event kind.
	/// </summary>
	CollisionCallback[] mto_CollisionCallback = new CollisionCallback[3];
	TriggerCallback[] mto_TriggerCallback = new TriggerCallback[3];

	public void SetCollisionCallback(eCollisionCallbackType ae_CollisionCallbackType,CollisionCallback ao_CollisionCallback)
	{
		mto_CollisionCallback[(int)ae_CollisionCallbackType] = ao_CollisionCallback;
	}
	
	/// <summary>
	/// Only a delegate that has been set runs; empty slots are skipped.
	/// </summary>
	void ExecuteCollisionCallback(eCollisionCallbackType ae_CollisionCallbackType, Collision ao_Collision)
	{
		if (mto_CollisionCallback[(int)ae_CollisionCallbackType] != null)
		{
			mto_CollisionCallback[(int)ae_CollisionCallbackType](ao_Collision);
		}
	}

	void OnCollisionEnter ( Collision collision )
	{
		// In every event handler here, the owner's handling runs before the delegate.
		if (mb_ForwardEventsToOwner)
		{
			mo_owner.HandleOnCollisionEnter ( collision );
		}

		ExecuteCollisionCallback(eCollisionCallbackType.ke_Enter,collision);
	}
	
	void OnCollisionExit ( Collision collision )
	{
		if (mb_ForwardEventsToOwner)
		{
			mo_owner.HandleOnCollisionExit ( collision );
		}

		ExecuteCollisionCallback(eCollisionCallbackType.ke_Exit,collision);
	}
	
	void OnCollisionStay ( Collision collision )
	{
		if (mb_ForwardEventsToOwner)
		{
			mo_owner.HandleOnCollisionStay ( collision );
		}

		ExecuteCollisionCallback(eCollisionCallbackType.ke_Stay,collision);
	}

	
	
	
	/// <summary>
	/// Trigger delegates use their own array, so a collision callback and a trigger callback of the
	/// same kind can coexist.
	/// </summary>
	public void SetTriggerCallback(eTriggerCallbackType ae_TriggerCallbackType,TriggerCallback ao_TriggerCallback)
	{
		mto_TriggerCallback[(int)ae_TriggerCallbackType] = ao_TriggerCallback;
	}
	
	void ExecuteTriggerCallback(eTriggerCallbackType ae_TriggerCallbackType, Collider ao_Other)
	{
		if (mto_TriggerCallback[(int)ae_TriggerCallbackType] != null)
		{
			mto_TriggerCallback[(int)ae_TriggerCallbackType](ao_Other);
		}
	}
	
	void OnTriggerEnter ( Collider other)
	{
		if (mb_ForwardEventsToOwner)
		{
			mo_owner.HandleOnTriggerEnter ( other );
		}
		
		ExecuteTriggerCallback(eTriggerCallbackType.ke_Enter,other);
	}
	
	void OnTriggerExit ( Collider other )
	{
		if (mb_ForwardEventsToOwner)
		{
			mo_owner.HandleOnTriggerExit ( other );
		}

		ExecuteTriggerCallback(eTriggerCallbackType.ke_Exit,other);
	}

	void OnTriggerStay ( Collider other )
	{
		if (mb_ForwardEventsToOwner)
		{
			mo_owner.HandleOnTriggerStay ( other );
		}
		
		ExecuteTriggerCallback(eTriggerCallbackType.ke_Stay,other);
	}

	
	/// <summary>
	/// Looks on the collider's own object first. Only if nothing is found there does it ask the
	/// owner of a Sellaria_Collider attached to that object.
	/// </summary>
	public static T GetComponentFromCollider<T> ( Collider ao_collider ) where T : Component 
	{
		// Look for the component on the collider's object
		
		T lo_ColliderComponent = ao_collider.gameObject.GetComponent ( typeof (T) ) as T;
		if ( lo_ColliderComponent != null ) 
		{
			return lo_ColliderComponent;
		}
		
		// Try Lookign in my collider Component
		Sellaria_Collider lo_SellariaCollider = ao_collider.GetComponent <Sellaria_Collider> ();
		
		if ( lo_SellariaCollider != null ) 
		{
			lo_ColliderComponent = lo_SellariaCollider.GetOwner().GetComponent ( typeof (T) ) as T;
			if ( lo_SellariaCollider != null ) 
			{
				return lo_ColliderComponent;
			}
		}

		// This is reached when the collider's object has no Sellaria_Collider.
		return null;
	}

	/// <summary>
	/// Same two-step search, but GetComponentInChildren also searches descendants, starting with
	/// the object itself.
	/// </summary>
	public static T GetComponentFromColliderChildren<T> ( Collider ao_collider ) where T : Component 
	{
		// Look for the component in the collider's object and its children
		
		T lo_ColliderComponent = ao_collider.gameObject.GetComponentInChildren ( typeof (T) ) as T;
		if ( lo_ColliderComponent != null ) 
		{
			return lo_ColliderComponent;
		}
		
		// Try Lookign in my collider Component
		Sellaria_Collider lo_SellariaCollider = ao_collider.GetComponent <Sellaria_Collider> ();
		
		if ( lo_SellariaCollider != null ) 
		{
			lo_ColliderComponent = lo_SellariaCollider.GetOwner().GetComponentInChildren ( typeof (T) ) as T;
			if ( lo_SellariaCollider != null ) 
			{
				return lo_ColliderComponent;
			}
		}
		
		return null;
	}
}
