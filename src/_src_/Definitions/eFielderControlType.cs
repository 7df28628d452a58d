/*
 * Fielder control modes Manual, Assisted and Automatic, numbered zero to two.
 */
namespace Game
{
    public enum eFielderControlType
    {
        Manual,
        Assisted,
        Automatic,
    }
}
