namespace Game
{
	public class UserRunnerDispatcherController : RunnerDispatcherController
	{
		public UserRunnerDispatcherController(RunnerDispatcher runnerDispatcher, GameFramework.Device device)
			: base(runnerDispatcher)
		{
		}
	}
}
