/*
 * Debug page titled "Runners" whose constructor ignores the runner collection it receives and
 * whose Dispose releases nothing.
 */
using GameFramework.debug;
using GameFramework.debug.control;


namespace Game.debug
{
	public class RunnerCollectionPage : Page
	{
		public RunnerCollectionPage( RunnerCollection runners ) : base( "Runners" )
		{
		}

		public override void Dispose()
		{
		}
	}
}
