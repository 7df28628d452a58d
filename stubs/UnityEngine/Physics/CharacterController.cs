// Stand-in for Unity's CharacterController (UnityEngine): a Y-axis capsule moved by Move (no collision response).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		private float _radius = 0.5f;
		private float _height = 2f;

		public Vector3 center { get; set; }
		public float radius { get { return _radius; } set { _radius = value; } }
		public float height { get { return _height; } set { _height = value; } }
		/// <summary>
		/// slopeLimit and stepOffset are only stored here, and Move never reads them, whereas
		/// Unity's CharacterController uses them to decide which slopes it may climb and which
		/// steps it may go up.
		/// </summary>
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public float skinWidth { get; set; } = 0.08f;
		public bool detectCollisions { get; set; } = true;

		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		// Moves the transform by motion; grounded when another collider lies just under the capsule's bottom.
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			Vector3 a, b;
			float r;
			CapsuleShape.GetWorldSegment(transform, center, _radius, _height, 1, out a, out b, out r);
			Vector3 bottom = (a.y < b.y ? a : b) + Vector3.down * (r - 0.01f);
			isGrounded = false;
			foreach (RaycastHit hit in Physics.Query(new Ray(bottom, Vector3.down), 0.02f + skinWidth, Physics.DefaultRaycastLayers))
			{
				if (hit.collider != this && !hit.collider.isTrigger)
				{
					isGrounded = true;
					break;
				}
			}
			collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return collisionFlags;
		}

		public bool SimpleMove(Vector3 speed)
		{
			Move((new Vector3(speed.x, 0f, speed.z) + Physics.gravity) * Time.deltaTime);
			return isGrounded;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 a, b;
				float r;
				CapsuleShape.GetWorldSegment(transform, center, _radius, _height, 1, out a, out b, out r);
				return CapsuleShape.Bounds(a, b, r);
			}
		}

		internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 a, b, normal;
			float r, distance;
			CapsuleShape.GetWorldSegment(transform, center, _radius, _height, 1, out a, out b, out r);
			if (!CapsuleShape.Raycast(ray, maxDistance, a, b, r, out distance, out normal))
				return false;
			FillHit(ref hitInfo, ray, distance, normal);
			return true;
		}

		internal override Vector3 ClosestPointShape(Vector3 position)
		{
			Vector3 a, b;
			float r;
			CapsuleShape.GetWorldSegment(transform, center, _radius, _height, 1, out a, out b, out r);
			return CapsuleShape.ClosestPoint(position, a, b, r);
		}
	}
}
