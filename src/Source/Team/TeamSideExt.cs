/*
 * Swaps Home and Away; any other value, including None, gives None.
 */
namespace Game
{
	public static class TeamSideExt
	{
		public static TeamSide OtherSide(this TeamSide side)
		{
			switch (side)
			{
				case TeamSide.Home: return TeamSide.Away;
				case TeamSide.Away: return TeamSide.Home;
			}
			return TeamSide.None;
		}
	}
}
