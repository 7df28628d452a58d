// Stand-in for Unity's MeshCollider (UnityEngine): no triangle data here, so it acts as the box of its mesh's bounds.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		private Bounds LocalBounds
		{
			get
			{
				if (sharedMesh != null)
					return sharedMesh.bounds;
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null && filter.sharedMesh != null)
					return filter.sharedMesh.bounds;
				// With no mesh on the collider or its MeshFilter, the stub still answers as a unit
				// box around the local origin, whereas a Unity MeshCollider without a mesh has no
				// shape for queries to hit.
				return new Bounds(Vector3.zero, Vector3.one);
			}
		}

		public override Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				return WorldBoundsOfLocalBox(local.center, local.size);
			}
		}

		internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Bounds local = LocalBounds;
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector3 half = Vector3.Scale(local.extents, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			float distance;
			Vector3 normal;
			if (!RaycastOrientedBox(ray, maxDistance, t.TransformPoint(local.center), new Vector3[] { t.right, t.up, t.forward }, half, out distance, out normal))
				return false;
			FillHit(ref hitInfo, ray, distance, normal);
			return true;
		}

		internal override Vector3 ClosestPointShape(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}
	}
}
