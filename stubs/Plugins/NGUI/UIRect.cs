// Stands in for NGUI's UIRect: the base of widgets and panels (cached transform/game object, alpha, world corners).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	Transform mTrans;
	GameObject mGo;

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null) mTrans = transform;
			return mTrans;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			if (mGo == null) mGo = gameObject;
			return mGo;
		}
	}

	/// <summary>The rectangle's own alpha.</summary>
	public abstract float alpha { get; set; }

	/// <summary>The nearest UIRect above this one in the hierarchy (NGUI's rect parent).</summary>
	public UIRect parent
	{
		get
		{
			Transform t = cachedTransform.parent;
			while (t != null)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
				t = t.parent;
			}
			return null;
		}
	}

	/// <summary>The alpha the rectangle is drawn with: its own alpha times that of every rect above it.</summary>
	public float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return (p != null) ? p.finalAlpha * alpha : alpha;
		}
	}
}
