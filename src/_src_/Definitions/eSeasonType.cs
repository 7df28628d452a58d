/*
 * Season types Full, Half and Short numbered zero to two, with Count 3.
 */
namespace Game
{
    public enum eSeasonType
    {
        Full,
        Half,
        Short,

        Count,
    }
}
