using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class SessionContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            eSessionContext = 1,
        }

        public SessionContextMgr (GFAsyncTaskMgr asyncTaskMgr, Session session)
            : base (asyncTaskMgr)
        {
            _session = session;
            RegisterContextUid ((uint)ContextUid.eSessionContext,
                                false);
        }

        protected override GFContext CreateContext (uint aContextUid) {
            ContextUid contextId = (ContextUid)aContextUid;

            switch (contextId) {
                case ContextUid.eSessionContext:
                    return new SessionContext (AsyncTaskMgr, _session);
            }
            return null;
        }

        private Session _session;
    }
}
