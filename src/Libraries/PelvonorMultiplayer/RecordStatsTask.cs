namespace Game.Leaderboard
{
    //Write to online leader board.
    public class RecordStatsTask : StatsTask
    {
        //Constructor
        //1st param >> uid of user.
        public RecordStatsTask(uint userIndex, LeaderboardData stats)
        {
            this.Stats = stats;

            this.Status = GameFramework.Task.Status.Succeeded;
        }

        LeaderboardData Stats { get; set; }
        
    }
}
