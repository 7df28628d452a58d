namespace Game.Leaderboard
{
    //Write to online leader board.
    public class RecordStatsTask : StatsTask
    {
        //Constructor
        //1st param >> uid of user.
        public RecordStatsTask(uint userIndex, LeaderboardData stats)
        {
            this.UserIndex = userIndex;
            this.Stats = stats;

            // Succeeded from construction, and DoExecute returns it unchanged, so the caller's
            // wait loop ends after the first Execute.
            this.Status = GameFramework.Task.Status.Succeeded;
        }

        // Writes the user's row on the boards.
        protected override GameFramework.Task.Status DoExecute(float deltaTime)
        {
            // The tag is set here because Record replaces the row with the same tag.
            this.Stats.GamerTag = StatsBoard.GetGamerTag(this.UserIndex);
            StatsBoard.Record(this.Stats);

            return this.Status;
        }

        LeaderboardData Stats { get; set; }

        private uint UserIndex { get; set; }
        
    }
}
