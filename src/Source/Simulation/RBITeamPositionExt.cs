/*
 * Classifies roster positions when a lineup is built: whether a position starts in the batting
 * order under the DH rule, which offensive slot it fills, and whether it is a pitcher.
 * LineupCard's constructor uses these checks to split a roster into starters, bullpen and bench.
 */
namespace Game
{
	public static class RBITeamPositionExt
	{
		public static eOffensePosition GetStartingOffensivePosition(this eRBITeamPosition teamPosition, bool useDH)
		{
			switch (teamPosition)
			{
				case eRBITeamPosition.StartingPitcher: 
				case eRBITeamPosition.ReliefPitcher: 
				case eRBITeamPosition.BenchPlayer:
					// Pitchers and bench players have no starting batting slot.
					return eOffensePosition.None;
				case eRBITeamPosition.DesignatedHitter:
					// The designated hitter fills the PitcherOrDH slot only when the DH is in use;
					// otherwise he has no slot.
					return useDH ? eOffensePosition.PitcherOrDH : eOffensePosition.None;
				case eRBITeamPosition.Catcher:
					return eOffensePosition.Catcher;
				case eRBITeamPosition.FirstBase:
					return eOffensePosition.FirstBase;
				case eRBITeamPosition.SecondBase:
					return eOffensePosition.SecondBase;
				case eRBITeamPosition.ThirdBase:
					return eOffensePosition.ThirdBase;
				case eRBITeamPosition.Shortstop:
					return eOffensePosition.Shortstop;
				case eRBITeamPosition.LeftField:
					return eOffensePosition.LeftField;
				case eRBITeamPosition.CenterField:
					return eOffensePosition.CenterField;
				case eRBITeamPosition.RightField:
					return eOffensePosition.RightField;
			}

			return eOffensePosition.None;
		}

		public static bool IsPitcher(this eRBITeamPosition teamPosition)
		{
			return teamPosition == eRBITeamPosition.StartingPitcher 
				|| teamPosition == eRBITeamPosition.ReliefPitcher;
		}

		/// <summary>
		/// Keeps in step with GetStartingOffensivePosition: each position that returns true here
		/// maps to a real offensive slot under the same useDH.
		/// </summary>
		public static bool IsStarter(this eRBITeamPosition teamPosition, bool useDH)
		{
			switch (teamPosition)
			{
				case eRBITeamPosition.StartingPitcher: 
				case eRBITeamPosition.ReliefPitcher: 
				case eRBITeamPosition.BenchPlayer:
					return false;
				case eRBITeamPosition.DesignatedHitter:
					return useDH;
				case eRBITeamPosition.Catcher:
				case eRBITeamPosition.FirstBase:
				case eRBITeamPosition.SecondBase:
				case eRBITeamPosition.ThirdBase:
				case eRBITeamPosition.Shortstop:
				case eRBITeamPosition.LeftField:
				case eRBITeamPosition.CenterField:
				case eRBITeamPosition.RightField:
					return true;
				// Values that are not listed are not starters.
				default:
					return false;
			}
		}
	}
}
