/*
 * Registers a single idle context uid and creates an IdleContext for it; any other uid produces
 * null.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class IdleContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eIdleContext = 1,
		};
		
	
		public IdleContextMgr(GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr)
		{
			RegisterContextUid( (uint)ContextUid.eIdleContext );
		}
		
		protected override GFContext CreateContext(uint aContextUid)
		{
			ContextUid contextUidEnum = (ContextUid)aContextUid;
		
			if (contextUidEnum == ContextUid.eIdleContext)
				return new IdleContext(AsyncTaskMgr);
		
			return null;
		
		}
	}
}
