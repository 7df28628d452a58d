/*
 * Runs a scene initialization task while its context is entered, unless the session ended before
 * any such task existed. Load clears the task and subscribes to the session-end event, and Unload
 * resets the ended flag and unsubscribes. Enter creates the task and returns it so the context
 * waits on it, while Run advances it on each call. Leave drops the task, which stops Run from
 * driving it.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{

    public class GameInitializationComponent: GFContextComponent
	{
        private InitializationTask _initilizationTask;
        private bool _sessionEnded;

        public GameInitializationComponent(): base(
            new ActionTaskCount(1, 1, 1, 1, 0, 0),
            GFContextRunScope.eRunWhenActive)
        {
        }

        protected override GFAsyncTask Load(uint aActionTaskUid)
        {
            base.Load(aActionTaskUid);

            _initilizationTask = null;
            ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded += OnSessionEnded;
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Unload(uint aActionTaskUid)
        {
            base.Unload(aActionTaskUid);
            _sessionEnded = false;
            ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded -= OnSessionEnded;
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Focus(uint aActionTaskUid)
        {
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            if (!_sessionEnded)
            {
                _initilizationTask = new InitializationTask(AsyncTaskMgr, "SceneInitialization");
                return _initilizationTask;
            }

            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            _initilizationTask = null;
            return base.Leave(aActionTask);
        }

        protected override void Run(float aDeltaTime)
        {
            if (_initilizationTask != null)
            {
                _initilizationTask.Run();
            }
        }

        /// <summary>
        /// Only marks the session ended while no task is live, so an initialization already under
        /// way is not cut short; the flag then makes the next Enter skip creating a task.
        /// </summary>
        private void OnSessionEnded()
        {
            if (_initilizationTask == null)
            {
                _sessionEnded = true;
            }
        }
    }
}
