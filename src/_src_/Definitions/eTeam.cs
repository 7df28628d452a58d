/*
 * Thirty regular teams numbered zero to 29, then two all-star entries starting at NormalTeamCount
 * (30); None is -1 and Count is 32.
 */
namespace Game
{
    public enum eTeam
    {
        None = -1,
        Arizona = 0,
        Atlanta,
        Baltimore,
        Boston,
        Chicago_C,
        Cincinnati,
        Cleveland,
        Colorado,
        Chicago_W,
        Detroit,
        Houston,
        KansasCity,
        LosAngeles_A,
        LosAngeles_D,
        Miami,
        Milwaukee,
        Minnesota,
        NewYork_M,
        NewYork_Y,
        Oakland,
        Philadelphia,
        Pittsburgh,
        SanDiego,
        Seattle,
        SanFrancisco,
        StLouis,
        TampaBay,
        Texas,
        Toronto,
        Washington,

        NormalTeamCount,

        /// <summary>
        /// Shares value 30 with NormalTeamCount, so a test such as team &lt; NormalTeamCount
        /// excludes both all-star entries.
        /// </summary>
        AL_AllStar = NormalTeamCount,
        NL_AllStar,

        Count
    }
}
