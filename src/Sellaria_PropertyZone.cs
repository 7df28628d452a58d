/*
 * Applies its property components to objects in its trigger. Awake gathers every Sellaria_Property
 * in its own hierarchy, and each trigger-stay call offers them to the other collider's object.
 */
using UnityEngine;

public class Sellaria_PropertyZone : Sellaria_GameObject
{
	Sellaria_Property[] mto_Property;

	protected override void Awake () 
	{
		base.Awake();

		mto_Property = gameObject.GetComponentsInChildren<Sellaria_Property>();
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

	public Sellaria_Property[] pto_Property
	{
		get
		{
			return mto_Property;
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
	}
	
	public override void HandleOnTriggerStay ( Collider other)
	{		
		// Only components on the visitor's own object are read, not those on its children. Each
		// one calls SetProperty with each same-type zone property, once per stay call.
		Sellaria_Property[] lto_Property = other.GetComponents<Sellaria_Property>();
		
		foreach ( Sellaria_Property lo_PropertySrc in lto_Property )  
		{
			foreach ( Sellaria_Property lo_PropertyDst in pto_Property )  
			{
				lo_PropertySrc.TryApplyProperty(lo_PropertyDst);
			}
		}
	}
	
	public override void HandleOnTriggerEnter ( Collider other)
	{
	}
}
