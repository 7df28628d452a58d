/*
 * AI runner dispatcher controller whose per-frame Execute deliberately does nothing.
 */
namespace Game
{
	public class AiRunnerDispatcherController : RunnerDispatcherController
	{
		public AiRunnerDispatcherController(RunnerDispatcher runnerDispatcher)
			: base(runnerDispatcher)
		{
		}

		public override void Execute(float deltaTime)
		{
		}
	}
}
