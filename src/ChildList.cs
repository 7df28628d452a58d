using UnityEngine;

/// <summary>
/// Exposes an inspector-assigned list of child objects.
/// </summary>
public class ChildList : Sellaria_GameObject 
{
	public Sellaria_GameObject[] mto_children;

	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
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

	/// <summary>
	/// Returns the stored array itself, so callers' edits change this list.
	/// </summary>
	public Sellaria_GameObject[] GetChildList()
	{
		return mto_children;
	}
}
