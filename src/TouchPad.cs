using UnityEngine;

// Can control a Virtual Pointing device axis.
public class TouchPad : InputControl
{
	// Use this for initialization
	protected override void Awake()
	{
		// Adds nothing; the inherited SetAxis writes the inverted value to me_MappedAxis.
		base.Awake();
	}

	protected override void Start ()
	{
		base.Start();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy();
	}
}
