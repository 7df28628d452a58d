/*
 * Five postseason slots: three division slots zero to two, then two wild card slots, with Count 5.
 */
namespace Game
{
    public enum ePostseasonSlot
    {
        EastDivision = 0,
        CentralDivision,
        WestDivision,

        WildCard1,
        WildCard2,

        Count
    }
}
