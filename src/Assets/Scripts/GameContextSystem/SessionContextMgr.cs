/*
 * Manages the session context and the player-data context. It holds the Session given at
 * construction and builds each context on request by uid.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class SessionContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            /// <summary>
            /// Numbering starts at 1, so ePlayerDataContext is 2.
            /// </summary>
            eSessionContext = 1,
            ePlayerDataContext,
        }

        public SessionContextMgr (GFAsyncTaskMgr asyncTaskMgr, Session session)
            : base (asyncTaskMgr)
        {
            // The session is stored before registration. It is handed only to SessionContext;
            // PlayerDataContext does not receive it.
            _session = session;
            RegisterContextUid ((uint)ContextUid.eSessionContext,
                                false);
            RegisterContextUid ((uint)ContextUid.ePlayerDataContext,
                                false);
        }

        protected override GFContext CreateContext (uint aContextUid) {
            ContextUid contextId = (ContextUid)aContextUid;

            switch (contextId) {
                case ContextUid.eSessionContext:
                    return new SessionContext (AsyncTaskMgr, _session);
                case ContextUid.ePlayerDataContext:
                    return new PlayerDataContext (AsyncTaskMgr);
            }
            // Uids other than 1 and 2 produce null.
            return null;
        }

        private Session _session;
    }
}
