/*
 * Camera target points that each report a world position and whether they can be used right now.
 * The simple targets follow the focused fielder, the ball's ground position until play time
 * reaches the trajectory's outside time, or a transform. The composite types keep lists of other
 * targets, and the weighted one averages the positions of its currently valid members.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Assertions;

namespace Game
{
	public class ActivePlayerCameraTarget : ICameraTarget
	{
		public Vector3 Position 
		{ 
			get 
			{ 
				Vector3 position = Vector3.zero;

				if(Valid)
				{
					// Returns zero when no fielder is focused; Valid tells that case apart from a
					// real position at the origin.
					position = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FocusedFielder.GetTransform().position;
				}

				return position;
			}
		}

		public bool Valid
		{
			get { return ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FocusedFielder != null; }
		}
	}

	public class BallCameraTarget : ICameraTarget
	{
		public BallCameraTarget(Baseball ball)
		{
			_ball = ball;
		}

		public Vector3 Position { get { return _ball.GetGroundPosition(); } }

		/// <summary>
		/// Order matters here: Outside reads Trajectory.OutsideTime, so both null checks must
		/// short-circuit first.
		/// </summary>
		public bool Valid { get { return _ball != null && _ball.Trajectory != null && !Outside; } }

		private bool Outside
		{
			get { return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _ball.Trajectory.OutsideTime; }
		}

		private Baseball _ball;
	}

	public abstract class CameraTargetComposite : ICameraTarget
	{
		public abstract bool Valid
		{
			get;
		}

		public abstract Vector3 Position
		{
			get;
		}

		public void Add(ICameraTarget target)
		{
			targets.Add(target);
		}

		public void Remove(ICameraTarget target)
		{
			targets.Remove(target);
		}

		protected List<ICameraTarget> targets = new List<ICameraTarget>();
	}

	public class TransformCameraTarget : ICameraTarget
	{
		public TransformCameraTarget(Transform transform)
		{
			_transform = transform;
		}

	 	public Vector3 Position { get { return _transform.position; } }

		public bool Valid { get { return _transform != null; } }

		private Transform _transform;
	}

	public class WeightedMeanCameraTarget : ICameraTarget
	{
		 public bool Valid
		 {
		 	get
		 	{
			 	bool result = false;
			 	// True if any member is valid; an empty list gives false.
			 	targets.ForEach(wt => result |= wt.Target.Valid);
			 	return result;
			}
		}

		public Vector3 Position 
		{ 
			get 
			{
				Vector3 position = Vector3.zero;
				float weight = 0;
				// Only valid members count, each scaled by its weight. Example: x = 0 with weight
				// 1 and x = 10 with weight 3 give x = 7.5. When the counted weights sum to 0 or
				// less, the sum is returned without dividing.
				foreach(WeightedTarget target in targets)
				{

					if(target.Target.Valid)
					{
						position += target.Target.Position * target.Weight;
						weight += target.Weight;
					}
				}
				if(weight > 0)
				{
					position /= weight;
				}
				return position;
			}
		}

		public void Add(ICameraTarget target, float weight)
		{
			targets.Add(new WeightedTarget(target, weight));
		}

		public void Remove(ICameraTarget target)
		{
			// Removes only the first entry that wraps this target, so a target added twice keeps
			// its other entry.
			WeightedTarget weightedTarget = targets.Find(t => t.Target == target);
			if(weightedTarget != null)
			{
				targets.Remove(weightedTarget);
			}
		}

		protected class WeightedTarget
		{ 
			public WeightedTarget(ICameraTarget target, float weight) 
			{ 
				Target = target;
				Weight = weight;
			}

			public ICameraTarget Target { get; protected set; }
			public float Weight { get; protected set; }
		}

		protected List<WeightedTarget> targets = new List<WeightedTarget>();
	}
}
