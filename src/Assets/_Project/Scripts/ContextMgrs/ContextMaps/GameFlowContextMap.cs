namespace Game
{
	/// <summary>
	/// Main contexts of the game flow, as uids of the GameFlowContextMgr.
	/// </summary>
	public static class GameFlowContextMap
	{
		public enum eMainContext : uint
		{
			Ftue = (uint)GameFlowContextMgr.ContextUid.eMainMenusTransitionContext,
		}
	}
}
