// Stand-in for Unity's BoxCollider (UnityEngine): an oriented box (center, size in local space).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		private Vector3 _size = Vector3.one;

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}

		public override Bounds bounds
		{
			get { return WorldBoundsOfLocalBox(center, _size); }
		}

		private void GetWorldBox(out Vector3 worldCenter, out Vector3[] axes, out Vector3 half)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			worldCenter = t.TransformPoint(center);
			axes = new Vector3[] { t.right, t.up, t.forward };
			half = new Vector3(Mathf.Abs(_size.x * scale.x), Mathf.Abs(_size.y * scale.y), Mathf.Abs(_size.z * scale.z)) * 0.5f;
		}

		internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 worldCenter, half;
			Vector3[] axes;
			GetWorldBox(out worldCenter, out axes, out half);
			float distance;
			Vector3 normal;
			if (!RaycastOrientedBox(ray, maxDistance, worldCenter, axes, half, out distance, out normal))
				return false;
			FillHit(ref hitInfo, ray, distance, normal);
			return true;
		}

		internal override Vector3 ClosestPointShape(Vector3 position)
		{
			Vector3 worldCenter, half;
			Vector3[] axes;
			GetWorldBox(out worldCenter, out axes, out half);
			Vector3 d = position - worldCenter;
			Vector3 result = worldCenter;
			for (int i = 0; i < 3; i++)
				result += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -half[i], half[i]);
			return result;
		}
	}
}
