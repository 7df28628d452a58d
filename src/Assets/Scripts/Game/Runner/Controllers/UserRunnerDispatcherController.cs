namespace Game
{
	public class UserRunnerDispatcherController : RunnerDispatcherController
	{
		public UserRunnerDispatcherController(RunnerDispatcher runnerDispatcher, GameFramework.Device device)
			: base(runnerDispatcher)
		{
		}

		// A running input goes to one of the user's runners a frame.
		public override void Execute(float deltaTime)
		{
			// Cleared once per tick so the next user runner to act can claim the running input.
			UserRunnerController.__runningInputProcessed = false;
		}
	}
}
