/*
 * Offers one context that shows the upsell screen on a named UI layer. The context is created on
 * request through CreateContext.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class UpsellScreenContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            eUpsellContext = 1
        }

        public UpsellScreenContextMgr (GFAsyncTaskMgr aAsyncTaskMgr)
            : base (aAsyncTaskMgr)
        {
            RegisterContextUid ((uint)ContextUid.eUpsellContext, false);
        }

        protected override GFContext CreateContext (uint aContextUid)
        {
            ContextUid contextId = (ContextUid)aContextUid;

            switch (contextId) {
                case ContextUid.eUpsellContext:
                    // Along with the layer and screen id, it receives a uid from
                    // GameFlowContextMgr's enum, eNewsPaperContext, rather than one of this
                    // manager's own uids.
                    return new UpsellScreenContext (AsyncTaskMgr, 
                                                    _uILayerName,
                                                    UIScreenID.eUpsellScreen,
                                                    GameFlowContextMgr.ContextUid.eNewsPaperContext);
            }

            // Any uid other than 1 returns null.
            return null;
        }

        /// <summary>
        /// The same layer name string as in TrcFlowContextMgr, so both managers build their
        /// contexts on one layer.
        /// </summary>
        private string _uILayerName = "UITRCLayer";
    }
}
