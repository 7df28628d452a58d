/*
 * Observer controller: Execute overrides without calling base, so no tagging or cover logic runs.
 */
namespace Game
{
	public class NetworkFielderController : BaseFielderController
	{
		public NetworkFielderController(Fielder fielder):
		base(fielder)
		{

		}

		public override void Execute(float deltaTime)
		{
		}
	}
}
