/*
 * Keeps fixed-length rolling histories for achievements: hit flags for the last 100 at-bats, stats
 * for the last 162 games, and a count of consecutive games in which the lineup scored first. Both
 * lists start at full length, and each update drops the oldest entry before appending, so their
 * lengths stay constant. Serialization stores each element under a short key plus its index, and
 * the deserializing constructor reads back the same counts, so those lengths must not change
 * between saving and loading.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Game
{
    /// <summary>
    /// Stats database for the small set of interesting data
    /// that we want to display when showing a user's achievements
    /// 
    /// Since these are huge, do not create in update, create on something like a "quit game"
    /// 
    /// Currently includes
    /// 1) Hits in last 100 at-bats
    /// 2) Consecutive games in which the lineup scored first
    /// 3) Stats of the last 162 games
    /// </summary>
    [Serializable]
    public class AchievementStats : ISerializable
    {
        /// <summary>
        /// Each list element is stored under its key plus its index, e.g. "b0" to "b99" for at-bats
        /// and "c0" to "c161" for games.
        /// </summary>
        private const string _kConsecutiveScoredFirstKey = "a";
        private const string _kAtBatsResultsKey = "b";
        private const string _kGameStatsKey = "c";

        private const int kAtBatHistoryLength = 100;
        private const int kGameHistoryLength = 162;

        private int _consecutiveScoredFirst;
        private List<bool> _atBatsResults = new List<bool>();
        private List<GameStats> _gameStatsHistory = new List<GameStats>();


        public int ConsecutiveScoredFirst
        {
            get { return _consecutiveScoredFirst; }
        }

        public List<bool> AtBatsResults
        {
            get { return _atBatsResults; }
        }

        public List<GameStats> GameStatsHistory
        {
            get { return _gameStatsHistory; }
        }

        /// <summary>
        /// Fills the lists with false flags and empty GameStats so they start at full length and
        /// RemoveAt(0) in the update methods has an element to drop.
        /// </summary>
        public AchievementStats()
        {
            for (int i = 0; i < kAtBatHistoryLength; i++)
            {
                AtBatsResults.Add(false);
            }

            for (int i = 0; i < kGameHistoryLength; i++)
            {
                GameStatsHistory.Add(new GameStats());
            }
        }

        /// <summary>
        /// Reads the keys that GetObjectData writes; if either history length is raised, data saved
        /// with the shorter length is missing the new keys and throws on load.
        /// </summary>
        public AchievementStats(SerializationInfo info, StreamingContext context)
        {
            _consecutiveScoredFirst = info.GetInt32(_kConsecutiveScoredFirstKey);
            for (int i = 0; i < kAtBatHistoryLength; i++)
            {
                _atBatsResults.Add(info.GetBoolean(_kAtBatsResultsKey + i));
            }
            for (int i = 0; i < kGameHistoryLength; i++)
            {
                _gameStatsHistory.Add((GameStats)info.GetValue(_kGameStatsKey + i, typeof(GameStats)));
            }
        }

        #region ISerializable

        /// <summary>
        /// Writes exactly kAtBatHistoryLength and kGameHistoryLength elements, so the lists must
        /// still be at those lengths, or the indexing throws.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(_kConsecutiveScoredFirstKey, _consecutiveScoredFirst);
            for (int i = 0; i < kAtBatHistoryLength; i++)
            {
                info.AddValue(_kAtBatsResultsKey + i, _atBatsResults[i]);
            }
            for (int i = 0; i < kGameHistoryLength; i++)
            {
                info.AddValue(_kGameStatsKey + i, _gameStatsHistory[i]);
            }
        }
        #endregion
        
        /// <summary>
        /// Shifts the game window by dropping the oldest GameStats and appending one built from the
        /// main user lineup; when there is no lineup, nothing changes.
        /// </summary>
        public void SaveGameStats()
        {
            //Don't save out-of-bracket exhibition games that result in nothings
            LineupCard lineup = ManagerSingleton<BallGameModel>.Instance.MainUserLineupCard;
            if (lineup != null)
            {
                _gameStatsHistory.RemoveAt(0);
                GameStats gameStats = new GameStats();
                gameStats.SetPlayerResults(lineup);
                _gameStatsHistory.Add(gameStats);
            }
        }

        /// <summary>
        /// Records a new at-bat as a miss at the end of the window; SetHitOnAtBat then flips that
        /// newest entry, so for a hit it must be called after AddAtBat for the same at-bat.
        /// </summary>
        public void AddAtBat()
        {
            _atBatsResults.RemoveAt(0);
            _atBatsResults.Add(false);
        }

        public void SetHitOnAtBat()
        {
            _atBatsResults[_atBatsResults.Count - 1] = true;
        }

        public void AddConsecutiveScoredFirst()
        {
            _consecutiveScoredFirst++;
        }

        public void ResetConsecutiveScoredFirst()
        {
            _consecutiveScoredFirst = 0;
        }
    }
}
