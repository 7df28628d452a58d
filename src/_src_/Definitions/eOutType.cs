/*
 * Five out kinds numbered zero to four, with None at -1.
 */
namespace Game
{
    public enum eOutType
    {
        None = -1,
        ForceOut = 0,
        TagOut,
        FlyOut,
        StrikeOut,
        InfieldFlyOut
    }
}
