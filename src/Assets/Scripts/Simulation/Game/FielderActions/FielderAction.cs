/*
 * Base for one fielder's action: subclasses supply per-frame AI logic and may override user logic,
 * and setting Started raises OnStarted; interruptibility is checked against the simulation's play
 * time.
 */
using UnityEngine;
using System;

namespace Game
{
	public abstract class FielderAction
	{
		private bool __started;

		public event Action OnStarted = delegate { };
		public Fielder Fielder { get; private set; }

		public FielderAction(Fielder fielder)
		{
			Fielder = fielder;
			// With negative infinity, InterruptableTime falls back to the current play time, so a
			// new action is interruptable at once.
			ReactionTime = Mathf.NegativeInfinity;
		}

		/// <summary>
		/// Example: ReactionTime 2.5 at play time 1.0 gives 2.5, so Interruptable stays false until
		/// then.
		/// </summary>
		public virtual float InterruptableTime { get { return Mathf.Max(ReactionTime, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime); } }
		public bool Interruptable { get { return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= InterruptableTime; } }

		public abstract void ExecuteAI(float deltaTime);
		public virtual void ExecuteUser(float deltaTime) {}

		public string Name { get { return GetType().Name; } }

		public bool Started
		{
			get { return __started; }
			protected set
			{
				// OnStarted fires only on a false-to-true change.
				if (Started != value)
				{
					__started = value;
					if (Started) OnStarted();
				}
			}
		}

		public float ReactionTime { get; set; }

		public override string ToString()
		{
			return "[" + ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + "]" + Fielder.DefensivePosition + " Action = " + Name + " Started = " + Started;
		}
	}
}
