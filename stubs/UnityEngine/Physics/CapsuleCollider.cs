// Stand-in for Unity's CapsuleCollider (UnityEngine): a capsule (center, radius, height along direction 0=X, 1=Y, 2=Z).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }

		private float _radius = 0.5f;
		private float _height = 2f;
		private int _direction = 1;

		public float radius { get { return _radius; } set { _radius = value; } }
		public float height { get { return _height; } set { _height = value; } }
		public int direction { get { return _direction; } set { _direction = value; } }

		public override Bounds bounds
		{
			get
			{
				Vector3 a, b;
				float r;
				CapsuleShape.GetWorldSegment(transform, center, _radius, _height, _direction, out a, out b, out r);
				return CapsuleShape.Bounds(a, b, r);
			}
		}

		internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 a, b, normal;
			float r, distance;
			CapsuleShape.GetWorldSegment(transform, center, _radius, _height, _direction, out a, out b, out r);
			if (!CapsuleShape.Raycast(ray, maxDistance, a, b, r, out distance, out normal))
				return false;
			FillHit(ref hitInfo, ray, distance, normal);
			return true;
		}

		internal override Vector3 ClosestPointShape(Vector3 position)
		{
			Vector3 a, b;
			float r;
			CapsuleShape.GetWorldSegment(transform, center, _radius, _height, _direction, out a, out b, out r);
			return CapsuleShape.ClosestPoint(position, a, b, r);
		}
	}
}
