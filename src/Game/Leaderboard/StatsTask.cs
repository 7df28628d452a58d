/*
 * Base for leaderboard tasks, carrying a status and an error code; result arrays are capped at
 * kStatsArrayMaxSize (100) rows.
 */
using System ;

namespace Game.Leaderboard
{
    // Base class to use leaderboard.
    public class StatsTask : GameFramework.Task, IDisposable
    {
        public StatsTask()
        {
        }

        public virtual void Dispose()
        {
            System.GC.SuppressFinalize(this); 
        }

        public int ErrorCode { get; protected set; }

        public GameFramework.Task.Status Status { get; protected set; }
        public const int kStatsArrayMaxSize = 100;
    }
}
