/*
 * Shared per-frame behaviour for every fielder controller. While the game is in Play, it tags a
 * runner automatically once the ball carrier's computed tag has started, and it watches base-cover
 * transitions to notify the dispatcher. Derived controllers call base.Execute first and then add
 * their own input or AI handling. The catch callbacks are virtual hooks, and the base catch-end
 * handler turns the fielder toward the pitcher's default position before setting him idle. The
 * fielder's WasTouchingCoveredBase and WasInCoverExitRadius flags hold last frame's state, so only
 * transitions raise dispatcher events.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
	public abstract class BaseFielderController : IDisposable
	{
		#region Properties
		protected Fielder Fielder { get; private set; }
		protected Baseball Baseball { get { return ManagerSingleton<BallGameModel>.Instance.Baseball; } }
        #endregion

        public BaseFielderController(Fielder fielder)
		{
			Fielder = fielder;
			// Reset is virtual, so an override runs here before the derived constructor's body.
			Reset();
		}

		public virtual void Dispose()
		{ }
		public virtual void Execute(float deltaTime)
		{
			if (ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play)
			{
				UpdateTag();
				UpdateCover();
			}
		}

		/// <summary>
		/// Tags at most one runner per frame: the first active runner whose tag is reachable and
		/// whose start time has arrived.
		/// </summary>
		private void UpdateTag()
		{
			if (Fielder.CurrentAction.Interruptable &&
				Fielder.HasBall &&
				!ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
			{
				ListExtension.Filter<Runner> runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;

				foreach (Runner runner in runners)
				{
					// Skips the runner who is already the tag's target, so a running tag is not
					// restarted every frame.
					if (Fielder.Tag.Target != runner && // is the target of the tag
						IsRunnerTaggable(runner) &&
						!runner.IsChangingDirection)
					{
						TagInfo tagInfo = TagCalculator.ComputeTag(Fielder, runner, Fielder.IsMoving);

						// An infinite tag time means the fielder cannot reach the runner, so
						// nothing is drawn or started.
						if (!float.IsPositiveInfinity(tagInfo.Time))
						{
							DebugTools.DrawCircle(Fielder.GetXZPosition().ToVector3XZ().WithY(1.0f), TagCalculator.GetTagRadius(Fielder, runner), 30, Color.red);
							DebugTools.DrawDebugMarkerAtPosition(tagInfo.TagPosition.ToVector3XZ().WithY(1.0f), Color.red);

							float playTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

							// Before the start time, the candidate tag is only drawn; it begins on
							// the first frame where StartTime is at or before the current play
							// time.
							if (tagInfo.StartTime <= playTime)
							{
								if (Fielder.IsTouchingCoveredLocation)
								{
									tagInfo.ForceFullAnimation(playTime);
								}

								Fielder.TagRunner(tagInfo);
								break;
							}
						}
					}
				}
			}
		}

		private bool IsRunnerTaggable(Runner runner)
		{
			return !runner.IsBatting && !ManagerSingleton<BallGameModel>.Instance.IsBallDead && !runner.IsSafeAtCurrentBase &&
				   runner.AwardedBaseType == eBaseType.ke_None;
		}

		/// <summary>
		/// Edge detection on cover state: each dispatcher event fires once per change, not every
		/// frame the condition holds.
		/// </summary>
		protected virtual void UpdateCover()
		{
			// If we are assigned to cover a base
			if (Fielder.LocationTypeToCover != eThrowLocation.ke_None && Fielder.LocationTypeToCover.IsBase())
			{
				// Get base fielder is assigned to cover
				eThrowLocation baseTypeToCover = Fielder.LocationTypeToCover;

				// We are touching a base
				bool touchingCoveredBase = Fielder.IsTouchingCoveredLocation;

				// Fires only on the frame the fielder goes from not touching to touching the
				// covered base.
				if (!Fielder.WasTouchingCoveredBase && touchingCoveredBase)
				{
					// Notify new base touched
					ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderTouchedCoveredBase(Fielder);
				}

				Fielder.WasTouchingCoveredBase = touchingCoveredBase;

				// We are in covering radius
				bool inCoverExitRadius = Fielder.IsInCoverExitRadius(baseTypeToCover.GetBase());
				
				// Fires only on the frame the fielder goes from inside to outside the exit radius.
				if (!inCoverExitRadius && Fielder.WasInCoverExitRadius)
				{
					// Notify we left radius
					ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderLeftCoveringRadius(Fielder);
				}

				Fielder.WasInCoverExitRadius = inCoverExitRadius;
			}
			else
			{
				// Clearing both flags when there is no base assignment means a new assignment that
				// starts on the base still reports the first touch.
				Fielder.WasInCoverExitRadius = false;
				Fielder.WasTouchingCoveredBase = false;
			}
		}

        public virtual void OnBallCaught(Fielder fielder)
        { }

		public virtual void OnBallCatchEnded()
		{
			ReorientFielderToPlay();
			Fielder.SetIdle();
		}

        public virtual void OnCatchFailed()
        { }

        public virtual void Reset()
		{
			Fielder.WasTouchingCoveredBase = false;
			Fielder.WasInCoverExitRadius = false;
		}

		/// <summary>
		/// Turns the fielder from his current forward toward the pitcher's default spot, so he
		/// faces the infield after a catch.
		/// </summary>
		private void ReorientFielderToPlay()
		{
			Vector3 pitcherPosition = ManagerSingleton<BallGameModel>.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position;
			Vector3 pitcherDirection = pitcherPosition - Fielder.GetPosition();
			pitcherDirection.Normalize();
			Fielder.MechanicsHandler.GetMechanicMoveToPositionAndOrientation().ProccessOrientationAction(Fielder.transform.forward, pitcherDirection, 0.25f, false);
		}
	}
}
