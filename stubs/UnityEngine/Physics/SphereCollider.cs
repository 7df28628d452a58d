// Stand-in for Unity's SphereCollider (UnityEngine): a sphere (center, radius scaled by the largest scale axis).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		private float _radius = 0.5f;

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

		private Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		private float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return _radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get
			{
				float r = WorldRadius;
				return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
			}
		}

		internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 c = WorldCenter;
			float distance;
			if (!RaycastSphere(ray, maxDistance, c, WorldRadius, out distance))
				return false;
			FillHit(ref hitInfo, ray, distance, ray.GetPoint(distance) - c);
			return true;
		}

		internal override Vector3 ClosestPointShape(Vector3 position)
		{
			Vector3 c = WorldCenter;
			Vector3 d = position - c;
			float r = WorldRadius;
			if (d.sqrMagnitude <= r * r)
				return position;
			return c + d.normalized * r;
		}
	}
}
