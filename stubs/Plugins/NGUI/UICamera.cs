// Stands in for NGUI's UICamera: turns mouse and touch input on a camera into OnPress/OnClick/OnDrag messages
// sent to the collider under the pointer (the topmost by widget depth), and finds the UI camera drawing a layer.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Every active UICamera; the first one handles the input for all of them.</summary>
	static public List<UICamera> list = new List<UICamera>();

	public LayerMask eventReceiverMask = -1;
	public float rangeDistance = -1f;
	public float mouseDragThreshold = 4f;
	public float mouseClickThreshold = 10f;
	public float touchDragThreshold = 40f;
	public float touchClickThreshold = 40f;

	class Pointer
	{
		public GameObject pressed;
		public Vector2 lastPos;
		public float totalDelta;
		public bool dragStarted;
	}

	static bool mNotifying = false;

	Camera mCam;
	Pointer mMouse;
	Dictionary<int, Pointer> mTouches = new Dictionary<int, Pointer>();

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	/// <summary>The UI camera whose camera draws the given layer.</summary>
	static public UICamera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		for (int i = 0; i < list.Count; ++i)
		{
			UICamera cam = list[i];
			Camera uc = cam.cachedCamera;
			if (uc != null && (uc.cullingMask & layerMask) != 0) return cam;
		}
		return null;
	}

	/// <summary>Sends the named message to the object if it is active.</summary>
	static public void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying) return;
		mNotifying = true;
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		mNotifying = false;
	}

	/// <summary>The object whose collider lies under the screen position, searched through every UI camera.</summary>
	static public GameObject Raycast(Vector3 inPos)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			UICamera cam = list[i];
			if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;
			Camera uc = cam.cachedCamera;
			if (uc == null) continue;
			if (!uc.pixelRect.Contains(new Vector2(inPos.x, inPos.y))) continue;

			Ray ray = uc.ScreenPointToRay(inPos);
			int mask = uc.cullingMask & (int)cam.eventReceiverMask;
			float dist = (cam.rangeDistance > 0f) ? cam.rangeDistance : uc.farClipPlane - uc.nearClipPlane;
			// Of the colliders under the pointer, the one whose widgets are drawn on top (the nearest on a tie).
			GameObject top = null;
			int topDepth = int.MinValue;
			foreach (RaycastHit hit in Physics.RaycastAll(ray, dist, mask))
			{
				if (IsHidden(hit.collider.gameObject)) continue;
				int depth = CalculateRaycastDepth(hit.collider.gameObject);
				if (depth > topDepth)
				{
					top = hit.collider.gameObject;
					topDepth = depth;
				}
			}
			if (top != null) return top;
		}
		return null;
	}

	/// <summary>A collider whose widgets are all switched off is not drawn and takes no touch.</summary>
	static bool IsHidden(GameObject go)
	{
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		return widgets.Length > 0 && System.Array.TrueForAll(widgets, w => !w.enabled);
	}

	/// <summary>As NGUITools.CalculateRaycastDepth: the depth of the object's widget, else the lowest of its children's.</summary>
	static int CalculateRaycastDepth(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.depth;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return 0;
		int depth = int.MaxValue;
		for (int i = 0; i < widgets.Length; ++i) depth = Mathf.Min(depth, widgets[i].depth);
		return depth;
	}

	void Update()
	{
		if (list.Count == 0 || list[0] != this) return;

		if (Input.touchCount > 0)
		{
			ProcessTouches();
		}
		else
		{
			ProcessMouse();
		}
	}

	void ProcessMouse()
	{
		Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if (Input.GetMouseButtonDown(0))
		{
			mMouse = Press(pos);
		}
		else if (mMouse != null)
		{
			Move(mMouse, pos, mouseDragThreshold);
			if (Input.GetMouseButtonUp(0))
			{
				Release(mMouse, pos, mouseClickThreshold);
				mMouse = null;
			}
		}
	}

	void ProcessTouches()
	{
		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
			Pointer p;
			mTouches.TryGetValue(touch.fingerId, out p);

			if (touch.phase == TouchPhase.Began)
			{
				mTouches[touch.fingerId] = Press(touch.position);
			}
			else if (p != null)
			{
				Move(p, touch.position, touchDragThreshold);
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					Release(p, touch.position, touchClickThreshold);
					mTouches.Remove(touch.fingerId);
				}
			}
		}
	}

	static Pointer Press(Vector2 pos)
	{
		Pointer p = new Pointer();
		p.pressed = Raycast(pos);
		p.lastPos = pos;
		Notify(p.pressed, "OnPress", true);
		return p;
	}

	static void Move(Pointer p, Vector2 pos, float dragThreshold)
	{
		Vector2 delta = pos - p.lastPos;
		if (delta.sqrMagnitude < 0.0001f) return;
		p.lastPos = pos;
		p.totalDelta += delta.magnitude;
		if (!p.dragStarted && p.totalDelta > dragThreshold) p.dragStarted = true;
		if (p.dragStarted) Notify(p.pressed, "OnDrag", delta);
	}

	static void Release(Pointer p, Vector2 pos, float clickThreshold)
	{
		if (p.pressed == null) return;
		Notify(p.pressed, "OnPress", false);
		GameObject current = Raycast(pos);
		if (p.totalDelta < clickThreshold && current == p.pressed)
		{
			Notify(p.pressed, "OnClick", null);
		}
		else if (p.dragStarted && current != p.pressed)
		{
			// a drag released on another collider is dropped on it (drag and drop)
			Notify(current, "OnDrop", p.pressed);
		}
	}
}
