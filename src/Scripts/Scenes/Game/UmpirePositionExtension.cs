namespace Game
{
	/// <summary>
	/// Provide a common collection of helper methods to umpire position.
	/// </summary>
	public static class UmpirePositionExt
	{
		/// <summary>
		/// Determines whether current umpire position is standing in outfield.
		/// </summary>
		/// <returns><c>true</c> if this instance is in the outfield; otherwise, <c>false</c>.</returns>
		public static bool InOutfield(this eUmpirePosition umpirePosition)
		{
			// RightField is both outfield and on the first base line, and
			// WithoutOutfieldUmpireCount is both outfield and on the third base line. Every other
			// value is outfield for none of these checks.
			return umpirePosition == eUmpirePosition.WithoutOutfieldUmpireCount || umpirePosition == eUmpirePosition.RightField;
		}
		
		/// <summary>
		/// Determines whether current umpire position is on the first baseline.
		/// </summary>
		/// <returns><c>true</c> if this instance is on the first base line; otherwise, <c>false</c>.</returns>
		public static bool OnFirstBaseLine(this eUmpirePosition umpirePosition)
		{
			return umpirePosition == eUmpirePosition.FirstBase || umpirePosition == eUmpirePosition.RightField;
		}

		/// <summary>
		/// Determines whether current umpire position is on the third baseline.
		/// </summary>
		/// <returns><c>true</c> if this instance is on the third base line; otherwise, <c>false</c>.</returns>
		public static bool OnThirdBaseLine(this eUmpirePosition umpirePosition)
		{
			return umpirePosition == eUmpirePosition.ThirdBase || umpirePosition == eUmpirePosition.WithoutOutfieldUmpireCount;
		}
	}
}
