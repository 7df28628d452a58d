/*
 * Four catch styles numbered zero to three, with None at -1 and Count 4.
 */
namespace Game
{
    public enum eCatchType
    {
        None = -1,
        Standing = 0,
        Running,
        Diving,
        Jumping,

        Count,
    }
}
