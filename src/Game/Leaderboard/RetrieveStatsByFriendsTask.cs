using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.Leaderboard
{
    //Reads leaderboard stats of Gamer friends.
    public class RetrieveStatsByFriendsTask : StatsTask
    {
        //Constructor
        //1st param >> uid of user.
        public RetrieveStatsByFriendsTask(uint userIndex, LeaderboardData.eBoardId boardId)
        {
            this.BoardId = boardId;
        }
        
        // The gamers known on this machine, ranked on the board: at most kStatsArrayMaxSize.
        protected override GameFramework.Task.Status DoExecute(float deltaTime)
        {
            List<LeaderboardData> rows = StatsBoard.GetRankedRows(this.BoardId);

            // Takes the first kStatsArrayMaxSize ranked rows. Math.Min keeps GetRange in range on
            // a short board, so 3 rows give an array of 3.
            Stats = rows.GetRange(0, Math.Min(kStatsArrayMaxSize, rows.Count)).ToArray();

            Status = GameFramework.Task.Status.Succeeded;
            return GameFramework.Task.Status.Succeeded;
        }

        public LeaderboardData[] Stats { get; private set; }
        
        private LeaderboardData.eBoardId BoardId { get; set; }
    }
}
