namespace Game
{
	/// <summary>
	/// Transitions of the menus of the GameFlowContextMgr, as its context uids:
	/// forward from the team selection to its second part, back to the main menu,
	/// and from the newspaper after a trial game to the upsell screen.
	/// </summary>
	public enum Transitions : uint
	{
		eForward = (uint)GameFlowContextMgr.ContextUid.eMobileTeamSelectionPart2,
		eBack = (uint)GameFlowContextMgr.ContextUid.eMainMenuContext,
		ePostTrialGameToStandalonePostSeason = (uint)GameFlowContextMgr.ContextUid.eUpsellScreenContext,
	}
}
