namespace Game
{
	/// <summary>
	/// States of the game flow a game leads to, as uids of the GameFlowContextMgr: at the game over the newspaper
	/// shows the result, and goes on to the menus through the main menus transition.
	/// </summary>
	public enum GameFlowState : uint
	{
		GameOver = (uint)GameFlowContextMgr.ContextUid.eNewsPaperContext,
	}
}
