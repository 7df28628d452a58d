/*
 * Catch zones Dive, Normal and Jump numbered from zero, with None at -1 and Count 3.
 */
namespace Game
{
    public enum eCatchZoneType
    {
        None = -1,
        Dive = 0,
        Normal,
        Jump,
        Count
    }
}
