/*
 * Ball state for a held ball. Entering attaches the ball to its owner, each tick pins it at the
 * owner's local origin unless a transition fires, and leaving releases it.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(BaseballStateMachine))]
	public class BaseballStateCaught : State
	{
		private Baseball _baseball;

		public void Awake()
		{
			_baseball = (GetSM() as BaseballStateMachine).Baseball;
		}

		public override bool In()
		{
			_baseball.AttachToOwner(false);
			return true;
		}

		public override bool Execute()
		{
			if(GetSM().ExecuteTransitions())
			{
				return true;
			}
			_baseball.GetTransform().localPosition = Vector3.zero;
			return base.Execute();
		}

		public override void Out()
		{
			_baseball.ReleaseFromOwner();
		}
	}
}
