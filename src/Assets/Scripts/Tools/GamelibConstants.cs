using UnityEngine;

/// Holder for common constants
public class GamelibConstants
{
    /// <summary>
    /// Tolerances for float comparisons; the second is ten times the first.
    /// </summary>
    public const float kf_AlmostZero = 0.0001f;
    public const float kf_LittleMoreThanZero = 0.001f;
}
