/*
 * Snapshot of a transform's local position, rotation and scale that can be copied, written back
 * with Apply, or blended. The Lerp overloads mix start and end values with Vector3.Lerp and
 * Quaternion.Lerp, which clamp the percent to 0 to 1. The instance versions store the result in
 * this object, and the static ones store it in the object passed by ref.
 */
using UnityEngine;

public class Sellaria_LocalTransform
{
	Vector3 mv3_LocalPosition;
	Quaternion mo_LocalRotation;
	Vector3 mv3_LocalScale;

	public Sellaria_LocalTransform ()
	{

	}

	/// <summary>
	/// Copies the three values from a live Transform at the moment of the call; later changes to
	/// that Transform are not seen.
	/// </summary>
	public Sellaria_LocalTransform ( Transform ao_Transform )
	{
		localPosition = ao_Transform.localPosition;
		localRotation = ao_Transform.localRotation;
		localScale = ao_Transform.localScale;
	}

	public Sellaria_LocalTransform ( Sellaria_LocalTransform ao_Transform )
	{
		localPosition = ao_Transform.localPosition;
		localRotation = ao_Transform.localRotation;
		localScale = ao_Transform.localScale;
	}

	public Vector3 localPosition
	{
		get { return mv3_LocalPosition; }
		set { mv3_LocalPosition = value; }
	}

	public Quaternion localRotation
	{
		get { return mo_LocalRotation; }
		set { mo_LocalRotation = value; }
	}

	public Vector3 localScale
	{
		get { return mv3_LocalScale; }
		set { mv3_LocalScale = value; }
	}

	/// <summary>
	/// Writes local values, so where the target ends up in the world depends on its own parent.
	/// </summary>
	public void Apply( Transform ao_Transform )
	{
		ao_Transform.localPosition = localPosition;
		ao_Transform.localRotation = localRotation;
		ao_Transform.localScale = localScale;
	}

	// Instance method
	public void Lerp( Transform ao_TransformStart, Transform ao_TransformEnd, float af_Percent )
	{
		// Example: percent 0.5 between local positions (0,0,0) and (2,4,0) gives (1,2,0). A
		// percent of 1.5 is clamped and gives (2,4,0).
		Vector3 lv3_position = Vector3.Lerp( ao_TransformStart.localPosition, ao_TransformEnd.localPosition, af_Percent );
		Quaternion lo_Rotation = Quaternion.Lerp( ao_TransformStart.localRotation, ao_TransformEnd.localRotation, af_Percent );
		Vector3 lv3_LocalScale = Vector3.Lerp( ao_TransformStart.localScale, ao_TransformEnd.localScale, af_Percent );
		
		localPosition = lv3_position;
		localRotation = lo_Rotation;
		localScale = lv3_LocalScale;
	}

	// Static method

	public static void Lerp( ref Sellaria_LocalTransform ao_Transform, Transform ao_TransformStart, Transform ao_TransformEnd, float af_Percent )
	{
		// The ref argument must already be an instance, because its fields are overwritten; a null
		// one throws on the first write below.
		Vector3 lv3_position = Vector3.Lerp( ao_TransformStart.localPosition, ao_TransformEnd.localPosition, af_Percent );
		Quaternion lo_Rotation = Quaternion.Lerp( ao_TransformStart.localRotation, ao_TransformEnd.localRotation, af_Percent );
		Vector3 lv3_LocalScale = Vector3.Lerp( ao_TransformStart.localScale, ao_TransformEnd.localScale, af_Percent );
		
		ao_Transform.localPosition = lv3_position;
		ao_Transform.localRotation = lo_Rotation;
		ao_Transform.localScale = lv3_LocalScale;
	}





	// Instance method
	public void Lerp( Transform ao_TransformStart, Sellaria_LocalTransform ao_TransformEnd, float af_Percent )
	{
		// Start comes from a live Transform and end from a stored snapshot; the result goes into
		// this instance.
		Vector3 lv3_position = Vector3.Lerp( ao_TransformStart.localPosition, ao_TransformEnd.localPosition, af_Percent );
		Quaternion lo_Rotation = Quaternion.Lerp( ao_TransformStart.localRotation, ao_TransformEnd.localRotation, af_Percent );
		Vector3 lv3_LocalScale = Vector3.Lerp( ao_TransformStart.localScale, ao_TransformEnd.localScale, af_Percent );
		
		localPosition = lv3_position;
		localRotation = lo_Rotation;
		localScale = lv3_LocalScale;
	}
	
	// Static method
	
	public static void Lerp( ref Sellaria_LocalTransform ao_Transform, Sellaria_LocalTransform ao_TransformStart, Sellaria_LocalTransform ao_TransformEnd, float af_Percent )
	{
		Vector3 lv3_position = Vector3.Lerp( ao_TransformStart.localPosition, ao_TransformEnd.localPosition, af_Percent );
		Quaternion lo_Rotation = Quaternion.Lerp( ao_TransformStart.localRotation, ao_TransformEnd.localRotation, af_Percent );
		Vector3 lv3_LocalScale = Vector3.Lerp( ao_TransformStart.localScale, ao_TransformEnd.localScale, af_Percent );
		
		ao_Transform.localPosition = lv3_position;
		ao_Transform.localRotation = lo_Rotation;
		ao_Transform.localScale = lv3_LocalScale;
	}
}
