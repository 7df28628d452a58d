/*
 * Provides one save-game context. The base manager obtains it through CreateContext using the uid
 * registered in the constructor.
 */
using System;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class SaveGameContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            eSaveGameContext = 1,
        }

        public SaveGameContextMgr (GFAsyncTaskMgr asyncTaskMgr)
            : base (asyncTaskMgr)
        {
            // Only uid 1 is registered, so it is the only uid CreateContext has to handle.
            RegisterContextUid ((uint)ContextUid.eSaveGameContext,
                                false);
        }

        protected override GFContext CreateContext (uint aContextUid) {
            ContextUid contextId = (ContextUid)aContextUid;

            switch (contextId) {
                case ContextUid.eSaveGameContext:
                    return new SaveGameContext (AsyncTaskMgr);
            }
            // Any other uid returns null.
            return null;
        }
    }
}
