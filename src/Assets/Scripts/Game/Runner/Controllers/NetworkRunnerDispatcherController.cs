/*
 * Network runner dispatcher controller adding nothing beyond the base constructor.
 */
namespace Game
{
	public class NetworkRunnerDispatcherController : RunnerDispatcherController
	{
		public NetworkRunnerDispatcherController(RunnerDispatcher runnerDispatcher)
			: base(runnerDispatcher)
		{
		}
	}
}
