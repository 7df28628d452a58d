/*
 * Series sides with None at zero, then the home field advantage team and the other team.
 */
namespace Game
{
    public enum ePostseasonSeriesSide
    {
        None = 0,

        HomeFieldAdvantageTeam,
        OtherTeam,
    }
}
