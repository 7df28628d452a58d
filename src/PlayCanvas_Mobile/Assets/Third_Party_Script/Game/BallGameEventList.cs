/*
 * Declares the ball game's event identifiers as the enum type for the Sellaria_EventList base.
 */
using UnityEngine;

namespace Game
{
	public class BallGameEventList : Sellaria_EventList<BallGameEventList.eEvents>
	{
		public enum eEvents
		{
			Initialized,
			IntroCompleted,
			PlayCompleted,
			BetweenHalfInningCompleted,
			BetweenInningCompleted,
			ResetCompleted
		}
	}
}
