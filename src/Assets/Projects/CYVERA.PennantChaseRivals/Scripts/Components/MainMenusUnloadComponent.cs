/*
 * Unloads the main menus in one enter task. A group holds the unload of the start menu and main
 * menu contexts together with the adapter around the level unload task, and the group is returned
 * as the enter task. The adapter advances only when Run executes it, and Run drops it once it is
 * no longer active.
 */
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Unloads the main menus before a game: the menu contexts the main menus load, then the main menus level
    /// and its bundles.
    /// </summary>
    public class MainMenusUnloadComponent : GFContextComponent
    {
        private List< uint > _unloadContextUids;

        private TaskToAsyncTaskAdapter _runnableTask;

        public MainMenusUnloadComponent()
            : base( new ActionTaskCount( 0, 0, 1, 0, 0, 0 ), GFContextRunScope.eRunWhenActive )
        {
            // The same contexts that MainMenusLoadComponent loads.
            _unloadContextUids = new List< uint > { (uint)GameFlowContextMgr.ContextUid.eStartMenuContext, (uint)GameFlowContextMgr.ContextUid.eMainMenuContext };
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            GFAsyncTaskGroup lTaskGroup = new GFAsyncTaskGroup( AsyncTaskMgr );

            // Unload contexts
            foreach( uint lContextUid in _unloadContextUids )
            {
                lTaskGroup.AddTask( ContextMgr.UnloadContext( lContextUid ) );
            }

            Task lMainMenusUnloadTask = new UnloadLevelTask( BundleUtils.GetMainMenuBundles() );
            _runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, lMainMenusUnloadTask );
            lTaskGroup.AddTask( _runnableTask );

            // Done
            lTaskGroup.CreationDone();
            return lTaskGroup;
        }

        protected override void Run( float deltaTime )
        {
            base.Run( deltaTime );

            if( _runnableTask != null && _runnableTask.TaskStatus == GFAsyncTask.Status.eActive )
            {
                _runnableTask.Execute( deltaTime );

                if( _runnableTask.TaskStatus != GFAsyncTask.Status.eActive )
                {
                    // Dropped so later updates skip it; the next enter creates a new one.
                    _runnableTask = null;
                }
            }
        }
    }
}
