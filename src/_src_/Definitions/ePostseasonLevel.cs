namespace Game
{
    public enum ePostseasonLevel
    {
        WildCardSeries = 0,
        DivisionSeries,
        ChampionshipSeries,
        WorldSeries,

        Count
    }
}
