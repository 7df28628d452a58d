/*
 * Four hair colours numbered zero to three, with Count equal to 4.
 */
namespace Game
{
    public enum eHairColor
    {
        Blonde = 0,
        Red,
        Brown,
        Black,
        Count

    }
}
