namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// A player the substitution menu lists: his index in the list, the team of the user choosing, his data, and whether
	// he can come into the game (available), is the one on the mound (current) or has already left it (used).
	// </summary>
	// -----------------------------------------------------------------------
	public class PlayerSubstitutionData
	{
		public enum ePlayerState
		{
			Available,
			Current,
			Used
		}

		public int Id { get; set; }

		public eTeam CurrentTeam { get; set; }

		public PlayerData Data { get; set; }

		public bool IsUnlocked { get; set; }

		/// <summary>
		/// Independent of IsUnlocked, so an unlocked player can still be Current or Used; both need
		/// checking.
		/// </summary>
		public ePlayerState State { get; set; }

		public bool IsBatter { get; set; }
	}
}
