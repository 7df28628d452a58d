/*
 * Ties its context to a session. Entering completes at once if the session is ready; otherwise it
 * returns a task that stays open until the session raises OnReady. From enter to leave, the end of
 * the session requests the end of the current context.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    // Holds the session context: entering waits for the session to be ready, and the context ends with the session.
    public class SessionComponent : GFContextComponent
    {
        private Session _session;
        private GFMasterAsyncTask _readyTask;

        public SessionComponent(Session session)
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
            _session = session;
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            _session.OnSessionEnded += OnSessionEnded;

            if (_session.IsReady)
            {
                return AsyncTaskMgr.DoneInstance;
            }

            // Terminated by OnSessionReady, which ends the wait of the enter action.
            _readyTask = new GFMasterAsyncTask(AsyncTaskMgr);
            _session.OnReady += OnSessionReady;
            return _readyTask;
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            _session.OnSessionEnded -= OnSessionEnded;
            // Also unhooked here for a leave that comes before the session got ready.
            _session.OnReady -= OnSessionReady;
            _readyTask = null;
            return AsyncTaskMgr.DoneInstance;
        }

        private void OnSessionReady()
        {
            _session.OnReady -= OnSessionReady;
            _readyTask.TerminateTask();
            _readyTask = null;
        }

        private void OnSessionEnded()
        {
            ContextMgr.RequestContextEnd();
        }
    }
}
