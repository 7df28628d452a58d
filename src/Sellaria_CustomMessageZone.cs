/*
 * Hands messages to objects that stay in its trigger. At Awake it gathers every
 * Sellaria_CustomMessage in its own hierarchy. On each trigger-stay call it pairs them with those
 * on the other collider's object.
 */
using UnityEngine;

public class Sellaria_CustomMessageZone : Sellaria_GameObject 
{
	Sellaria_CustomMessage[] mto_CustomMessage;

	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();

		mto_CustomMessage = gameObject.GetComponentsInChildren<Sellaria_CustomMessage>();
	}
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public Sellaria_CustomMessage[] pto_CustomMessage
	{
		get
		{
			return mto_CustomMessage;
		}
	}

	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();
		
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}
	}

	
	public override void HandleOnCollisionEnter ( Collision collision )
	{
		// Nothing
	}
	
	public override void HandleOnTriggerStay ( Collider other)
	{		
		// Each visitor component calls TrySendCustomMessage with each zone component. So
		// SendCustomMessage runs on the visitor, given the zone's component, for every same-type
		// pair. Two visitor components and three zone components make six tries.
		Sellaria_CustomMessage[] lto_CustomMessage = other.GetComponents<Sellaria_CustomMessage>();

		foreach ( Sellaria_CustomMessage lo_CustomMessageSrc in lto_CustomMessage )  
		{
			foreach ( Sellaria_CustomMessage lo_CustomMessageDst in pto_CustomMessage )  
			{
				lo_CustomMessageSrc.TrySendCustomMessage(lo_CustomMessageDst);
			}
		}
	}
	
	public override void HandleOnTriggerEnter ( Collider other)
	{		
	}
}
