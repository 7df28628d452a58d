namespace Game
{
	/// <summary>
	/// Contexts of the PauseMenuFlowContextMgr requested during the game.
	/// </summary>
	public enum PauseMenuContextType : uint
	{
		PauseMenu = (uint)PauseMenuFlowContextMgr.ContextUid.ePauseMenuContext,
		DefenseSubstitution = (uint)PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext,
		OffenseSubstitution = (uint)PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext,
		Tutorial = (uint)PauseMenuFlowContextMgr.ContextUid.eMobileControlClassicDetailsInGameContext,
	}
}
