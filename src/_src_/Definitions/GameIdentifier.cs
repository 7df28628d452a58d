namespace Game
{
	/// <summary>
	/// Stores game identifier
	/// </summary>
	public static class GameIdentifier
	{
		/// <summary>
		/// Game identifier for saving games, Achievements ...
		/// </summary>
		public const string kGameIdentifier = "RBIBaseball";
	}
}
