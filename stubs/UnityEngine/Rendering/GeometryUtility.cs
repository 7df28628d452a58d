// Stand-in for Unity's GeometryUtility (UnityEngine): camera frustum planes and box-against-planes tests.
namespace UnityEngine
{
	public static class GeometryUtility
	{
		// The six planes of the camera's view frustum (left, right, bottom, top, near, far), normals pointing inside.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			float near = camera.nearClipPlane;
			float far = camera.farClipPlane;
			Vector3 nbl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, near));
			Vector3 ntl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, near));
			Vector3 ntr = camera.ViewportToWorldPoint(new Vector3(1f, 1f, near));
			Vector3 nbr = camera.ViewportToWorldPoint(new Vector3(1f, 0f, near));
			Vector3 fbl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, far));
			Vector3 ftl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, far));
			Vector3 ftr = camera.ViewportToWorldPoint(new Vector3(1f, 1f, far));
			Vector3 fbr = camera.ViewportToWorldPoint(new Vector3(1f, 0f, far));
			Vector3 inside = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, (near + far) * 0.5f));
			return new Plane[]
			{
				Inward(nbl, fbl, ftl, inside),
				Inward(nbr, ftr, fbr, inside),
				Inward(nbl, nbr, fbr, inside),
				Inward(ntl, ftl, ftr, inside),
				Inward(nbl, ntl, ntr, inside),
				Inward(fbl, fbr, ftr, inside),
			};
		}

		private static Plane Inward(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
		{
			Plane plane = new Plane(a, b, c);
			if (plane.GetDistanceToPoint(inside) < 0f)
			{
				plane.normal = -plane.normal;
				plane.distance = -plane.distance;
			}
			return plane;
		}

		// True when the box is inside or crosses every plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 center = bounds.center;
			Vector3 extents = bounds.extents;
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal;
				float radius = extents.x * Mathf.Abs(n.x) + extents.y * Mathf.Abs(n.y) + extents.z * Mathf.Abs(n.z);
				if (plane.GetDistanceToPoint(center) + radius < 0f)
					return false;
			}
			return true;
		}
	}
}
