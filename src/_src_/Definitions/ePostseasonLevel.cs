/*
 * Four postseason rounds numbered zero to three, with None at -1 and Count 4.
 */
namespace Game
{
    public enum ePostseasonLevel
    {
        None = -1,
        WildCardSeries = 0,
        DivisionSeries,
        ChampionshipSeries,
        WorldSeries,

        Count
    }
}
