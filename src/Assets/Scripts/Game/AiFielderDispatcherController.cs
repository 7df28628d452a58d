/*
 * Dispatcher controller whose per-frame Execute does nothing; construction only forwards the
 * dispatcher.
 */
namespace Game
{
	public class AiFielderDispatcherController : FielderDispatcherController
	{
		public AiFielderDispatcherController(FielderDispatcher fielderDispatcher):
		base(fielderDispatcher)
		{}

		public override void Execute(float deltaTime)
		{}
	}
}
