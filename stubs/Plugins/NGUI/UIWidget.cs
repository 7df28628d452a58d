// Stands in for NGUI's UIWidget: a sized, coloured, depth-sorted rectangle drawn by its panel.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>Where the pivot lies inside the rectangle, (0,0) bottom-left to (1,1) top-right.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = 0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = 1f;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
			else if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) v.y = 1f;
			return v;
		}
	}

	/// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			Transform wt = cachedTransform;
			return new Vector3[]
			{
				wt.TransformPoint(new Vector3(x0, y0, 0f)),
				wt.TransformPoint(new Vector3(x0, y1, 0f)),
				wt.TransformPoint(new Vector3(x1, y1, 0f)),
				wt.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	/// <summary>The panel that draws this widget: the nearest UIPanel at or above it.</summary>
	public UIPanel panel
	{
		get
		{
			Transform t = cachedTransform;
			while (t != null)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
				t = t.parent;
			}
			return null;
		}
	}

	/// <summary>Whether the widget is drawn: enabled, active in the hierarchy, its panel enabled and its final alpha above zero.</summary>
	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			UIPanel p = panel;
			if (p != null && !p.enabled) return false;
			return finalAlpha > 0.001f;
		}
	}
}
