/*
 * Base for runner dispatcher controllers: it stores the dispatcher and the ball game model
 * singleton, and subclasses override its empty Execute.
 */
using GameFramework;

namespace Game
{
	public class RunnerDispatcherController : Controller
	{
		protected RunnerDispatcher _runnerDispatcher;
		protected BallGameModel _model;

		public RunnerDispatcherController(RunnerDispatcher runnerDispatcher)
		{
			_runnerDispatcher = runnerDispatcher;
			_model = ManagerSingleton<BallGameModel>.Instance;
		}

		public virtual void Execute(float deltaTime)
		{
		}
	}
}
