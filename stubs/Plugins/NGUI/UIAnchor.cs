// Stands in for NGUI's UIAnchor: keeps its object at a side or corner of the screen as seen by a UI camera.
using UnityEngine;

/// <summary>
/// Anchors only to the camera's pixel rectangle: this stub has no container, unlike NGUI's
/// UIAnchor, which can also anchor to a widget or panel.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera = null;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	void Start()
	{
		if (uiCamera == null)
		{
			UICamera uc = UICamera.FindCameraForLayer(gameObject.layer);
			if (uc != null) uiCamera = uc.cachedCamera;
		}
		Update();
	}

	void Update()
	{
		if (uiCamera == null) return;

		Rect rect = uiCamera.pixelRect;
		float cx = (rect.xMin + rect.xMax) * 0.5f;
		float cy = (rect.yMin + rect.yMax) * 0.5f;
		Vector3 v = new Vector3(cx, cy, 0f);

		if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight) v.x = rect.xMax;
		else if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft) v.x = rect.xMin;

		if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft) v.y = rect.yMax;
		else if (side == Side.Bottom || side == Side.BottomRight || side == Side.BottomLeft) v.y = rect.yMin;

		v.x += pixelOffset.x + relativeOffset.x * rect.width;
		v.y += pixelOffset.y + relativeOffset.y * rect.height;

		if (uiCamera.orthographic)
		{
			v.x = Mathf.Round(v.x);
			v.y = Mathf.Round(v.y);
		}

		Transform t = transform;
		v.z = uiCamera.WorldToScreenPoint(t.position).z;
		v = uiCamera.ScreenToWorldPoint(v);
		if (t.position != v) t.position = v;
	}
}
