/*
 * Works out when and how fielders can catch a baseball. GenerateCatches builds one CatchInfo per
 * fielder through GenerateCatch. GenerateCatch turns the current play time, the fielder's action
 * and error state into a reaction delay, then has UpdateCatch copy in ComputeCatch's result.
 * ComputeCatch tries every catch type and subdivision and keeps the best acceptable one.
 * FindBestCatcher then reads that list in step with the fielders list and returns an index, or -1
 * if nobody can catch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Game
{
	public static class CatchCalculator
	{
		/// <summary>
		/// catches[i] must belong to fielders[i]. The earliest catch time wins, and equal times go
		/// to whoever is closer to the ball's position at that time. For example, A and B both
		/// catch at 2.0s, A 5m away and B 3m away, so B is returned. Infinite times are skipped, so
		/// an empty list or all-infinite times give -1.
		/// </summary>
		public static int FindBestCatcher (List<Fielder> fielders, List<CatchInfo> catches, Baseball baseball)
		{
			int bestFielderIndex = -1;
			float minTime = float.PositiveInfinity;
			float minDist = float.PositiveInfinity;
			for (int i = 0; i < fielders.Count; i++)
			{
				Fielder fielder = fielders[i];
				float catchTime = catches[i].CatchTime;
				if (catchTime > minTime || catchTime == float.PositiveInfinity)
				{
					continue;
				}

				Vector3 catchPoint = baseball.Trajectory.GetPosition (catchTime);

				// Distance runs from the fielder's current position to where the ball will be at
				// the catch, not to the fielder's catch spot.
				float dist = (fielder.GetPosition () - catchPoint).magnitude;
				if (catchTime < minTime || dist < minDist)
				{
					minTime = catchTime;
					minDist = dist;
					bestFielderIndex = i;
				}
			}

			return bestFielderIndex;
		}

		public static List<CatchInfo> GenerateCatches (List<Fielder> fielders, Baseball baseball, bool useCurrentSpeed, bool backup, float minReactionDelay)
		{
			List<CatchInfo> catches = new List<CatchInfo> ();
			foreach (Fielder fielder in fielders)
			{
				// Each fielder's speed comes from GetFieldingSpeed, with the backup flag chosen by
				// the caller.
				catches.Add (GenerateCatch (fielder, baseball, useCurrentSpeed, fielder.GetFieldingSpeed (backup), minReactionDelay));
			}
			return catches;
		}

		public static CatchInfo GenerateCatch (Fielder fielder, Baseball baseball, bool useCurrentSpeed, float fieldingSpeed, float minReactionDelay)
		{
			float reactionStartTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + minReactionDelay;
			// The reaction can't start before the minimum delay, before the current action can be
			// interrupted, or before an error ends. For example, with now at 10, a minimum delay
			// of 0.2, interruptible at 10.5 and error end at 9, the result is 10.5, so the delay
			// is 0.5.
			float reactionInterruptionTime = Mathf.Max (new [] {reactionStartTime, fielder.CurrentAction.InterruptableTime, fielder.ErrorEndTime});
			float reactionDelay = Mathf.Max (0, reactionInterruptionTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
			CatchInfo catchInfo = new CatchInfo ();
			UpdateCatch (catchInfo, fielder, baseball, useCurrentSpeed, fieldingSpeed, reactionDelay);
			return catchInfo;
		}

		public static CatchInfo UpdateCatch (CatchInfo catchInfo, Fielder fielder, Baseball baseball, bool useCurrentSpeed, float fieldingSpeed, float reactionDelay, float minimumCatchTime = 0)
		{
			// The copy goes into the caller's existing instance and leaves CatchStarted and
			// OnCatchStarted subscribers as they were. Since the source is a fresh CatchInfo,
			// MinAnticipatedCatchTime becomes float.MaxValue here.
			catchInfo.SetFrom (ComputeCatch (fielder, baseball, useCurrentSpeed, fieldingSpeed, reactionDelay, minimumCatchTime, false));

			return catchInfo;
		}

		public static CatchInfo UpdateMinAnticipatedCatch (CatchInfo catchInfo, Fielder fielder, Baseball baseball)
		{
			// Assumes the fielder runs at top speed with no reaction delay. anticipatedTime stops
			// ComputeCatchTime from using current speed, and only the resulting CatchTime is kept.
			catchInfo.SetMinAnticipatedCatchTimeFrom (ComputeCatch (fielder, baseball, true, fielder.MaxMovingSpeed, 0, 0, true).CatchTime);

			return catchInfo;
		}

		/// <summary>
		/// Used for finding an optimal catch.
		/// </summary>
		public static CatchInfo ComputeCatch (Fielder fielder, Baseball baseball, bool useCurrentSpeed, float fieldingSpeed, float reactionDelay,
		                                      float minimumCatchTime = 0, bool anticipatedTime = false)
		{
			// A catch can never be placed earlier than the current play time.
			minimumCatchTime = Mathf.Max (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, minimumCatchTime);
			CatchInfo catchInfo = new CatchInfo ();

			FielderConstants fielderConstants = fielder.FielderConstants;
			float landingCatchTime = baseball.Trajectory.FirstBounceTime;
			float minImprovement = fielder.FielderConstants.MinTimeImprovementForHarderCatch;
			// Types run in enum order. A later type replaces an earlier one only under the
			// conditions below, so ties favour earlier types.
			for (eCatchType catchType = eCatchType.Standing; catchType < eCatchType.Count; catchType++)
			{
				int catchTypeSubdivisionCount = catchType.GetSubdivisionCount ();
				for (int catchTypeSubdivisionIndex = 0; catchTypeSubdivisionIndex < catchTypeSubdivisionCount; catchTypeSubdivisionIndex++)
				{
					float catchTime = fielder.ComputeCatchTime (baseball.Trajectory, catchType, catchTypeSubdivisionIndex,
																useCurrentSpeed && !anticipatedTime, fieldingSpeed, reactionDelay, minimumCatchTime);
					if (catchTime != float.PositiveInfinity)
					{
						float prevCatchTime = catchInfo.CatchTime;
						// The first valid time always passes, because prevCatchTime starts at
						// infinity. After that, with a previous time of 3.0 and minImprovement
						// 0.2, a candidate must come in under 2.8.
						bool clearlyBetter = catchTime < prevCatchTime - minImprovement;
						// Catching before the first bounce beats any post-bounce catch, whatever
						// the margin, but only if the dive check passes.
						bool betterSinceBeforeLanding = prevCatchTime > landingCatchTime && catchTime < landingCatchTime;
						bool isGoodDive = (catchType != eCatchType.Diving) || fielderConstants.GetDivingCatchSuccessProbability(catchTypeSubdivisionIndex) >= fielderConstants.MinFlyOutProbabilityForDivingCatch;
						// A running catch at a nonzero current speed is taken even when it isn't
						// earlier. Later types can still replace it.
						bool withMinSpeed = catchType == eCatchType.Running && useCurrentSpeed && fieldingSpeed > 0.001f;

						if (clearlyBetter || (betterSinceBeforeLanding && isGoodDive) || withMinSpeed)
						{
							catchInfo.CatchTime = catchTime;
							catchInfo.CatchHeight = fielder.GetCatchHeight (baseball.Trajectory.GetPosition (catchTime).y);
							catchInfo.CatchType = catchType;
							catchInfo.CatchTypeSubdividionIndex = catchTypeSubdivisionIndex;
						}
					}
				}
			}

			return catchInfo;
		}
	}
}
