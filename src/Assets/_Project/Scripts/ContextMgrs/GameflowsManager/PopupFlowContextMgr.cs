/*
 * Registers a single generic popup uid and builds a GenericPopupContext for it on the popup layer;
 * other uids produce null.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class PopupFlowContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eGenericPopupContext = 1
		}
		
		private string _uILayerName = "UIPopupLayer";
		
		public PopupFlowContextMgr(GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr)
		{
			RegisterContextUid( (uint)ContextUid.eGenericPopupContext );
		}
		
		protected override GFContext CreateContext(uint aContextUid)
		{
			switch( (ContextUid)aContextUid )
			{
				case ContextUid.eGenericPopupContext:
					return new GenericPopupContext(AsyncTaskMgr, _uILayerName, UIScreenID.eGenericPopup);
			}
			
			return null;
		}
	}
}
