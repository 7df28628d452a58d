/*
 * Snapshot of a transform that mixes spaces: position and rotation are world values, and scale is
 * local. Apply writes them back the same way, so under a scaled parent the restored size follows
 * that parent's scale rather than the captured world size.
 */
using UnityEngine;

public class Sellaria_Transform 
{
	Vector3 mv3_Position;
	Quaternion mo_Rotation;
	Vector3 mv3_LocalScale;

	public Sellaria_Transform ()
	{
	}
	
	public Sellaria_Transform ( Transform ao_Transform )
	{
		pv3_Position = ao_Transform.position;
		po_Rotation = ao_Transform.rotation;
		pv3_LocalScale = ao_Transform.localScale;
	}
	
	public Vector3 pv3_Position
	{
		get
		{ 
			return mv3_Position; 
		}
		set 
		{ 
			mv3_Position = value; 
		}
	}
	
	public Quaternion po_Rotation
	{
		get
		{ 
			return mo_Rotation; 
		}
		set 
		{ 
			mo_Rotation = value; 
		}
	}

	public Vector3 pv3_LocalScale
	{
		get
		{ 
			return mv3_LocalScale; 
		}
		set 
		{ 
			mv3_LocalScale = value; 
		}
	}
	
	public void Apply( Transform ao_Transform )
	{
		ao_Transform.position = pv3_Position;
		ao_Transform.rotation = po_Rotation;
		ao_Transform.localScale = pv3_LocalScale;
	}
}
