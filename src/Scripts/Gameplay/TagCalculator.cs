using UnityEngine;
using GameFramework;

namespace Game
{
    public class TagCalculator
    {
        /// <summary>
        /// The in-range test comes first, so an immediate tag wins whatever the movement flags say.
        /// A blocked runner or one touching his base is treated as not moving.
        /// </summary>
        public static TagInfo ComputeTag(Fielder fielder, Runner runner, bool fielderMovementAllowed)
        {
            bool isScoringRunner = runner.IsBlocked || runner.IsTouchingCurrentBase;

            TagInfo res;

            // are these players within tagging range right now?
            if(IsRunnerInTagRadius(fielder, runner))
            {
                // the tag is immediate!
                res = new TagInfo(SimulationManager.Instance.CurrentPlayTime, eTagType.Standing, runner, runner.GetXZPosition(), fielder.GetXZPosition());
            }
            else if(isScoringRunner && !fielderMovementAllowed)
            {
                // Neither side moves, so the result carries an infinite time.
                res = ComputeTagWithFielderAndRunnerIdle(fielder, runner);
            }
            else if(isScoringRunner)
            {
                // assume the fielder can run towards the runner, but that the runner is standing still
                res = ComputeTagWithRunnerIdle(fielder, runner);
            }
            else if(!fielderMovementAllowed)
            {
                // assume the fielder is standing still, but that the runner can run towards the fielder
                res = ComputeTagWithFielderIdle(fielder, runner);
            }
            else
            {
                res = ComputeTagWithFielderAndRunnerMoving(fielder, runner);
            }

            return res;
        }

        // basic calculation with both the fielder and the runner moving
        static TagInfo ComputeTagWithFielderAndRunnerMoving(Fielder fielder, Runner runner)
        {
            // This step sets the resolution of the tag time.
            const float kConstantTimeIncrementSec = 0.05f;

            // calculate where the fielder and runner will be at each time increment
            // find the first time at which they will be within tagging range
            bool tagTimeFound = false;
            float tagTime;
            Vector2 fielderXZPosition = fielder.GetXZPosition();
            Vector2 runnerXZPosition = runner.GetXZPosition();
            float runnerSpeed = runner.BaserunningSpeed;
            float fielderSpeed = fielder.GetFieldingSpeed(false);
            Vector2 runnerVelocity = GetRunnerDirection(runner) * runnerSpeed;
            // The search stops at the runner's arrival time. If no step qualifies, the tag time is
            // infinite.
            float runnerFinalTime = runner.TimeToBase(runner.TargetBase);
            float startTime = SimulationManager.Instance.CurrentPlayTime;
            float time;
            for(time = SimulationManager.Instance.CurrentPlayTime; time <= runnerFinalTime; time += kConstantTimeIncrementSec)
            {
                Vector2 nextRunnerXZPosition = runnerXZPosition + (runnerVelocity * (time - startTime));
                // Assumes the fielder runs straight from where he is now. For example, a runner 12
                // away with radius 2 and fielder speed 5 can be reached 2 s after start.
                float timeToTag = startTime + Mathf.Max(0, (nextRunnerXZPosition - fielderXZPosition).magnitude - GetTagRadius(fielder, runner)) / fielderSpeed;
                // The first sample at which the fielder can get there no later than the runner.
                if(timeToTag <= time)
                {
                    // take one step back
                    time -= kConstantTimeIncrementSec;
                    tagTimeFound = true;
                    break;
                }
            }

            // did we find the time at which the tag is made?
            if(tagTimeFound)
            {
                tagTime = time;
            }
            else
            {
                tagTime = float.PositiveInfinity;
            }

            // Where will the runner and fielder be once the tag is made?
            Vector2 runnerTagPosition = runner.GetXZPosition() + (runnerVelocity * (tagTime - startTime));
            Vector2 runnerTagFielderVector = runnerTagPosition - fielderXZPosition;
            // The fielder stops one tag radius short of the runner, on the line between them.
            Vector2 fielderTagPosition = fielderXZPosition + runnerTagFielderVector * (1.0f - GetTagRadius(fielder, runner) / runnerTagFielderVector.magnitude);

            return new TagInfo(tagTime, eTagType.Running, runner, runnerTagPosition, fielderTagPosition);
        }

        // basic calculation with the fielder standing still
        static TagInfo ComputeTagWithFielderIdle(Fielder fielder, Runner runner)
        {
            Vector2 fielderXZPosition = fielder.GetXZPosition();
            Vector2 runnerXZPosition = runner.GetXZPosition();
            Vector2 runnerXZDirection = GetRunnerDirection(runner);
            // find the point at which the runner will go in tagging range of the fielder
            float quickestTimeVsCloseness;
            Vector2 tagPositionVsCloseness, tagPositionVsQuickest;
            // The runner's path is tested only over 100 units ahead; crossings further out are not
            // found.
            bool tagVsClosenessFound = VectorTools.CircleLineSegmentIntersect(fielderXZPosition, GetTagRadius(fielder, runner), runnerXZPosition, runnerXZPosition + runnerXZDirection * 100.0f, out tagPositionVsCloseness, out tagPositionVsQuickest) > 0;
            if(tagVsClosenessFound)
            {
                // Projecting onto the run direction gives the distance the runner covers to reach
                // the circle.
                float distanceToClosestFixedPointVsCloseness = Vector2Ext.Project(tagPositionVsCloseness - runnerXZPosition, runnerXZDirection).magnitude;
                quickestTimeVsCloseness = SimulationManager.Instance.CurrentPlayTime + distanceToClosestFixedPointVsCloseness / runner.BaserunningSpeed;
            }
            else
            {
                quickestTimeVsCloseness = float.PositiveInfinity;
            }

            return new TagInfo(quickestTimeVsCloseness, eTagType.Standing, runner, tagPositionVsCloseness, fielder.GetXZPosition());
        }

        // basic calculation with the runner standing still
        static TagInfo ComputeTagWithRunnerIdle(Fielder fielder, Runner runner)
        {
			// fielder has as much distance to cover on top of tagging radius
			float distance = (fielder.GetXZPosition() - runner.GetXZPosition()).magnitude - GetTagRadius(fielder, runner);
			float time = SimulationManager.Instance.CurrentPlayTime + distance / fielder.GetFieldingSpeed(false);

			// tag position
			Vector2 fielderToRunner = runner.GetXZPosition() - fielder.GetXZPosition();
			Vector2 fielderPosition = fielder.GetXZPosition() + fielderToRunner.normalized * distance;

			return new TagInfo(time, eTagType.Running, runner, runner.GetXZPosition(), fielderPosition); 
        }

        // basic calculation with both players standing still
        static TagInfo ComputeTagWithFielderAndRunnerIdle(Fielder fielder, Runner runner)
        {
			// no way for the tag to be done
			return new TagInfo(float.PositiveInfinity, eTagType.Standing, runner, runner.GetXZPosition(), fielder.GetXZPosition()); 
        }

        static bool IsRunnerInTagRadius(Fielder fielder, Runner runner)
        {
            float sqrDistanceBetweenFielderAndRunner = (fielder.GetXZPosition() - runner.GetXZPosition()).sqrMagnitude;
            float tagRadius = GetTagRadius(fielder, runner);
            // add a delta to absorb rounding when the fielder is exactly at the tag radius distance
            float sqrTagRadiusWithDelta = tagRadius * tagRadius + 0.001f;
            return sqrDistanceBetweenFielderAndRunner <= sqrTagRadiusWithDelta;
        }

        static Vector2 GetRunnerDirection(Runner runner)
        {
			// Unity returns a zero vector when the runner already stands on RunTarget.
			return (runner.RunTarget.ToVector2XZ() - runner.GetXZPosition()).normalized;
        }

        public static float GetTagRadius(Fielder fielder, Runner runner)
        {
            // The slide radius applies only when the fielder touches his covered location and the
            // runner is sliding.
            if(fielder.IsTouchingCoveredLocation && runner.IsSliding)
            {
                return fielder.FielderConstants.SlideTagRadius;
            }
            else
            {
                return fielder.FielderConstants.TagRadius;
            }
        }
    }
}
