using GameFramework.debug;
using GameFramework.debug.control;
using GameFramework.debug.presenter;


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
