namespace Game
{
	/// <summary>
	/// Transition ids given with GameFlowContextMap.eMainContext.Ftue.
	/// </summary>
	public static class FTUEContextMap
	{
		public enum eMainSubContext : uint
		{
			QuitGame = 1,
		}
	}
}
