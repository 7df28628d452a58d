using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFramework;
using Newtonsoft.Json;

namespace Game.Leaderboard
{
    // The stats boards the stats tasks read and write: one row per gamer, kept in a file under the persistent data path.
    // A board is the rows ranked by one stat.
    public static class StatsBoard
    {
        private const string _kFileName = "Leaderboards.json";

        private static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, _kFileName); }
        }

        // The gamer tag of the user playing on a device: the name of the user's profile.
        public static string GetGamerTag(uint userIndex)
        {
            User user = ManagerSingleton<GlobalData>.Instance.Session.FindUser((Device)userIndex);
            // A device with no user, or a user with no profile, gives an empty tag.
            return user != null && user.Profile != null ? user.Profile.Name : string.Empty;
        }

        // Writes a gamer's row, in place of the one the gamer had.
        public static void Record(LeaderboardData stats)
        {
            List<LeaderboardData> rows = Load();
            // Rows are keyed by gamer tag. Removing before adding keeps one row per tag, and the
            // new row goes after all older ones, which decides its place among ties.
            rows.RemoveAll(row => row.GamerTag == stats.GamerTag);
            rows.Add(stats);

            // Creates the folder if it is missing so the write does not throw.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(rows, Formatting.Indented));
        }

        // All the rows ranked on a board, each with its rank (from 1).
        public static List<LeaderboardData> GetRankedRows(LeaderboardData.eBoardId boardId)
        {
            // OrderBy keeps gamers with the same value in the order they were recorded in.
            IEnumerable<LeaderboardData> rows = LeaderboardData.IsLowestFirst(boardId)
                ? Load().OrderBy(row => row.GetBoardValue(boardId))
                : Load().OrderByDescending(row => row.GetBoardValue(boardId));

            List<LeaderboardData> ranked = new List<LeaderboardData>();
            foreach (LeaderboardData row in rows)
            {
                // The rank is written into the loaded rows. Ties still get consecutive ranks: two
                // gamers on 5 wins rank 1 and 2 in recording order.
                row.Rank = (uint)(ranked.Count + 1);
                ranked.Add(row);
            }
            return ranked;
        }

        private static List<LeaderboardData> Load()
        {
            if (!File.Exists(FilePath))
            {
                return new List<LeaderboardData>();
            }
            // A missing file, or one that deserializes to null, reads as an empty board.
            return JsonConvert.DeserializeObject<List<LeaderboardData>>(File.ReadAllText(FilePath)) ?? new List<LeaderboardData>();
        }
    }
}
