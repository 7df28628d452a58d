/*
 * Requires eight strikeouts summed across the five most recent inning buckets kept by
 * PitchingInningStatCountAchievement.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Toronto : PitchingInningStatCountAchievement
	{
		private const int _kConsecutiveInning = 5;
		private const int _kStrikeOutsNeeded = 8;

		public Achievement_Toronto() : base(eTeam.Toronto, PitchingResults.CumulativeStats.StrikeOut, _kStrikeOutsNeeded, _kConsecutiveInning)
		{
		}
	}
}
