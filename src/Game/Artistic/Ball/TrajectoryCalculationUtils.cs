/*
 * Holds the starting conditions and physics coefficients for a trajectory calculation, plus an
 * optional fence event. The fence event's hit and time feed the derived fence properties.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
	public class TrajectoryCalculationContext
	{
		public TrajectoryCalculationContext(Vector3 startPosition, Vector3 startVelocity, float startTime, float gravity, float hRestitution, float vRestitution, float rollDeceleration)
		{
			StartPosition = startPosition;
			StartVelocity = startVelocity;
			StartTime = startTime;
			Gravity = gravity;
			HRestitution = hRestitution;
			VRestitution = vRestitution;
			RollDeceleration = rollDeceleration;
		}

		public Vector3 StartPosition { get; set; }
		/// <summary>
		/// Ground projection of the start position, lifted to y = 0.1 rather than 0.
		/// </summary>
		public Vector3 StartPositionGround { get { return new Vector3(StartPosition.x, 0.1f, StartPosition.z); } }
		public Vector3 StartVelocity { get; set; }
		public Vector2 StartHorizontalVelocity { get { return StartVelocity.ToVector2XZ(); } }
		public float StartTime { get; set; }
		public float Gravity { get; private set; }
		public float HRestitution { get; set; }
		public float VRestitution { get; private set; }
		public float RollDeceleration { get; set; }
		public float MinRollSpeed { get; set; }
		public RaycastHit FenceHit 
		{ 
			get 
			{
				RaycastHit hit = new RaycastHit();
				// Without a fence event this returns a default RaycastHit.
				if(FenceEvent != null) hit = FenceEvent.Hit;
				return hit;
			}
		}
		public float FenceTime 
		{
			get
			{
				// Infinity means no fence contact; setting the time does nothing when no fence
				// event exists.
				float time = Mathf.Infinity;
				if(FenceEvent != null)
					time = FenceEvent.Time;
				return time;
			}
			set
			{
				if(FenceEvent != null)
					FenceEvent.Time = value;
			}
		}
		/// <summary>
		/// True only when an event exists and its time is finite. FenceHeight relies on this before
		/// it reads the hit collider.
		/// </summary>
		public bool FenceValid { get { return FenceEvent != null && FenceTime != Mathf.Infinity; } }
		public float FenceHeight
		{
			get
			{
				// Negative infinity when there is no valid fence, so every height compares as
				// above it.
				float height = Mathf.NegativeInfinity;
				if(FenceValid)
					height = FenceHit.collider.bounds.max.y;
				return height;
			}
		}

		public FenceEvent FenceEvent { get; set; }
	}

	
}
