// Stand-in for Unity's Rigidbody (UnityEngine): a body that, unless kinematic, integrates forces, gravity and drag each frame.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private Vector3 _pendingForce;
		private Vector3 _pendingTorque;
		private bool _sleeping;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool detectCollisions { get; set; } = true;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			_sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: _pendingForce += force / mass; break;
				case ForceMode.Acceleration: _pendingForce += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddTorque(Vector3 torque)
		{
			_sleeping = false;
			// Torque is divided by mass here, where Unity divides it by the body's inertia tensor.
			_pendingTorque += torque / mass;
		}

		public void Sleep()
		{
			_sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			_sleeping = false;
		}

		public bool IsSleeping()
		{
			return _sleeping;
		}

		// Per-frame step: accelerations, gravity, drag, then position and rotation.
		internal override void EngineUpdate()
		{
			// This steps once per frame with Time.deltaTime, not at Unity's fixed timestep, and
			// the body moves through colliders. It sleeps only through Sleep, whereas Unity also
			// puts slow bodies to sleep by itself.
			float dt = Time.deltaTime;
			if (isKinematic || _sleeping || dt <= 0f)
			{
				_pendingForce = Vector3.zero;
				_pendingTorque = Vector3.zero;
				return;
			}
			Vector3 v = velocity + _pendingForce * dt;
			if (useGravity)
				v += Physics.gravity * dt;
			v *= 1f / (1f + drag * dt);
			velocity = v;
			angularVelocity = (angularVelocity + _pendingTorque * dt) * (1f / (1f + angularDrag * dt));
			_pendingForce = Vector3.zero;
			_pendingTorque = Vector3.zero;
			transform.position += velocity * dt;
			Vector3 w = angularVelocity;
			float angle = w.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f)
				transform.rotation = Quaternion.AngleAxis(angle, w) * transform.rotation;
		}
	}
}
