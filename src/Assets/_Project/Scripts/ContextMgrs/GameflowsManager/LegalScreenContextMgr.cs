/*
 * Registers one legal-screen uid and builds a LegalScreenContext for it on the TRC UI layer; any
 * other uid produces null.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class LegalScreenContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eLegalContext = 1,
		};
		
		/// <summary>
		/// Gives this manager's legal screen its own layer, separate from the "UIMenuLayer0" that
		/// GameFlowContextMgr uses for its legal context.
		/// </summary>
		string _uILayerName = "UITRCLayer";
	
		public LegalScreenContextMgr(GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr)
		{
			RegisterContextUid( (uint)ContextUid.eLegalContext );
		}
		
		protected override GFContext CreateContext(uint aContextUid)
		{
			ContextUid contextUidEnum = (ContextUid)aContextUid;
		
			if (contextUidEnum == ContextUid.eLegalContext)
				return new LegalScreenContext(AsyncTaskMgr, _uILayerName, UIScreenID.eLegalScreen);
		
			return null;
		
		}
	}
}
