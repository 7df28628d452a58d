/*
 * Dispatcher controller for networked play that inherits the base's empty per-frame Execute.
 */
using GameFramework;

namespace Game
{
	public class NetworkFielderDispatcherController : FielderDispatcherController
	{
		public NetworkFielderDispatcherController(FielderDispatcher fielderDispatcher, Device device) :
		base(fielderDispatcher)
		{}
	}
}
