using GFContextLib;
using GFAsyncLib;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Initializes the game's cameras: waits for the object tagged CameraInitialization in the loaded levels and
    /// has it create its instances. An initializer left by the game before, whose level is loaded again, is not
    /// this transition's.
    /// </summary>
    public class CameraInitializationComponent : GFContextComponent
    {
        private InitializationTask _initializationTask;
        private GameObject _previousInitializer;

        public CameraInitializationComponent()
            : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenActive )
        {
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            _previousInitializer = GameObject.FindGameObjectWithTag( Tags.CameraInitialization );
            _initializationTask = new InitializationTask( AsyncTaskMgr, Tags.CameraInitialization );
            return _initializationTask;
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            _initializationTask = null;
            return base.Leave( aActionTask );
        }

        protected override void Run( float aDeltaTime )
        {
            if( _initializationTask != null && GameObject.FindGameObjectWithTag( Tags.CameraInitialization ) != _previousInitializer )
            {
                _initializationTask.Run();
            }
        }
    }
}
