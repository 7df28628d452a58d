/*
 * Identifies sixteen difficulty tuning constants numbered zero to fifteen, starting from
 * eGlobalAiFieldingReactionDelayFactor; eNone is -1 and there is no Count member.
 */
namespace Game
{
    public enum eDifficultyConstantType
    {
        eNone = -1,
        eGlobalAiFieldingReactionDelayFactor,
        eGlobalAiDivingCatchFactor,
        eGlobalAiFieldingSpeedFactor,
        eGlobalAiThrowingSpeedFactor,
        eGlobalAiBaserunningReactionDelay,
        eGlobalAiBaserunningSpeedFactor,
        /// <summary>
        /// A pair of limits for close plays, one for safe and one for out.
        /// </summary>
        eClosePlaySafeLimit,
        eClosePlayOutLimit,
        eAggressiveness,
        eGlobalStealFrequency,
        eGlobalAiZoneFactor,
        eGlobalAiZSwingFactor,
        eGlobalAiOSwingFactor,
        eGlobalAiSpeedOffBatFactor,
        /// <summary>
        /// Two standard deviation entries, one for positioning offsets and one for swing timing
        /// offsets.
        /// </summary>
        ePositioningOffsetStandardDeviation,
        eSwingTimingOffsetStandardDeviation,
    }
}
