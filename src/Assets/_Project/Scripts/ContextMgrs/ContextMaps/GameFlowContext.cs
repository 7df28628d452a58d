namespace Game
{
	/// <summary>
	/// Contexts of the game flow, as uids of the GameFlowContextMgr.
	/// </summary>
	public static class GameFlowContext
	{
		public enum eType : uint
		{
			ExitToMainMenus = (uint)GameFlowContextMgr.ContextUid.eMainMenusTransitionContext,
		}
	}
}
