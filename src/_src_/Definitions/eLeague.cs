/*
 * American (0) and National (1) leagues, with None at -1 and Count 2.
 */
namespace Game
{
    public enum eLeague
    {
        None = -1,
        American = 0,
        National = 1,

        Count
    }
}
