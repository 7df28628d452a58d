/*
 * Decides infield-fly calls from the ball's trajectory. InfieldFlyRuleApplies requires a fair
 * pop-up with a fly out possible, at least two outs remaining, a forced runner at second, a peak
 * at or above the trigger height and a first bounce within the infield radius. CheckInfieldFlyCall
 * answers Maybe while the ball rises and, once it descends, Now or Never by the best catcher's
 * distance to the landing spot.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	public class InfieldFlyDetector : MonoBehaviour
	{
		public enum eInfieldFlyCall
		{
			Now,
			Never,
			Maybe
		};
		
		[SerializeField]
		private InfieldFlyRuleConstants _infieldFlyRuleConstants;

        public bool InfieldFlyRuleApplies(BallGameModel model)
        {
            if (model.HitType != eHitType.PopUp)
                return false; // The batted ball must be a pop up

            if (model.Baseball.FoulTrigger != eFoulTrigger.None)
                return false; // The pop up must be fair

            if (!model.IsFlyOutPossible)
                return false;

            // Only applies with fewer than 2 outs
            bool isOut = ManagerSingleton<BallGameModel>.Instance.OutsRemainingInHalfInning >= 2;
            if(isOut)
            {
                Runner runnerAt2nd = model.RunnerDispatcher.GetRunnerAtLocation(eBaseType.ke_SecondBase);
                if (runnerAt2nd != null && runnerAt2nd.IsForcedToNextBase()) // cannot track a null runner
                {
                    BaseballTrajectory trajectory = model.Baseball.Trajectory;

                    if (trajectory.GetSubTrajectory(trajectory.StartTime).GetMaxHeight() >= _infieldFlyRuleConstants.TriggerHeight) // the ball must reach a min height
                    {
                        Vector3 pos = trajectory.GetPosition(trajectory.FirstBounceTime);
                        float infieldRadius = _infieldFlyRuleConstants.InfieldRadius;
                        // The landing point is measured from the world origin, comparing squared
                        // lengths.
                        if (pos.sqrMagnitude <= infieldRadius * infieldRadius) // the ball must first land within range of the diamond
                            return true;
                    }
                }
            }

            return false;
        }

		public eInfieldFlyCall CheckInfieldFlyCall(BallGameModel model, float currentTime)
		{
			BaseballTrajectory trajectory = model.Baseball.Trajectory;
			// A vertical velocity of exactly zero, at the peak, still counts as rising and returns
			// Maybe.
			if(trajectory.GetTangentialVelocity(currentTime).y < 0.0f)
			{
				Fielder bestCatcher = model.FielderDispatcher.BestCatcher;

				Vector3 catcherPos = bestCatcher.GetPosition();
				Vector3 firstBouncePosition = trajectory.GetPosition(trajectory.FirstBounceTime);
				float maxDist = _infieldFlyRuleConstants.MaxCatcherDistance;
				// Squared distances are compared, e.g. a maximum of 10 accepts a catcher 9 units
				// away (81 <= 100).
				if(catcherPos.SqrDistanceTo(firstBouncePosition) <= maxDist * maxDist)
				{
					return eInfieldFlyCall.Now;
				}
				else
				{
					return eInfieldFlyCall.Never;
				}
			}
			
			return eInfieldFlyCall.Maybe;
		}
	}
}
