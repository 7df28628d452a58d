/*
 * Extension methods mapping each catch type to its catch zone, colour, radius, post-catch duration
 * and statistical-error rule, with radii and durations read from the game model's fielder
 * constants.
 */
using UnityEngine;

namespace Game
{
    public static class CatchTypeExt
    {
        /// <summary>
        /// Standing and running share the normal zone; unlisted values map to None.
        /// </summary>
        public static eCatchZoneType GetCatchZoneType(this eCatchType catchType)
        {
            switch(catchType)
            {
                case eCatchType.Standing:
                case eCatchType.Running:
                    return eCatchZoneType.Normal;
                case eCatchType.Diving:
                    return eCatchZoneType.Dive;
                case eCatchType.Jumping:
                    return eCatchZoneType.Jump;
                default:
                    return eCatchZoneType.None;
            }
        }

        /// <summary>
        /// Private; used only by GetSubdivisionRadius for catch types other than diving.
        /// </summary>
        static float GetRadius(this eCatchType catchType)
        {
            return BallGameModel.Instance.FielderConstants.GetCatchRadius(catchType);
        }

        public static Color GetColor(this eCatchType catchType)
        {
            switch(catchType)
            {
                case eCatchType.Standing:
                    return Color.green;
                case eCatchType.Running:
                    return Color.yellow;
                case eCatchType.Diving:
                    return Color.red;
                case eCatchType.Jumping:
                    return Color.blue;
                default:
                    return Color.black;
            }
        }

        public static float GetPostCatchMinDuration(this eCatchType catchType)
        {
            return BallGameModel.Instance.FielderConstants.GetPostCatchMinDuration(catchType);
        }

        /// <summary>
        /// Jumping counts as stationary here even though it has its own zone.
        /// </summary>
        public static bool IsMoving(this eCatchType catchType)
        {
			return catchType == eCatchType.Running || catchType == eCatchType.Diving;
        }

        /// <summary>
        /// Diving catches are split into a configurable number of subdivisions; every other type
        /// has exactly one.
        /// </summary>
        public static int GetSubdivisionCount(this eCatchType catchType)
        {
            if(catchType == eCatchType.Diving)
            {
                return BallGameModel.Instance.FielderConstants.GetDivingCatchSubdivisionCount();
            }
            else
            {
                return 1;
            }
        }

        // Which radius (subdivision) should we use to perform the catch?
        public static float GetSubdivisionRadius(this eCatchType catchType, int subdivisionIndex)
		{
            // For diving, the index picks that subdivision's maximum distance; other types ignore
            // the index and return their single catch radius.
            if(catchType == eCatchType.Diving)
            {
                return BallGameModel.Instance.FielderConstants.GetDivingCatchSubdivisionMaxDistance(subdivisionIndex);
            }

            return catchType.GetRadius();
        }

        /// <summary>
        /// Diving and jumping catches are exempt from statistical error; standing, running and any
        /// unlisted type allow it.
        /// </summary>
        public static bool AllowsStatisticalError(this eCatchType catchType)
        {
            switch(catchType)
            {
                case eCatchType.Standing:
                case eCatchType.Running:
                    return true;
                case eCatchType.Diving:
                case eCatchType.Jumping:
                    return false;
                default:
                    return true;
            }
        }
    }
}
