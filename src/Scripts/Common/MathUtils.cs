using UnityEngine;


namespace Game
{
    public class MathUtils
    {
        /// <summary>
        /// Determine whether 2 lines intersect.
        /// </summary>
        /// <param name="l1p1">First point of the first line.</param>
        /// <param name="l1p2">Second point of the first line.</param>
        /// <param name="l2p1">First point of the second line.</param>
        /// <param name="l2p2">Second point of the second line.</param>
        /// <returns>True if the line segments intersect, false otherwise.</returns>
        public static bool LineIntersect2d(Vector2 l1p1, Vector2 l1p2, Vector2 l2p1, Vector2 l2p2)
        {
            Vector2 line1Direction = l1p2 - l1p1;
            Vector2 line2ReversedDirection = l2p1 - l2p2;

            Vector2 startOffset = l1p1 - l2p1;
            float numerator1 = line2ReversedDirection.y * startOffset.x - line2ReversedDirection.x * startOffset.y;
            float denominator = line1Direction.y * line2ReversedDirection.x - line1Direction.x * line2ReversedDirection.y;
            float numerator2 = line1Direction.x * startOffset.y - line1Direction.y * startOffset.x;
            // E.g. (0,0)-(2,0) against (1,-1)-(1,1): denominator 4 and both numerators 2, giving
            // ratios 0.5 and 0.5, so the segments intersect.
            if (denominator == 0)
            {
                return false;
            }
            if (denominator > 0)
            {
                if ((numerator1 < 0) || (numerator1 > denominator))
                {
                    return false;
                }
            }
            else if ((numerator1 > 0) || (numerator1 < denominator))
            {
                return false;
            }
            if (denominator > 0)
            {
                if ((numerator2 < 0) || (numerator2 > denominator))
                {
                    return false;
                }
            }
            else if ((numerator2 > 0) || (numerator2 < denominator))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// gaussian based on the box muller transformation
        /// </summary>
        /// <param name="random1"> needs to be a random value between 0-1 uniform distribution</param>
        /// <param name="random2"> needs to be a random value between 0-1 uniform distribution</param>
        /// <param name="average"> mean value of the gaussian after transform</param>
        /// <param name="standardDeviation"> standard deviation of the gaussian after transform</param>
        /// <returns> a gaussian value</returns>
        public static float BoxMuller(float random1, float random2, float average, float standardDeviation)
        {
            // random 1 needs to be larger than 0
            random1 = Mathf.Max(random1, float.Epsilon);
            // Mathf.Log with base e is the natural log. Clamping to float.Epsilon caps the result
            // at about 14.4 standard deviations from the average, since sqrt(-2 ln 1.4e-45) ≈
            // 14.37.
            return average + standardDeviation * Mathf.Sqrt(-2.0f * Mathf.Log(random1,(float)System.Math.E)) * Mathf.Sin(random2 * 2.0f * Mathf.PI);
        }

    }
}
