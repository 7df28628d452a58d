/*
 * Offers a single context that is built with this manager's UI layer name and the eTrc screen id.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class TrcFlowContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            eTrcContext = 1,
        }

        public TrcFlowContextMgr (GFAsyncTaskMgr aAsyncTaskMgr) : base (aAsyncTaskMgr)
        {
            RegisterContextUid ((uint)ContextUid.eTrcContext,
                                false);
        }

        protected override GFContext CreateContext (uint aContextUid) {
            ContextUid contextId = (ContextUid)aContextUid;

            switch (contextId) {
                case ContextUid.eTrcContext:
                    // Every context created here shares the same layer name field and the eTrc
                    // screen id.
                    return new TrcContext (AsyncTaskMgr, _uILayerName, UIScreenID.eTrc);
            }

            // Unregistered uids yield null.
            return null;
        }

        private string _uILayerName = "UITRCLayer";
    }
}
