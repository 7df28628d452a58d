namespace Game
{
	/// <summary>
	/// Contexts of the pause menu flow, as uids of the PauseMenuFlowContextMgr.
	/// </summary>
	public static class PauseMenuFlowContext
	{
		public enum eType : uint
		{
			InternetLost = (uint)PauseMenuFlowContextMgr.ContextUid.ePauseMenuContext,
		}
	}
}
