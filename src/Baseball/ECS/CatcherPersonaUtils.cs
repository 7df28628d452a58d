/*
 * Maps each catch zone type to a debug colour; any value the switch does not list falls back to
 * white.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
	public static class CatchZoneTypeExt
	{
        public static Color GetColor(this eCatchZoneType catchZoneType)
		{
			switch(catchZoneType)
			{
				case eCatchZoneType.Dive:
				{
					return Color.blue;
				}
				case eCatchZoneType.Normal:
				{
					return Color.yellow;
				}
				case eCatchZoneType.Jump:
				{
					return Color.red;
				}
			}
			return Color.white;
		}
	}
}
