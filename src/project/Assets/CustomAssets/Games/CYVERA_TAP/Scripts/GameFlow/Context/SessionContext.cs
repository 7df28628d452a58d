/*
 * Runs a session component for the given session as a plain context, with no menu component or
 * links.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// Context for session
    /// </summary>    
    public class SessionContext : GFContext
    {
        private SessionComponent _sessionComponent;

        public SessionContext(GFAsyncTaskMgr asyncTaskMgr, Session session)
            : base(asyncTaskMgr)
        {
            _sessionComponent = new SessionComponent(session);
            AddContextComponent(_sessionComponent);
        }
    }
}
