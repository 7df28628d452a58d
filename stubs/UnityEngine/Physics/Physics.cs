// Stand-in for Unity's Physics (UnityEngine): gravity and queries against the enabled colliders of active objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;

		private static Vector3 _gravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity
		{
			get { return _gravity; }
			set { _gravity = value; }
		}

		private static bool InMask(Collider collider, int layerMask)
		{
			return (layerMask & (1 << collider.gameObject.layer)) != 0;
		}

		internal static List<Collider> LiveColliders(int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
				if (collider.IsLive && InMask(collider, layerMask))
					result.Add(collider);
			return result;
		}

		// All hits along the ray, nearest first.
		internal static List<RaycastHit> Query(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in LiveColliders(layerMask))
			{
				RaycastHit hit;
				if (collider.RaycastShape(ray, maxDistance, out hit))
					hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Query(ray, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Raycast(ray, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			// Unity does not promise any order for the hits RaycastAll returns; here they come
			// nearest first, because Query sorts them.
			return Query(ray, maxDistance, layerMask).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Linecast(start, end, out hitInfo, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 dir = end - start;
			return Raycast(new Ray(start, dir), out hitInfo, dir.magnitude, layerMask);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return CheckCapsule(position, position, radius, layerMask);
		}

		// Whether any collider comes within radius of the segment start-end (the segment is sampled finely).
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
		{
			float length = (end - start).magnitude;
			// The test is not exact as it is in Unity. Samples lie radius/2 apart, and at most 256
			// steps are taken, so on a long segment they lie further apart. A collider that only
			// grazes the rim of the capsule between two samples can therefore be missed.
			int steps = radius > 0f ? Mathf.Clamp(Mathf.CeilToInt(length / (radius * 0.5f)), 1, 256) : 256;
			foreach (Collider collider in LiveColliders(layerMask))
			{
				for (int i = 0; i <= steps; i++)
				{
					Vector3 p = Vector3.Lerp(start, end, (float)i / steps);
					if ((collider.ClosestPointShape(p) - p).sqrMagnitude <= radius * radius)
						return true;
				}
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider collider in LiveColliders(layerMask))
				if ((collider.ClosestPointShape(position) - position).sqrMagnitude <= radius * radius)
					result.Add(collider);
			return result.ToArray();
		}
	}
}
