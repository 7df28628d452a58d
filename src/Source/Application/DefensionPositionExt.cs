/*
 * Extension methods classify a defensive position: they cast it to the offense position with the
 * same underlying value, split the three outfield spots from everything else, and mark corner
 * fielders, which GetBaseLine then maps to a foul line.
 */
namespace Game
{
	public static class DefensionPositionExt
	{
		public static eOffensePosition GetOffensePosition(this eDefensePosition defensePosition)
		{
			// The cast keeps the underlying integer, so the result is only meaningful where both
			// enums share values.
			return (eOffensePosition)defensePosition;
		}

		public static bool IsOutfielder(this eDefensePosition defensePosition)
		{
			return defensePosition == eDefensePosition.ke_LeftField
				|| defensePosition == eDefensePosition.ke_CenterField
				|| defensePosition == eDefensePosition.ke_RightField;
		}

		public static bool IsInfielder(this eDefensePosition defensePosition)
		{
			// Any value other than left, center or right field counts as infield, including
			// pitcher and catcher.
			return !defensePosition.IsOutfielder();
		}

		public static bool IsCornerFielder(this eDefensePosition defensePosition)
		{
			return defensePosition == eDefensePosition.ke_FirstBase
				|| defensePosition == eDefensePosition.ke_ThirdBase
				|| defensePosition == eDefensePosition.ke_LeftField
				|| defensePosition == eDefensePosition.ke_RightField;
		}

		public static eBaseLine GetBaseLine(this eDefensePosition defensePosition)
		{
			if (!defensePosition.IsCornerFielder())
			{
				return eBaseLine.None;
			}

			switch (defensePosition)
			{
				// First baseman and right fielder share the first-base line, and third baseman and
				// left fielder share the third-base line.
				case eDefensePosition.ke_FirstBase:
				case eDefensePosition.ke_RightField:
					return eBaseLine.FirstBase;
				case eDefensePosition.ke_ThirdBase:
				case eDefensePosition.ke_LeftField:
					return eBaseLine.ThirdBase;
			}

			return eBaseLine.None;
		}
	}
}
