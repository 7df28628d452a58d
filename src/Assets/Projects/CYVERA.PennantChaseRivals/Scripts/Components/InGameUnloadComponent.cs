/*
 * Unloads a match in a single enter step. One task group unloads the in-game and pause-menu
 * contexts and the in-game asset bundles, and the group is returned so the context waits on all of
 * them. Run drives the bundle-unload adapter each frame until it leaves the active state.
 */
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using System.Collections.Generic;

namespace Game
{
    public class InGameUnloadComponent : GFContextComponent
    {
        private List< uint > _unloadGameContextUids;
        private List< uint > _unloadPauseContextUids;

        private TaskToAsyncTaskAdapter _runnableTask;

        public InGameUnloadComponent()
            : base( new ActionTaskCount( 0, 0, 1, 0, 0, 0 ), GFContextRunScope.eRunWhenActive )
        {
            // These are the same five contexts that InGameLoadComponent loads.
            _unloadGameContextUids = new List< uint > { (uint)GameFlowContextMgr.ContextUid.eInGameSetupContext, (uint)GameFlowContextMgr.ContextUid.eInGameContext };
            _unloadPauseContextUids = new List< uint > { (uint)PauseMenuFlowContextMgr.ContextUid.ePauseMenuContext, (uint)PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext, (uint)PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext };
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            GFAsyncTaskGroup lTaskGroup = new GFAsyncTaskGroup( AsyncTaskMgr );

            // Unload contexts
            foreach( uint lContextUid in _unloadGameContextUids )
            {
                lTaskGroup.AddTask( ContextMgr.UnloadContext( lContextUid ) );
            }
            foreach( uint lContextUid in _unloadPauseContextUids )
            {
                lTaskGroup.AddTask( ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().UnloadContext( lContextUid ) );
            }

            // Demo uses the current roster; other modes read the roster type from the game setup
            // to pick the bundles to unload.
            eRosterType rosterType = eRosterType.Current;
            if (Game.GlobalData.Instance.GameSetup.GameMode != Game.eGameMode.Demo) {
                rosterType = Game.GlobalData.Instance.GameSetup.RosterType;
            }

            Task lStadiumUnloadTask = new UnloadLevelTask( BundleUtils.GetInGameAssetsBundles( rosterType ) );
            // Also kept in a field so Run can call Execute on it each frame.
            _runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, lStadiumUnloadTask );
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
                    // Dropped once it is no longer active, so Execute is never called on a
                    // finished adapter.
                    _runnableTask = null;
                }
            }
        }
    }
}
