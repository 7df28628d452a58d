using UnityEngine;


namespace Game
{
    /// <summary>
    /// GetHitType and GetHitVelocity take the HitQuality that GetHitQuality returns; GetHitVelocity
    /// also takes the eHitType from GetHitType.
    /// </summary>
    public interface IHitCalculator
    {
        //! Returns a predicted hit description calculated from the given user inputs.
        eHitType GetHitType(BattingStats battingStats, HitQuality hitQuality);

        //! Returns the quality of the hit with given parameters.
        HitQuality GetHitQuality(Baseball ball, Runner runner,
            Vector2 swingVector, Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd);

        //! Returns the predicted hit direction direction vector for the given hit parameters.
        Vector3 GetHitVelocity(Baseball ball, Runner runner, Vector2 batBegin, Vector2 batEnd,
             HitQuality hitQuality, eHitType hitType, HitDirection aimedDirection, BatHitInfo info);
    }
}
