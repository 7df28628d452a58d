/*
 * Idle ball state that only checks transitions each tick, then runs the base state.
 */
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(BaseballStateMachine))]
	public class BaseballStateInitial : State
	{
		public override bool Execute()
		{
			if(GetSM().ExecuteTransitions())
			{
				return true;
			}

			return base.Execute();
		}
	}
}
