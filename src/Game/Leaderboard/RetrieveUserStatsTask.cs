using GameFramework.debug;

namespace Game.Leaderboard
{
    //Helper class to get signedin user stats.
    public class RetrieveUserStatsTask : StatsTask
    {
        //Constructor
        //1st param >> uid of user.
        public RetrieveUserStatsTask(uint userIndex, LeaderboardData.eBoardId boardId)
        {
            this.UserIndex = userIndex;
            this.BoardId = boardId;
        }

        // The user's row ranked on the board; a user not on the boards yet gets an empty row of rank 0.
        protected override GameFramework.Task.Status DoExecute(float deltaTime)
        {
            string gamerTag = StatsBoard.GetGamerTag(this.UserIndex);
            // The whole board is ranked before the search so the found row carries its rank. Rows
            // are matched by gamer tag only.
            this.Stats = StatsBoard.GetRankedRows(this.BoardId).Find(row => row.GamerTag == gamerTag)
                ?? new LeaderboardData() { Rank = 0, Icon = string.Empty, GamerTag = gamerTag };

            this.Status = GameFramework.Task.Status.Succeeded;
            return GameFramework.Task.Status.Succeeded;
        }

        public LeaderboardData Stats { get; private set; }

        private LeaderboardData.eBoardId BoardId { get; set; }

        private uint UserIndex { get; set; }
    }
}
