/*
 * Boots the game through four chained enter steps. The first loads the persistent assets, runs
 * bootstrap initialisation, and loads the current language's bundle and strings. The next steps
 * load the main-menu level, load the start and main menu contexts, and request the transition to
 * the legal-warning screen. Level and bundle loads are wrapped in an adapter that Run advances
 * each frame.
 */
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class InitialLoadingComponent : GFContextComponent
    {
        /// <summary>
        /// The Language helper built in the constructor takes this list and DefaultLanguage;
        /// CurrentLanguage reads its result.
        /// </summary>
        public static SystemLanguage[] SupportedLanguages = { SystemLanguage.English, SystemLanguage.French, SystemLanguage.Spanish };
        public static SystemLanguage DefaultLanguage = SystemLanguage.English;

        private enum EnterTasks
        {
            eLoadPersistent,
            eLoadMainMenu,
            eLoadContexts,
            eTransition
        }

        private List< uint > _loadContextUids;

        private TaskToAsyncTaskAdapter _runnableTask;

        private Language __language;

        public InitialLoadingComponent()
            : base( new ActionTaskCount( 0, 0, 4, 1, 0, 0 ), GFContextRunScope.eRunWhenActive )
        {
            // Each enter step depends on the one before, giving the order persistent, main menu,
            // contexts, transition.
            AddTaskDependency( GFContextAction.eEnter, (uint)EnterTasks.eLoadPersistent, (uint)EnterTasks.eLoadMainMenu );
            AddTaskDependency( GFContextAction.eEnter, (uint)EnterTasks.eLoadMainMenu, (uint)EnterTasks.eLoadContexts );
            AddTaskDependency( GFContextAction.eEnter, (uint)EnterTasks.eLoadContexts, (uint)EnterTasks.eTransition );

            _loadContextUids = new List< uint >();
            _loadContextUids.Add( (uint)GameFlowContextMgr.ContextUid.eStartMenuContext );
            _loadContextUids.Add( (uint)GameFlowContextMgr.ContextUid.eMainMenuContext );

            __language = new Language( SupportedLanguages, DefaultLanguage );
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            GFAsyncTask retVal = AsyncTaskMgr.FailedInstance;

            // Cleared on every step so Run never drives an adapter left from an earlier step; the
            // contexts and transition steps set none.
            _runnableTask = null;

            switch( (EnterTasks)aActionTask )
            {
                case EnterTasks.eLoadPersistent:
                {
                    // The steps run in order; the language bundle path is built from the enum
                    // name, e.g. French gives "Language/French.unity3d".
                    Task lLoadLevelsDoTask = new TaskSequence(
                        new LoadLevelTask( "PersistentAssets", BundleUtils.GetPersistentAssetsBundles(), false ),
                        new BootstrapInitializationTask(),
                        new BundleLoadingTask( "Language/" + CurrentLanguage + ".unity3d" ),
                        new LanguageLoadingTask(CurrentLanguage)
                    );

                    _runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, lLoadLevelsDoTask );
                    retVal = _runnableTask;
                    break;
                }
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
                        // All start and main menu contexts go into one group, closed with
                        // CreationDone after the last one is added.
                        lContextLoadTaskGroup.AddTask( ContextMgr.LoadContext( lContextUid ) );
                    }
                    lContextLoadTaskGroup.CreationDone();

                    retVal = lContextLoadTaskGroup;
                    break;
                }
                case EnterTasks.eTransition:
                {
                    // Requested only after the contexts step completes; this step itself finishes
                    // at once with the done instance.
                    ContextMgr.RequestContextTransition( (uint)MainFlowContext.eType.LegalWarning, 0, null, true );
                    retVal = AsyncTaskMgr.DoneInstance;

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

            // Advances the current step's adapter; steps that return a task group or the done
            // instance leave it null, so nothing runs here.
            if( _runnableTask != null && _runnableTask.TaskStatus == GFAsyncTask.Status.eActive )
            {
                _runnableTask.Execute( deltaTime );
            }
        }

        private SystemLanguage CurrentLanguage
        {
            get
            {
                // Evaluated on each read, so both uses in the persistent step read it when the
                // sequence is built.
                return __language.Get();
            }
        }

        private void GenerateBuiltInPrimitives()
        {
            // Force load built-int primitives so we can use them anytime
            GameObject.Destroy( GameObject.CreatePrimitive( PrimitiveType.Sphere ) );
            GameObject.Destroy( GameObject.CreatePrimitive( PrimitiveType.Plane ) );
            GameObject.Destroy( GameObject.CreatePrimitive( PrimitiveType.Cube ) );
            GameObject.Destroy( GameObject.CreatePrimitive( PrimitiveType.Quad ) );
        }
    }
}
