/*
 * Loads the main menus in two enter tasks. The first loads the MainMenus level with the main menu
 * bundles through a plain Task wrapped in an adapter. The second loads the start menu and main
 * menu contexts as one task group. The adapter does not advance on its own; Run executes it each
 * update while it is active.
 */
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Loads the main menus after a game: the main menus level with its bundles, then the menu contexts it holds.
    /// </summary>
    public class MainMenusLoadComponent : GFContextComponent
    {
        /// <summary>
        /// The values are the enter task indices passed as aActionTask, matching the count of two
        /// enter tasks given to the base.
        /// </summary>
        private enum EnterTasks
        {
            eLoadMainMenu,
            eLoadContexts
        }

        private List< uint > _loadContextUids;

        private TaskToAsyncTaskAdapter _runnableTask;

        public MainMenusLoadComponent()
            : base( new ActionTaskCount( 0, 0, 2, 1, 0, 0 ), GFContextRunScope.eRunWhenActive )
        {
            // Makes the context loads wait on the level load, so the menu contexts load only after
            // their level.
            AddTaskDependency( GFContextAction.eEnter, (uint)EnterTasks.eLoadMainMenu, (uint)EnterTasks.eLoadContexts );

            _loadContextUids = new List< uint > { (uint)GameFlowContextMgr.ContextUid.eStartMenuContext, (uint)GameFlowContextMgr.ContextUid.eMainMenuContext };
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            // Stays the failed task for an index outside EnterTasks.
            GFAsyncTask retVal = AsyncTaskMgr.FailedInstance;

            // Cleared on every enter task so Run stops driving an adapter from an earlier task;
            // the context group needs no driving.
            _runnableTask = null;

            switch( (EnterTasks)aActionTask )
            {
                case EnterTasks.eLoadMainMenu:
                {
                    LoadLevelTask task = new LoadLevelTask( "MainMenus", BundleUtils.GetMainMenuBundles(), false );

                    _runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, task );
                    retVal = _runnableTask;
                    break;
                }
                case EnterTasks.eLoadContexts:
                {
                    GFAsyncTaskGroup lContextLoadTaskGroup = new GFAsyncTaskGroup( AsyncTaskMgr );

                    foreach( uint lContextUid in _loadContextUids )
                    {
                        lContextLoadTaskGroup.AddTask( ContextMgr.LoadContext( lContextUid ) );
                    }
                    // Marks the group as complete once all its tasks are added.
                    lContextLoadTaskGroup.CreationDone();

                    retVal = lContextLoadTaskGroup;
                    break;
                }
            }

            return retVal;
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            _runnableTask = null;

            return base.Leave( aActionTask );
        }

        protected override void Run( float deltaTime )
        {
            base.Run( deltaTime );

            if( _runnableTask != null && _runnableTask.TaskStatus == GFAsyncTask.Status.eActive )
            {
                _runnableTask.Execute( deltaTime );
            }
        }
    }
}
