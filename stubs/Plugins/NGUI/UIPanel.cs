// Stands in for NGUI's UIPanel: draws the widgets below it in depth order; disabling it hides them, its alpha fades them.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth = 0;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>Panels draw in order of depth, higher ones in front.</summary>
	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}
