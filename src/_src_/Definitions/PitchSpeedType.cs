/*
 * Pitch speeds Slow, Medium and Fast numbered from zero, with None at -1 and Count 3.
 */
namespace Game
{
    public enum PitchSpeedType
    {
        None = -1,
        Slow,
        Medium,
        Fast,
        Count
    }
}
