using UnityEngine;

using System.Runtime.CompilerServices;

namespace GameFramework._culling
{
    /// <summary>
    /// Bit 0 flips x, bit 1 flips y and bit 2 flips z. Looping 0 to 7 visits all eight sign
    /// combinations, so 5 (0b101) negates x and z.
    /// </summary>
    public static class _CullingUtils
    {
        #region Different iteration types

        /// <summary>
        /// Negates the sign of the vector's components.
        /// </summary>
        /// <returns>The negated vector.</returns>
        /// <param name="vector">Vector to negate.</param>
        /// <param name="bitField">Whether a component should be negated or not.</param>
        public static Vector3 NegateComponentsSign(this Vector3 vector, int bitField)
        {
            // Vector3 is a struct, so the caller's value is never modified.
            var vec = vector;

            if((bitField & (1 << 0)) != 0)
                vec.x *= -1;
            if((bitField & (1 << 1)) != 0)
                vec.y *= -1;
            if((bitField & (1 << 2)) != 0)
                vec.z *= -1;

            return vec;
        }

        #endregion

    }
}
