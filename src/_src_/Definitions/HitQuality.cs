/*
 * Hit quality grades from Bad (0) to Good (2), with Count equal to 3.
 */
namespace Game
{
    public enum HitQuality
    {
        Bad = 0,
        Okay,
        Good,
        Count,
    }
}
