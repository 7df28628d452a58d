/*
 * Turns trigger contacts into a per-frame state and a message. OnTriggerStay marks contact during
 * physics steps. LateUpdate latches that mark into IsTriggered and resets it, but only in frames
 * where an unpaused FixedUpdate ran.
 */
using UnityEngine;

public class Sellaria_TriggerZone : MonoBehaviour
{
	Collider mo_collider;
	bool mb_IsTriggered = false;
	bool mb_IsTriggeredThisFrame = false;
	bool mb_FixedUpdateHappened = false;
	
	[SerializeField]
	GameObject mo_MessageTarget;
	[SerializeField]
	string msz_Message;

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

	public GameObject po_MessageTarget
	{ 
		get
		{
			return mo_MessageTarget;
		}
		set
		{
			mo_MessageTarget = value;
		}
	}

	public string psz_Message
	{ 
		get
		{
			return msz_Message;
		}
		set
		{
			msz_Message = value;
		}
	}

	protected virtual void Update () 
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}
	}
	
	protected virtual void FixedUpdate () 
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}

		mb_FixedUpdateHappened = true;
	}
	
	protected virtual void LateUpdate()
	{
		if ( mb_FixedUpdateHappened )
		{
			// Frames without a physics step, or while paused, skip this, so IsTriggered keeps its
			// last value.
			mb_IsTriggered = mb_IsTriggeredThisFrame;

			mb_FixedUpdateHappened = false;
			mb_IsTriggeredThisFrame = false;

			// The message is sent once per latched frame while contact lasts, and it needs a
			// target and a message name assigned.
			if ( mb_IsTriggered )
			{
				// Send Message
				po_MessageTarget.SendMessage(psz_Message);
			}
		}
	}

	void OnTriggerStay ( Collider other)
	{		
		mb_IsTriggeredThisFrame = true;
	}

	public bool IsTriggered()
	{
		return mb_IsTriggered;
	}
}
