/*
 * Plain context holding one GameModeComponent, created and registered in its constructor.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
	public class GameModeContext : GFContext
	{
		protected GameModeComponent mGameModeComponent;
		
		public GameModeContext( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
		{
			mGameModeComponent = new GameModeComponent();
			AddContextComponent( mGameModeComponent );
		}
	}
}
