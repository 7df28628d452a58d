/*
 * Extension methods for postseason levels and slots and for season types, driven by fixed tables.
 * The tables give the wins needed per postseason level, the series length, which game numbers the
 * home-field-advantage team hosts, and the number of games per season type.
 */
using UnityEngine;
using Newtonsoft.Json;
using Game;

namespace Game
{
    public static class PostseasonLevelExt
    {
        public static int WinsNeeded(this ePostseasonLevel level)
        {
            // Indexes by the level's integer value into the table below.
            return _kWinsNeeded[(int)level];
        }

        public static int MaxLength(this ePostseasonLevel level)
        {
            // Best-of series length: 4 wins gives 7 games, 3 gives 5 and 1 gives 1.
            return level.WinsNeeded() * 2 - 1;
        }

        public static ePostseasonSeriesSide GetTeamPostseasonSide(this ePostseasonLevel level, TeamSide side, int gameNumber)
        {
            bool[] homeGames;

            switch (level)
            {
                case (ePostseasonLevel.WildCardSeries):
                    homeGames = _k1GameSeriesHomeGames;
                    break;
                case (ePostseasonLevel.DivisionSeries):
                    homeGames = _k5GameSeriesHomeGames;
                    break;
                case (ePostseasonLevel.ChampionshipSeries):
                case (ePostseasonLevel.WorldSeries):
                    homeGames = _k7GameSeriesHomeGames;
                    break;
                default:
                    homeGames = null;
                    break;
            }

            // An entry of true means the advantage team hosts that game, so the Home side is the
            // advantage team. For example, in a Division Series, index 2 is false, so the Home
            // side is OtherTeam and the Away side is the advantage team.
            switch (side)
            {
                case (TeamSide.Home):
                    return homeGames[gameNumber] ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam;
                case (TeamSide.Away):
                    return homeGames[gameNumber] ? ePostseasonSeriesSide.OtherTeam : ePostseasonSeriesSide.HomeFieldAdvantageTeam;
                default:
                    return ePostseasonSeriesSide.None;
            }
        }

        public static TeamSide GetTeamSide(this ePostseasonLevel level, ePostseasonSeriesSide side, int gameNumber)
        {
            // Returns Home when the Home team in that game is the requested series side, and Away
            // in every other case.
            return (level.GetTeamPostseasonSide(TeamSide.Home, gameNumber) == side) ? TeamSide.Home : TeamSide.Away;
        }

        private static readonly bool[] _k1GameSeriesHomeGames = new bool[1] { true };
        /// <summary>
        /// Indexed by zero-based game number. Each pattern is as long as MaxLength for its level.
        /// </summary>
        private static readonly bool[] _k5GameSeriesHomeGames = new bool[5] { true, true, false, false, true };
        private static readonly bool[] _k7GameSeriesHomeGames = new bool[7] { true, true, false, false, false, true, true };

        private static readonly int[] _kWinsNeeded = new int[4] { 1, 3, 4, 4 };

    }

    public static class PostseasonSlotExt
    {
        public static bool IsWildCardSlot(this ePostseasonSlot slot)
        {
            return slot == ePostseasonSlot.WildCard1 || slot == ePostseasonSlot.WildCard2;
        }
    }

    public static class SeasonTypeExt
    {
        /// <summary>
        /// Gets length of season, opt for / including
        /// All Star Game.
        /// </summary>
        public static int GetLength(this eSeasonType seasonType, bool includeAllStarGame)
        {
            int length = _kSeasonLength[(int)seasonType];

            if (includeAllStarGame)
            {
                ++length;
            }

            return length;
        }

        /// <summary>
        /// Games per season type by enum index. For example, index 0 gives 162, or 163 when the
        /// All-Star Game is included.
        /// </summary>
        private static readonly int[] _kSeasonLength = new int[3] { 162, 81, 52 };
    }

}
