namespace Game
{
	/// <summary>
	/// Provide a common collection of helper methods to PlayingUser.
	/// </summary>
	public static class PlayingUserExt
	{
		/// <summary>
		/// Determines whether playing user value is in valid range.
		/// </summary>
		/// <returns><c>true</c> if this instance is valid the specified playingUser; otherwise, <c>false</c>.</returns>
		/// <param name="playingUser">Playing user.</param>
		public static bool IsValid(this PlayingUser playingUser) 
		{
			// Relies on Player1 and Player2 bounding the player slots; any enum value placed
			// between them would also pass.
			return playingUser >= PlayingUser.Player1 && playingUser <= PlayingUser.Player2;
		}
	}
}
