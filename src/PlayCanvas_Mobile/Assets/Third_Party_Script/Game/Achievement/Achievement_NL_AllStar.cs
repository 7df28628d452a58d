/*
 * Adds no overrides, so it only carries SeasonAchievementTracker's default behavior.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_NL_AllStar : SeasonAchievementTracker
	{
		public Achievement_NL_AllStar()
		{
		}
	}
}
