namespace Game
{
	/// <summary>
	/// Contexts of the main flow that follows the boot, as uids of the GameFlowContextMgr:
	/// the legal screen leads to the initial loading, the initial loading to the start menu.
	/// </summary>
	public static class MainFlowContext
	{
		public enum eType : uint
		{
			Demo = (uint)GameFlowContextMgr.ContextUid.eInitialLoadingContext,
			LegalWarning = (uint)GameFlowContextMgr.ContextUid.eStartMenuContext,
		}
	}
}
