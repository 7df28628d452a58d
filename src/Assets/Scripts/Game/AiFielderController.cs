using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// AI decision-making for one fielder. Each frame, while this fielder owns a live ball, it
	/// chooses an out attempt, or else a throw to the nearest covered base.
	/// </summary>
	public class AiFielderController : BaseFielderController
	{
		public AiFielderController(Fielder fielder)
			: base(fielder)
		{
			// UserFielderController sets this to false. FielderController builds the user
			// controller before this one, so this value is the one left in place.
			Fielder.AvailableForCover = true;
		}

		public override void Execute(float deltaTime)
		{
			base.Execute(deltaTime);

			// The cheat skips both the decision and the action's AI step. The base tag and cover
			// updates above still run.
			if (!ManagerSingleton<BallGameModel>.Instance.NoAIFielderReactionCheat)
			{
				// Execute the action
				UpdateAction();

				// Update execute
				Fielder.CurrentAction.ExecuteAI(deltaTime);
			}
		}

		/// <summary>
		/// A fumble stuns the AI. Interruption time becomes at least catch time plus
		/// AIErrorStunTime (catch at 2.0 s with 0.5 s stun gives 2.5 s), and a later value already
		/// set is kept.
		/// </summary>
		public override void OnCatchFailed()
		{
			base.OnCatchFailed();

			// Add fumble penalty
			Fielder.Catch.CatchInterruptionTime = Mathf.Max(Fielder.Catch.CatchInterruptionTime, Fielder.Catch.CatchTime + Fielder.FielderConstants.AIErrorStunTime);
		}

		#region Methods

		/// <summary>
		/// Squared distances are enough for picking the nearest base. If no base's throw location
		/// is covered, nothing is thrown.
		/// </summary>
		private void ThrowBallAtClosestCoveredBase()
		{
			Vector3 fielderPosition = Fielder.GetPosition();
			eThrowLocation closestCoverLocation = eThrowLocation.ke_None;
			float closestDistanceSq = float.PositiveInfinity;

			foreach (Base b in ManagerSingleton<BallGameModel>.Instance.Bases)
			{
				float distanceSq = b.FieldingPosition.SqrDistanceTo(fielderPosition);
				eThrowLocation tLocation = b.BaseType.GetThrowLocation();
				bool locationCovered = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.IsLocationCovered(tLocation);

				// Strict less-than means a tie keeps the earlier base in Bases order.
				if (distanceSq < closestDistanceSq && locationCovered)
				{
					closestCoverLocation = tLocation;
					closestDistanceSq = distanceSq;
				}
			}

			if (closestCoverLocation != eThrowLocation.ke_None)
			{
				Fielder.ThrowAtLocation(closestCoverLocation, eThrowType.OutAttempt, true);
			}
		}

		/// <summary>
		/// Sorts ascending by RunnerLead, so the runner with the smallest lead is chosen. The sort
		/// happens in place on the caller's list.
		/// </summary>
		private bool TryEasiestOut(List<OutOpportunity> outProbabilities)
		{
			if (outProbabilities.Count > 0)
			{
				outProbabilities.Sort(OutOpportunity.CompareRunnerLead);
				ExecuteOutOpportunity(outProbabilities[0]);
				return true;
			}
			return false;
		}

		private bool TryQuickestTagOut(List<OutOpportunity> outOpportunities)
		{
			if (outOpportunities.Count > 0)
			{
				outOpportunities.Sort(OutOpportunity.CompareRunnerArrivalTime); // sort by runner with least time until his target base arrival
				// Keeps the arrival-time order but prefers the first entry that is an easy out.
				OutOpportunity outOpportunity = GetBestOutOpportunity(outOpportunities);
				ExecuteOutOpportunity(outOpportunity);
				return true;
			}
			return false;
		}

		private bool TryOutFurthestBase(List<OutOpportunity> outProbabilities)
		{
			if (outProbabilities.Count > 0)
			{
				outProbabilities.Sort(OutOpportunity.CompareRunnerStartBase); // sort by runner that started at the furthest base
				ExecuteOutOpportunity(GetBestOutOpportunity(outProbabilities));
				return true;
			}
			return false;
		}

		/// <summary>
		/// The list must not be empty, or index 0 throws. Returns the first entry under
		/// AiMaxRunnerLeadForEasyOut, otherwise the first entry overall.
		/// </summary>
		private static OutOpportunity GetBestOutOpportunity(List<OutOpportunity> orderedOpportunities)
		{
			OutOpportunity result;
			List<OutOpportunity> sortedEasyOpportunities =
				FilterDifficultOuts(orderedOpportunities, ManagerSingleton<BallGameModel>.Instance.FielderConstants.AiMaxRunnerLeadForEasyOut);

			if (sortedEasyOpportunities.Count > 0)
			{
				result = sortedEasyOpportunities[0];
			}
			else
			{
				result = orderedOpportunities[0]; // default to the first
			}

			return result;
		}

		/// <summary>
		/// The threshold is exclusive, and the input order is preserved.
		/// </summary>
		private static List<OutOpportunity> FilterDifficultOuts(List<OutOpportunity> outOpportunities, float difficultOutRunnerLeadThreshold)
		{
			List<OutOpportunity> easyOpportunities = new List<OutOpportunity>();

			foreach (OutOpportunity outOpp in outOpportunities)
			{
				if (outOpp.RunnerLead < difficultOutRunnerLeadThreshold)
				{
					easyOpportunities.Add(outOpp);
				}
			}

			return easyOpportunities;
		}

		private void ExecuteOutOpportunity(OutOpportunity outOpportunity)
		{
			switch (outOpportunity.Type)
			{
				case OutOpportunity.eType.ThrowOrRunToBase:
					ThrowOrRunToBase(outOpportunity);
					break;
				case OutOpportunity.eType.TagRunner:
					Fielder.TagRunner(outOpportunity.Tag);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Collects runners that are not batting, are heading to or forced to a base, are not
		/// awarded a base and are not safe. Their lead must be at most
		/// AiMaxRunnerLeadForOutAttempt, an inclusive limit.
		/// </summary>
		private List<OutOpportunity> GetOutOpportunities()
		{
			List<OutOpportunity> outOpportunities = new List<OutOpportunity>();
			ListExtension.Filter<Runner> runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;

			foreach (Runner runner in runners)
			{
				if (!runner.IsBatting)
				{
					// is the runner forced now or will be blocked
					if (runner.TargetBase != null || runner.ForcedBaseType != eBaseType.ke_None)
					{
						if (runner.AwardedBaseType == eBaseType.ke_None && !runner.IsSafeAtCurrentBase)
						{
							OutOpportunity outOpportunity = new OutOpportunity(runner, Fielder);

							if (outOpportunity.RunnerLead <= Fielder.FielderConstants.AiMaxRunnerLeadForOutAttempt)
							{
								outOpportunities.Add(outOpportunity);
							}
						}
					}
				}
			}

			return outOpportunities;
		}

		/// <summary>
		/// When not Ready, nothing happens this frame. UpdateAction runs again next frame and
		/// rebuilds the opportunity.
		/// </summary>
		private void ThrowOrRunToBase(OutOpportunity outOpportunity)
		{
			if (outOpportunity.Ready)
			{
				eThrowLocation baseLocation = outOpportunity.TargetBase.Type;
				Runner targetRunner = outOpportunity.TargetRunner;
				// Indexes Bases by the base enum value, so Bases must be ordered by that enum.
				Base targetBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)baseLocation.GetBase()];

				if (targetBase.BallArrivalType == Base.eBallArrivalType.Throw) // is the base covered, and is the fielder capable of throwing the ball?
				{
					bool cutoffFielderAssigned = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.IsLocationCovered(eThrowLocation.ke_Cutoff);

					// An outfielder relays to the cutoff when the base is beyond MaxThrowDistance
					// and a cutoff is covered. In that case the runner is not told of an out
					// attempt.
					if (Fielder.DefensivePosition >= eDefensePosition.ke_LeftField &&
						cutoffFielderAssigned &&
						VectorTools.DistanceBetween_XZ(targetBase.FieldingPosition, Fielder.GetPosition()) > Fielder.MaxThrowDistance)
					{
						Fielder.ThrowAtLocation(eThrowLocation.ke_Cutoff, eThrowType.OutAttempt, true);
					}
					else
					{
						Fielder.ThrowAtLocation(baseLocation, eThrowType.OutAttempt, true);
						targetRunner.OnOutAttemptTriggered(baseLocation.GetBase());
					}
				}
				else if (targetBase.BallArrivalType == Base.eBallArrivalType.Run)
				{
					// Run arrival: this fielder carries the ball to the base himself.
					Fielder.CoverLocation(baseLocation);
					Fielder.GoToCoveredLocation();
					targetRunner.OnOutAttemptTriggered(baseLocation.GetBase());
				}
				else
				{
					// No fielder can make the play
				}
			}
		}

		/// <summary>
		/// Acts only when this fielder owns a live ball in Play state and the current action can be
		/// interrupted.
		/// </summary>
		private void UpdateAction()
		{
			if (Baseball.Owner == Fielder && // Owner of the ball
				!ManagerSingleton<BallGameModel>.Instance.IsBallDead && // Ball is alive
				ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play && // Game is playing
				Fielder.CurrentAction.Interruptable)
			{
				ListExtension.Filter<Runner> runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;
				List<OutOpportunity> outOpportunities = GetOutOpportunities();

				// With two outs, a force out with the smallest lead is tried first, then a tag out
				// by earliest arrival. With fewer outs, the runner from the furthest start base is
				// tried.
				if (outOpportunities.Count > 0 && ManagerSingleton<BallGameModel>.Instance.Outs == 2)
				{
					// try to get force out (the easiest out is the one the runner is the closest)
					if (!TryEasiestOut(outOpportunities.FindAll(x => x.ForceOut == true)))
					{
						// try to get tag out (the easiest out is the one with the least arrival time to base for the target runner)
						TryQuickestTagOut(outOpportunities.FindAll(x => x.ForceOut == false));
					}
				}
				else if (outOpportunities.Count > 0 && ManagerSingleton<BallGameModel>.Instance.Outs < 2)
				{
					// try to get out at a base where the runner started (favors high chance of getting one)
					TryOutFurthestBase(outOpportunities);
				}
				else if (Fielder.IsOutfielder() && runners.Count >= 1)
				{
					// if you could not throw to an out... then try to cover a base closest to you
					ThrowBallAtClosestCoveredBase();
				}
			}
		}

		private void UpdatePickOff()
		{
			Fielder.PickOff = false;
		}

		public override void Reset()
		{
			base.Reset();
		}

		#endregion

		/// <summary>
		/// One possible out on one runner, either a tag or a throw/run to a base. It is built fresh
		/// every decision frame.
		/// </summary>
		class OutOpportunity
		{
			public enum eType { ThrowOrRunToBase, TagRunner };

			public OutOpportunity(Runner runner, Fielder fielder) // can receive fielder for better ai evaluation
			{
				TargetRunner = runner;
				// A forced base takes precedence over the runner's own TargetBase.
				ForceOut = runner.ForcedBaseType != eBaseType.ke_None; // has the runner been forced
				TargetBase = ForceOut ? ManagerSingleton<BallGameModel>.Instance.Bases[(int)runner.ForcedBaseType] : runner.TargetBase;

				// A tag is preferred only for an unforced, blocked runner whose tag point lies
				// within AiTagDetectionRadius. Squares are compared, so a radius of 3 allows a
				// squared distance up to 9.
				if (!ForceOut && runner.IsBlocked)
				{
					TagInfo tagInfo = TagCalculator.ComputeTag(fielder, runner, true);
					bool isTagInRange = (fielder.GetXZPosition() - tagInfo.TagPosition).sqrMagnitude <= fielder.FielderConstants.AiTagDetectionRadius * fielder.FielderConstants.AiTagDetectionRadius;

					if (isTagInRange)
					{
						RunnerLead = runner.GetRunnerLeadOnTag(tagInfo);
						Type = eType.TagRunner;
						Tag = tagInfo;
						Ready = true;
						return;
					}
				}

				RunnerLead = runner.GetRunnerLeadAtBase(TargetBase, ForceOut, TargetBase.BallArrivalTime);
				Type = eType.ThrowOrRunToBase;

				// check if we are coming in for a rundown to make sure that we wait for good opportunity
				bool throwingBase = !ForceOut && TargetBase.BallArrivalType == Base.eBallArrivalType.Throw;
				// Rundown case: an unforced throw play where this fielder covers the runner's
				// current or next base.
				bool throwLocationTypeCovered = fielder.LocationTypeToCover == runner.CurrentBase.Type || fielder.LocationTypeToCover == runner.NextBase.Type;

				bool outAttemptForRundown = throwingBase && throwLocationTypeCovered;

				if (outAttemptForRundown)
				{
					// Darting means the runner heads to NextBase. fromBase is the other end of the
					// rundown.
					Base fromBase = runner.TargetBase == runner.NextBase ? runner.CurrentBase : runner.NextBase;
					bool darting = (runner.TargetBase == runner.NextBase);

					Fielder coveringFielder = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.GetCoveringFielder(TargetBase.Type);

					// This determines when a fielder will make the decision to run at a base due to rundown.
				    float throwPlayTimeTargetBase = FielderDispatcher.GetThrowTimeAtLocation(fielder, fielder.GetXZPosition(), TargetBase, fielder.CurrentAction.InterruptableTime);
					// The return throw to fromBase is timed from the target base, starting when
					// the first throw arrives there.
					float throwPlayTimeFromBase = FielderDispatcher.GetThrowTimeAtLocation(coveringFielder, TargetBase.FieldingPosition.ToVector2XZ(), fromBase, throwPlayTimeTargetBase);

					float timeToTag = throwPlayTimeFromBase + Fielder.MaxPreTagAnimationTime;
					float timeFromBase = runner.TimeToBase(fromBase);
					
					bool fielderCanMakePlayFromPreviousBase = timeToTag >= timeFromBase;

					bool runnerPassedThreshold = RunnerLead >= fielder.FielderConstants.RundownMaxRunnerLeadAllowed;
					// Ready when a darting runner's lead reaches RundownMaxRunnerLeadAllowed, or
					// when timeToTag is below the runner's time to fromBase. For example, 1.5 s
					// against 2.0 s gives Ready.
					Ready = (darting && runnerPassedThreshold) || !fielderCanMakePlayFromPreviousBase;
				}
				else
				{
					Ready = true;
				}
			}

			public float RunnerLead { get; private set;} // helps us calculate when a runner is thrown out based on the time difference to reach a base

			public Runner TargetRunner { get; private set;}

			// true if the runner is forced to the target base
			public bool ForceOut { get; private set; }

			public Base TargetBase { get; private set; }
			public bool Ready { get; private set; }
			public eType Type { get; private set; }
			public TagInfo Tag { get; private set; }

			/// <summary>
			/// Ascending: the smallest lead sorts first.
			/// </summary>
			public static int CompareRunnerLead(OutOpportunity object1, OutOpportunity object2)
			{
				float lead = object2.RunnerLead;
				return object1.RunnerLead.CompareTo(lead);
			}

			public static int CompareRunnerStartBase(OutOpportunity object1, OutOpportunity object2)
			{
				return ManagerSingleton<BallGameModel>.Instance.RunnerCollection.CompareStartBase(object1.TargetRunner, object2.TargetRunner);
			}

			/// <summary>
			/// Ascending by the runner's time to the target base. TimeToBase is recomputed on every
			/// comparison.
			/// </summary>
			public static int CompareRunnerArrivalTime(OutOpportunity object1, OutOpportunity object2)
			{
				float arrivalTime = object2.TargetRunner.TimeToBase(object2.TargetBase);
				return object1.TargetRunner.TimeToBase(object1.TargetBase).CompareTo(arrivalTime);
			}
		}
	}
}
