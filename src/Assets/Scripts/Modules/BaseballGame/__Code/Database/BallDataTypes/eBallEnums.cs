/*
 * Extension predicates that sort eHitType values into batted-ball families, with bunts counted as
 * ground balls.
 */
using UnityEngine;

namespace Game
{
	public static class eHitTypeExt
	{
		/// <summary>
		/// None returns false from every predicate here.
		/// </summary>
		public static bool IsGroundBall(this eHitType battedBallType)
		{
			return (battedBallType == eHitType.Bunt 
				|| battedBallType == eHitType.FastGroundBall
				|| battedBallType == eHitType.SlowGroundBall);
		}
	
		public static bool IsLineDrive(this eHitType battedBallType)
		{
			return (battedBallType == eHitType.LineDrive);
		}
	
		public static bool IsFlyBall(this eHitType battedBallType)
		{
			return (battedBallType == eHitType.FlyBall);
		}
	
		public static bool IsPopUp(this eHitType battedBallType)
		{
			return (battedBallType == eHitType.PopUp);
		}
	}
}
