using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.Leaderboard
{
    //Reads leaderboard stats around given rank.
    public class RetrieveStatsByRankTask : StatsTask
    {
        //Constructor
        //1st param >> uid of user.
        public RetrieveStatsByRankTask(uint userIndex, uint rank,LeaderboardData.eBoardId boardId)
        {
            this.Rank = rank;
            this.BoardId = boardId;
            
        }
        
        // The rows of the board from the given rank on, at most kStatsArrayMaxSize.
        protected override GameFramework.Task.Status DoExecute(float deltaTime)
        {
            List<LeaderboardData> rows = StatsBoard.GetRankedRows(this.BoardId);
            // Rank counts from 1, and rank 0 is read as 1. The start index is clamped to Count, so
            // a rank past the end gives an empty array. Example: rank 5 on a 7-row board gives
            // ranks 5 to 7.
            int first = Math.Min((int)Math.Max(this.Rank, 1) - 1, rows.Count);

            Stats = rows.GetRange(first, Math.Min(kStatsArrayMaxSize, rows.Count - first)).ToArray();

            Status = GameFramework.Task.Status.Succeeded;
            return GameFramework.Task.Status.Succeeded;
        }
        
        public LeaderboardData[] Stats { get; private set; }

        private LeaderboardData.eBoardId BoardId { get; set; }
        private uint Rank { get; set; }
    }
}
