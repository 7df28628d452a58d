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
            this.BoardId = boardId;
        }

        protected override GameFramework.Task.Status DoExecute(float deltaTime)
        {
            this.Stats = new LeaderboardData() { Rank = 1, Icon = string.Empty, GamerTag = "PlaceHolder"
                , Wins = 11, WinPer = 0.5734559893608093, HomeRuns = 34, Runs = 10, StolenBases = 78, AVG = 0.2f, ERA = 3.01f, Strikeouts = 43  };

            this.Status = GameFramework.Task.Status.Succeeded;
            return GameFramework.Task.Status.Succeeded;
        }

        public LeaderboardData Stats { get; private set; }

        private LeaderboardData.eBoardId BoardId { get; set; }
    }
}
