/*
 * Requires eight strikeouts summed across the five most recent inning buckets kept by
 * PitchingInningStatCountAchievement.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_TampaBay : PitchingInningStatCountAchievement
	{
		private const int _kConsecutiveInning = 5;
		private const int _kStrikeOutsNeeded = 8;

		public Achievement_TampaBay() : base(eTeam.TampaBay, PitchingResults.CumulativeStats.StrikeOut, _kStrikeOutsNeeded, _kConsecutiveInning)
		{
		}
	}
}
