// Stand-in helper for Unity's capsule shapes (UnityEngine): geometry shared by CapsuleCollider and CharacterController.
namespace UnityEngine
{
	internal static class CapsuleShape
	{
		// The capsule's core segment and radius in world space (radius scaled by the larger of the other two axes).
		public static void GetWorldSegment(Transform t, Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float worldRadius)
		{
			Vector3 scale = t.lossyScale;
			Vector3 abs = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
			float axisScale = abs[direction];
			float otherScale = Mathf.Max(abs[(direction + 1) % 3], abs[(direction + 2) % 3]);
			worldRadius = radius * otherScale;
			float halfCore = Mathf.Max(0f, height * axisScale * 0.5f - worldRadius);
			Vector3 localAxis = Vector3.zero;
			localAxis[direction] = 1f;
			Vector3 worldAxis = (t.rotation * localAxis).normalized;
			Vector3 c = t.TransformPoint(center);
			a = c - worldAxis * halfCore;
			b = c + worldAxis * halfCore;
		}

		public static Bounds Bounds(Vector3 a, Vector3 b, float r)
		{
			Bounds bounds = new Bounds(a, new Vector3(r, r, r) * 2f);
			bounds.Encapsulate(new Bounds(b, new Vector3(r, r, r) * 2f));
			return bounds;
		}

		public static Vector3 ClosestPointOnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1E-12f)
				return a;
			float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
			return a + ab * t;
		}

		public static Vector3 ClosestPoint(Vector3 p, Vector3 a, Vector3 b, float r)
		{
			Vector3 onSegment = ClosestPointOnSegment(p, a, b);
			Vector3 d = p - onSegment;
			if (d.sqrMagnitude <= r * r)
				return p;
			return onSegment + d.normalized * r;
		}

		// Ray against a capsule: the nearest of the two end spheres and the cylinder between them.
		public static bool Raycast(Ray ray, float maxDistance, Vector3 a, Vector3 b, float r, out float distance, out Vector3 normal)
		{
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			if ((ClosestPointOnSegment(ray.origin, a, b) - ray.origin).sqrMagnitude <= r * r)
				return false;
			float t;
			if (Collider.RaycastSphere(ray, maxDistance, a, r, out t) && t < distance)
			{
				distance = t;
				normal = ray.GetPoint(t) - a;
			}
			if (Collider.RaycastSphere(ray, maxDistance, b, r, out t) && t < distance)
			{
				distance = t;
				normal = ray.GetPoint(t) - b;
			}
			Vector3 axis = b - a;
			float len = axis.magnitude;
			if (len > 1E-6f)
			{
				axis /= len;
				Vector3 m = ray.origin - a;
				Vector3 dPerp = ray.direction - axis * Vector3.Dot(ray.direction, axis);
				Vector3 mPerp = m - axis * Vector3.Dot(m, axis);
				float qa = Vector3.Dot(dPerp, dPerp);
				float qb = 2f * Vector3.Dot(dPerp, mPerp);
				float qc = Vector3.Dot(mPerp, mPerp) - r * r;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1E-12f && disc >= 0f)
				{
					t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
					float along = Vector3.Dot(ray.GetPoint(t) - a, axis);
					if (t >= 0f && t <= maxDistance && along >= 0f && along <= len && t < distance)
					{
						distance = t;
						normal = mPerp + dPerp * t;
					}
				}
			}
			return distance <= maxDistance;
		}
	}
}
