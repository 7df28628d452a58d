// Stand-in for Unity's Collider (UnityEngine): the shape base class; each shape answers ray and closest-point queries.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool isTrigger { get; set; }

		internal override bool IsEnabledFlag
		{
			get { return _enabled; }
		}

		// Enabled and on an active object: the collider takes part in physics queries.
		internal bool IsLive
		{
			get { return this != null && _enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		// World-space axis-aligned bounds of the shape.
		public abstract Bounds bounds { get; }

		// World-space ray intersection; hit.distance is along the (normalized) ray direction.
		internal abstract bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo);

		// The point of the shape (surface or inside) nearest to a world point.
		internal abstract Vector3 ClosestPointShape(Vector3 position);

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			if (!IsLive)
			{
				hitInfo = new RaycastHit();
				return false;
			}
			return RaycastShape(ray, maxDistance, out hitInfo);
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		// World AABB of a local box given by its centre and size under this object's transform.
		internal Bounds WorldBoundsOfLocalBox(Vector3 localCenter, Vector3 localSize)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 half = localSize * 0.5f;
			Bounds b = new Bounds(m.MultiplyPoint3x4(localCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
				b.Encapsulate(m.MultiplyPoint3x4(localCenter + corner));
			}
			return b;
		}

		// Ray against an oriented box (world centre, unit axes, half extents).
		internal static bool RaycastOrientedBox(Ray ray, float maxDistance, Vector3 center, Vector3[] axes, Vector3 half, out float distance, out Vector3 normal)
		{
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			Vector3 nMin = Vector3.zero;
			Vector3 d = center - ray.origin;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(axes[i], d);
				float f = Vector3.Dot(axes[i], ray.direction);
				if (Mathf.Abs(f) > 1E-9f)
				{
					float t1 = (e + half[i]) / f;
					float t2 = (e - half[i]) / f;
					Vector3 n1 = -axes[i] * Mathf.Sign(f);
					if (t1 > t2)
					{
						float tmp = t1;
						t1 = t2;
						t2 = tmp;
					}
					if (t1 > tMin)
					{
						tMin = t1;
						nMin = n1;
					}
					if (t2 < tMax)
						tMax = t2;
					if (tMin > tMax)
						break;
				}
				else if (-e - half[i] > 0f || -e + half[i] < 0f)
				{
					tMin = float.PositiveInfinity;
					break;
				}
			}
			distance = tMin;
			normal = nMin;
			// A ray starting inside the box does not hit it (as in Unity).
			return tMin <= tMax && tMin >= 0f && tMin <= maxDistance;
		}

		// Ray against a sphere; false when the origin is inside.
		internal static bool RaycastSphere(Ray ray, float maxDistance, Vector3 center, float radius, out float distance)
		{
			Vector3 m = ray.origin - center;
			float b = Vector3.Dot(m, ray.direction);
			float c = Vector3.Dot(m, m) - radius * radius;
			distance = 0f;
			if (c <= 0f || b > 0f)
				return false;
			float disc = b * b - c;
			if (disc < 0f)
				return false;
			distance = -b - Mathf.Sqrt(disc);
			return distance <= maxDistance;
		}

		internal void FillHit(ref RaycastHit hit, Ray ray, float distance, Vector3 normal)
		{
			hit.m_Distance = distance;
			hit.m_Point = ray.GetPoint(distance);
			hit.m_Normal = normal.normalized;
			hit.m_Collider = this;
		}
	}
}
