// Stand-in for Unity's Camera (UnityEngine): view settings and the exact projection maths between world, viewport and
// screen (pixels of Screen, or of the target texture). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float? _aspect;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		// The camera being rendered (set during Render only).
		public static Camera current { get; private set; }

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in allCameras)
					if (camera.CompareTag("MainCamera"))
						return camera;
				return null;
			}
		}

		// Enabled cameras of active objects, in drawing order (depth).
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (Camera camera in FindObjectsOfType<Camera>())
					if (camera.isActiveAndEnabled)
						cameras.Add(camera);
				List<Camera> sorted = new List<Camera>(cameras);
				sorted.Sort((a, b) => a.depth != b.depth ? a.depth.CompareTo(b.depth) : cameras.IndexOf(a).CompareTo(cameras.IndexOf(b)));
				return sorted.ToArray();
			}
		}

		public static int allCamerasCount
		{
			get { return allCameras.Length; }
		}

		private float TargetWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		private float TargetHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * TargetWidth, r.y * TargetHeight, r.width * TargetWidth, r.height * TargetHeight);
			}
			set
			{
				rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight);
			}
		}

		public int pixelWidth
		{
			get { return (int)pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)pixelRect.height; }
		}

		public float aspect
		{
			get
			{
				if (_aspect.HasValue)
					return _aspect.Value;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { _aspect = value; }
		}

		public void ResetAspect()
		{
			_aspect = null;
		}

		// Nothing is drawn; the camera's scripts get their render messages.
		public void Render()
		{
			Camera previous = current;
			current = this;
			// Unity's Render also culls, draws and passes the image through OnRenderImage on the
			// camera's scripts; here only these three messages go out, in this order, and
			// OnRenderImage is never sent.
			gameObject.SendMessage("OnPreCull", SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("OnPreRender", SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
			current = previous;
		}

		// Half extents of the view at distance 1 (perspective) or at any distance (orthographic).
		private Vector2 ViewScale(float distance)
		{
			if (orthographic)
				return new Vector2(orthographicSize * aspect, orthographicSize);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(tan * aspect, tan);
		}

		// Viewport (0..1, z = distance along the view direction) of a world point.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			Vector2 scale = ViewScale(orthographic ? 1f : local.z);
			return new Vector3((local.x / scale.x + 1f) * 0.5f, (local.y / scale.y + 1f) * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			Vector2 scale = ViewScale(orthographic ? 1f : position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * scale.x, (position.y * 2f - 1f) * scale.y, position.z);
			return t.position + t.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		// A ray from the near plane through the viewport point.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
