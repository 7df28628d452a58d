namespace Game
{
	/// <summary>
	/// How a game over is left, as the transition id of the transition to GameFlowState.GameOver.
	/// </summary>
	public enum GameOverAction : uint
	{
		eLeaveGame = 1,
	}
}
