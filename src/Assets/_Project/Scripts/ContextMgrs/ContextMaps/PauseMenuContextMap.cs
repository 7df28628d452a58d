namespace Game
{
	/// <summary>
	/// Sub contexts of the pause menu, as uids of the PauseMenuFlowContextMgr.
	/// </summary>
	public static class PauseMenuContextMap
	{
		public enum eSubContext : uint
		{
			Options = (uint)PauseMenuFlowContextMgr.ContextUid.eOptionsContext,
			DoublePitcherSubstitution = (uint)PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext,
			BatterSubstitution = (uint)PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext,
		}
	}
}
