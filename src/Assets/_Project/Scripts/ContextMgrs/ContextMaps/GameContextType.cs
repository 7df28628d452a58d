namespace Game
{
	/// <summary>
	/// Controls contexts reached from the options: the GameFlowContextMgr one from the main menu options,
	/// the PauseMenuFlowContextMgr one from the pause menu options.
	/// </summary>
	public enum GameContextType : uint
	{
		ControlsMainMenu = (uint)GameFlowContextMgr.ContextUid.eMobileControlsContext,
		ControlsPauseMenu = (uint)PauseMenuFlowContextMgr.ContextUid.eMobileControlChoicesContext,
	}
}
