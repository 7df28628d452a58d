namespace Game
{
	/// <summary>
	/// Contexts of the boot flow, as uids of the GameFlowContextMgr.
	/// </summary>
	public static class BootContext
	{
		public enum eType : uint
		{
			Legal = (uint)GameFlowContextMgr.ContextUid.eLegalScreenContext,
		}
	}
}
