/*
 * Base for dispatcher controllers: it stores the dispatcher, caches the BallGameModel singleton at
 * construction, and leaves Execute as an empty virtual hook.
 */
using GameFramework;

namespace Game
{
	public class FielderDispatcherController : Controller
	{
		protected FielderDispatcher _fielderDispatcher;
		protected BallGameModel _model;

		public FielderDispatcherController(FielderDispatcher fielderDispatcher)
		{
			_fielderDispatcher = fielderDispatcher;
			_model = ManagerSingleton<BallGameModel>.Instance;
		}

		public virtual void Execute(float deltaTime)
		{}
	}
}
