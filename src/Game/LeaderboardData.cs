using UnityEngine;
using System;

namespace Game
{
    // One row of the stats leaderboards: a gamer's career totals and rates, and the gamer's rank on the board it was read from.
    [Serializable]
    public class LeaderboardData
    {
        // The boards, one per stat the rows are ranked by (in the order of the leaderboard screen's columns).
        public enum eBoardId
        {
            Wins,
            WinPercentage,
            HomeRuns,
            Runs,
            StolenBases,
            BattingAverage,
            Era,
            Strikeouts,
        }

        /// <summary>
        /// Set from 1 when read from a board; 0 for a user not on it yet.
        /// </summary>
        public uint Rank;
        public string Icon;
        public string GamerTag;

        public long Wins;
        public long Losses;
        /// <summary>
        /// WinPer, AVG and ERA are derived from the totals when stats are recorded; this class does
        /// not keep them in step.
        /// </summary>
        public double WinPer;
        public long HomeRuns;
        public long Runs;
        public long StolenBases;
        public long Hits;
        public long AtBats;
        public double AVG;
        public double ERA;
        public long Strikeouts;
        public long Outs;
        public long EarnedRuns;

        // The value the row is ranked by on a board.
        public double GetBoardValue(eBoardId boardId)
        {
            switch (boardId)
            {
                case eBoardId.Wins:
                    return Wins;
                case eBoardId.WinPercentage:
                    return WinPer;
                case eBoardId.HomeRuns:
                    return HomeRuns;
                case eBoardId.Runs:
                    return Runs;
                case eBoardId.StolenBases:
                    return StolenBases;
                case eBoardId.BattingAverage:
                    return AVG;
                case eBoardId.Era:
                    return ERA;
                default:
                    // Strikeouts is also the value for any board id not listed above.
                    return Strikeouts;
            }
        }

        // On the ERA board the lowest value ranks first; on the others the highest.
        public static bool IsLowestFirst(eBoardId boardId)
        {
            // An infinite ERA sorts last on this board.
            return boardId == eBoardId.Era;
        }

        public void Print()
        {
            Debug.Log(string.Format("#{0} {1}: W {2} L {3} PCT {4:0.000} HR {5} R {6} SB {7} H {8} AB {9} AVG {10:0.000} ERA {11:0.00} SO {12} OUTS {13} ER {14}",
                Rank, GamerTag, Wins, Losses, WinPer, HomeRuns, Runs, StolenBases, Hits, AtBats, AVG, ERA, Strikeouts, Outs, EarnedRuns));
        }
    }
}
