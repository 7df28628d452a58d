/*
 * Turns user input into base-running orders for one runner. While the ball is live, each Update in
 * fielding mode handles advance and return inputs, and otherwise handles steal attempts. The
 * static __runningInputProcessed flag is shared by every instance, so once one runner acts on an
 * input, the others skip running input until the user dispatcher controller clears it in its
 * Execute. The model's no-AI-fielder-reaction cheat is switched off after six seconds without a
 * running input.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
	public class UserRunnerController : BaseRunnerController
	{
		private enum RunnerInput
		{
			Advance,
			Return,
			None
		}

		/// <summary>
		/// Seconds without any running input before the cheat is cleared.
		/// </summary>
		private const float _totalNoAICheatTimer = 6f;
		private bool _startNoAICheatTimer;
		private float _currentNoAICheatTimer;

		public static bool __runningInputProcessed;

		public UserRunnerController(Runner runner)
			: base(runner)
		{
		}

		public override void OnStandingAtBase(Base theBase)
		{
			base.OnStandingAtBase(theBase);
			// The user's runner holds at the base it reaches instead of carrying on.
			Runner.StayAtCurrentBase();
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);

			if (!ManagerSingleton<BallGameModel>.Instance.IsBallDead)
			{
				if (ManagerSingleton<BallGameModel>.Instance.FieldingMode)
				{
					// Example: at 60 fps with a deltaTime of about 0.0167, 360 frames without
					// input reach 6 s and clear the cheat; any Advance or Return input resets the
					// timer to 0 in RunningInput.
					if (ManagerSingleton<BallGameModel>.Instance.NoAIFielderReactionCheat && _startNoAICheatTimer)
					{
						_currentNoAICheatTimer += deltaTime;
						if (_currentNoAICheatTimer >= _totalNoAICheatTimer)
						{
							_startNoAICheatTimer = false;
							_currentNoAICheatTimer = 0f;
							ManagerSingleton<BallGameModel>.Instance.NoAIFielderReactionCheat = false;
						}
					}

					if (!__runningInputProcessed)
					{
						HandleBaseRunningInputs();
					}
				}
				else
				{
					HandleBaseStealingInputs();
				}
			}
		}

		private void HandleBaseRunningInputs()
		{
			// Input is ignored while the runner is sliding or already changing direction.
			if (!Runner.IsSliding
				&& !Runner.IsChangingDirection
				&& Runner.CanChangeDirection)
			{
				eThrowLocation targetBase;
				RunnerInput input = RunningInput(out targetBase);
				int currentBaseIndex = (int) targetBase;
				float distance = 0.0f;

				if (input == RunnerInput.Advance
					&& ShouldAdvanceToBase(targetBase))
				{
					bool sendRun = false;

					if (Runner.IsRunning
						&& Runner.IsAnimPlaying(RunnerStateRun.kRunTagHash))
					{
						// Target index 0 is skipped, so Bases[index - 1], the base before the
						// target, stays in range.
						if (currentBaseIndex >= 1) // if we're not running to first base
						{
							Base previousBase = Runner.Bases[currentBaseIndex - 1];
							distance = Vector3.Distance(Runner.GetPosition(), previousBase.GetPosition());
							// A runner already running with the run animation is re-sent only when
							// more than 2.5 units from the base before its target.
							if (distance > 2.5f) // assuming if the distance past the base is too big, he's either out or the base is overthrown
							{
								sendRun = true;
							}
						}
					}
					else
					{
						// A runner that is not running, or not playing the run animation, is sent
						// at once.
						sendRun = true;
					}

					if (sendRun)
					{
						// The shared flag is set before dispatching, so no other user runner
						// reacts to the same input this frame.
						__runningInputProcessed = true;
						ManagerSingleton<BallGameModel>.Instance.DispatchRunToNextBase(Runner, true);
					}
				}
				else if (input == RunnerInput.Return
					  && ShouldReturnToBase(targetBase))
				{
					bool sendReturn = false;

					if (Runner.IsRunning && Runner.IsAnimPlaying(RunnerStateRun.kRunTagHash))
					{
						// On a return, Bases[index + 1] is the base beyond the target, and it is
						// checked only for targets below index 3.
						if ((int)targetBase < 3) // if we're not running to home plate
						{
							Base previousBase = Runner.Bases[currentBaseIndex + 1];
							distance = Vector3.Distance(Runner.GetPosition(), previousBase.GetPosition());
							if (distance > 2.5f) // assuming if the distance past the base is too big, he's either out or the base is overthrown
							{
								sendReturn = true;
							}
						}
					}
					else
					{
						sendReturn = true;
					}

					if (sendReturn)
					{
						__runningInputProcessed = true;
						ManagerSingleton<BallGameModel>.Instance.DispatchReturnToPreviousBase(Runner, targetBase, true);
					}
				}
			}
		}

		public void HandleBaseStealingInputs()
		{
			// Steals come only from a runner who is standing and not batting, after the pitch has
			// started and before it is caught.
			if (!Runner.IsRunning && !Runner.IsBatting)
			{
				eThrowLocation targetBase;
				RunnerInput input = RunningInput(out targetBase);
				Fielder pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);

				if (pitcher.PitchStarted
					&& !ManagerSingleton<BallGameModel>.Instance.WasPitchCaught
					&& input == RunnerInput.Advance
					&& ShouldAdvanceToBase(targetBase))
				{
					// The steal targets the runner's next base; ShouldAdvanceToBase has already
					// checked that the chosen quadrant belongs to this runner.
					ManagerSingleton<BallGameModel>.Instance.DispatchStealAttempt((eBaseType)Runner.NextBase.Type, Runner, true);
				}
			}
		}

		/// <summary>
		/// The target base comes from the quadrant on the user's offense device. With no quadrant,
		/// the result is None whatever the buttons, and Advance wins when both buttons are pressed
		/// in the same frame.
		/// </summary>
		private RunnerInput RunningInput(out eThrowLocation targetBase)
		{
			targetBase = eThrowLocation.ke_None;
			RunnerInput input = RunnerInput.None;

			int device = (int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;

			targetBase = InputUtils.GetTargetBaseFromQuandrant(device);
			if (targetBase != eThrowLocation.ke_None)
			{
				if (InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.Running_Advance, device)))
				{
					input = RunnerInput.Advance;
				}
				else if (InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.Running_Return, device)))
				{
					input = RunnerInput.Return;
				}
			}

			// While the cheat is on, a None input starts the idle timer and any real input stops
			// and zeroes it.
			if (ManagerSingleton<BallGameModel>.Instance.NoAIFielderReactionCheat)
			{
				if (input == RunnerInput.None)
				{
					_startNoAICheatTimer = true;
				}
				else
				{
					_startNoAICheatTimer = false;
					_currentNoAICheatTimer = 0f;
				}
			}
			return input;
		}

		/// <summary>
		/// Takes the first active runner whose next base is the target and who is not already
		/// heading there; the result is true only if that runner shares this runner's start base.
		/// Example: with runners on first and second and third base chosen, the runner from second
		/// matches, so the runner from first gets false.
		/// </summary>
		private bool ShouldAdvanceToBase(eThrowLocation targetBase)
		{
			if (targetBase != eThrowLocation.ke_None)
			{
				foreach (var runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
				{
					if (runner.NextBase.Type == targetBase
						&& (runner.TargetBase == null || runner.TargetBase.Type != targetBase))
					{
						return (runner.StartBase == Runner.StartBase);
					}
				}
			}

			return false;
		}

		private bool ShouldReturnToBase(eThrowLocation targetBase)
		{
			// Home plate is never a return target, and the target must be at or beyond the start
			// base unless this runner is the batter.
			if (targetBase != eThrowLocation.ke_HomePlate && (targetBase >= Runner.StartBase.Type || Runner.IsBatter))
			{
				foreach (var runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunnersReverse)
				{
					// The first runner in reverse order that matches either test decides: the
					// target is its current base while it is off that base and not targeting it,
					// or it is touching its current base and the target is the base before.
					if (targetBase == runner.CurrentBase.Type
						&& !runner.IsTouchingCurrentBase
						&& runner.TargetBase != runner.CurrentBase)
					{
						return (runner == Runner);
					}
					else if (runner.IsTouchingCurrentBase
						&& (int)runner.CurrentBase.Type - 1 > -1
						&& targetBase == runner.CurrentBase.Type - 1)
					{
						return (runner == Runner);
					}
				}
			}

			return false;
		}
	}
}
