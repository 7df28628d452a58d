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
            Vector2 r = l1p2 - l1p1;
            Vector2 s = l2p1 - l2p2;

            Vector2 qp = l1p1 - l2p1;
            float num = s.y * qp.x - s.x * qp.y;
            float num2 = r.y * s.x - r.x * s.y;
            float num3 = r.x * qp.y - r.y * qp.x;
            float num4 = num2;
            if ((num2 == 0) || (num4 == 0))
            {
                return false;
            }
            if (num2 > 0)
            {
                if ((num < 0) || (num > num2))
                {
                    return false;
                }
            }
            else if ((num > 0) || (num < num2))
            {
                return false;
            }
            if (num4 > 0)
            {
                if ((num3 < 0) || (num3 > num4))
                {
                    return false;
                }
            }
            else if ((num3 > 0) || (num3 < num4))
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
            return average + standardDeviation * Mathf.Sqrt(-2.0f * Mathf.Log(random1,(float)System.Math.E)) * Mathf.Sin(random2 * 2.0f * Mathf.PI);
        }

    }
}
