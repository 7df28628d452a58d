using UnityEngine;
using System;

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
        
        protected override GameFramework.Task.Status DoExecute(float deltaTime)
        {
            Stats = new LeaderboardData[kStatsArrayMaxSize];

            for (uint i = 0; i < kStatsArrayMaxSize; i++)
            {
                Stats[i] = new LeaderboardData() { Rank = i, Icon = string.Empty, GamerTag = "PlaceHolder"
                    , Wins = UnityEngine.Random.Range(0,1000000), WinPer = 0.5734559893608093, HomeRuns = 34, Runs = 10, StolenBases = 78, AVG = 0.2f, ERA = 3.01f, Strikeouts = 43  };
            }

            Status = GameFramework.Task.Status.Succeeded;
            return GameFramework.Task.Status.Succeeded;
        }

        public LeaderboardData[] Stats { get; private set; }
        
        private LeaderboardData.eBoardId BoardId { get; set; }
    }
}
