using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Class to keep track of the win/loss record for a team.
    /// </summary>
    [Serializable]
    public class WinLossRecord :
        System.Runtime.Serialization.ISerializable,
        IComparable<WinLossRecord>
    {
        #region Constructors

        /// <summary>
        /// Constructors.
        /// </summary>
        public WinLossRecord()
        {
            Wins = 0;
            Losses = 0;
        }

        /// <summary>
        /// Used for deserializing WinLossRecords.
        /// </summary>
        public WinLossRecord(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // Keys must match those written in GetObjectData; SerializationInfo throws when a key
            // is missing.
            Wins = info.GetInt32(_kWinsKey);
            Losses = info.GetInt32(_kLossesKey);
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Gets/Sets the number of wins.
        /// </summary>
        public int Wins { get; set; }

        /// <summary>
        /// Gets/Sets the number of losses.
        /// </summary>
        public int Losses { get; set; }

        /// <summary>
        /// Gets the total number of games played.
        /// </summary>
        public int GamesPlayed { get { return Wins + Losses; } }

        /// <summary>
        /// Gets the win percentage.
        /// </summary>
        public float WinPercentage
        {
            get
            {
                // Avoids division by zero, so a 0-0 record ranks like a winless one.
                if (GamesPlayed == 0)
                {
                    return 0;
                }

                // The cast avoids integer division; for example, 3 wins in 4 games gives 0.75.
                return (float)Wins / (float)GamesPlayed;
            }
        }

        #endregion // Public Properties

        #region Static Methods

        /// <summary>
        /// Computes the games behind using two WinLossRecords.
        /// </summary>
        public static float GetGamesBehind(WinLossRecord leadingRecord, WinLossRecord trailingRecord)
        {
            // Half the difference in win-minus-loss margins. For example, a 10-5 leader against an
            // 8-7 team gives (5 - 1) / 2 = 2 games behind.
            return ((leadingRecord.Wins - leadingRecord.Losses)
                - (trailingRecord.Wins - trailingRecord.Losses)) / 2f;
        }

        /// <summary>
        /// Get the elimination number between two team win/loss records.
        /// </summary>
        public static int GetEliminationNumber(WinLossRecord leadingRecord, WinLossRecord trailingRecord, int seasonLength)
        {
            // For example, a season of 162 games, a leader with 90 wins and a trailer with 60
            // losses gives 162 + 1 - 60 - 90 = 13.
            return seasonLength + 1 - trailingRecord.Losses - leadingRecord.Wins;
        }

        /// <summary>
        /// Compares two WinLossRecords returning 1 if first argument is greater, -1 if second argument is
        /// greater, and 0 if they are equal.
        /// </summary>
        /// <remarks>
        /// When the 2 objects being compared have the same values, we give greater value to the user's team.
        /// In the event that the user's team is NOT involved in this comparison, we give greater value to the teams
        /// that come earlier in the enum.
        /// </remarks>
        public static int Compare(KeyValuePair<eTeam, WinLossRecord> teamRecordPair, KeyValuePair<eTeam, WinLossRecord> otherTeamRecordPair, eTeam userTeam)
        {
            // A record with a better win percentage compares greater, so ascending sorts put it
            // last.
            int recordComparison = teamRecordPair.Value.CompareTo(otherTeamRecordPair.Value);

            if (recordComparison != 0)
            {
                return recordComparison;
            }

            // User's Team has highest preference
            if (teamRecordPair.Key == userTeam && otherTeamRecordPair.Key != userTeam)
            {
                return 1;
            }

            // User's Team has highest preference
            if (teamRecordPair.Key != userTeam && otherTeamRecordPair.Key == userTeam)
            {
                return -1;
            }

            // When neither is the user's team, we reverse the logic on the key values,
            // because we want to give earlier values in the enum greater preference.
            return -teamRecordPair.Key.CompareTo(otherTeamRecordPair.Key);
        }

        #endregion // Static Methods

        #region Serialization/Deserialization

        /// <summary>
        /// These short keys are the stored field names; changing them stops existing saved data
        /// from loading.
        /// </summary>
        private const string _kWinsKey = "a";
        private const string _kLossesKey = "b";

        /// <summary>
        /// Stores WinLossRecords in serialization.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue(_kWinsKey, Wins);
            info.AddValue(_kLossesKey, Losses);
        }

        #endregion // Serialization/Deserialization

        #region Overrides

        public int CompareTo(WinLossRecord otherRecord)
        {
            // Ties on percentage fall to more wins, then fewer losses. For example, 0-0 and 0-3
            // both give 0, and 0-0 ranks above 0-3.
            if (WinPercentage != otherRecord.WinPercentage)
            {
                return WinPercentage.CompareTo(otherRecord.WinPercentage);
            }

            if (Wins != otherRecord.Wins)
            {
                return Wins.CompareTo(otherRecord.Wins);
            }

            // The comparison is negated so that fewer losses compares greater.
            return -Losses.CompareTo(otherRecord.Losses);
        }

        /// <summary>
        /// Compares this record and another record by their games behind the leader record.
        /// </summary>
        /// <param name="otherRecord"></param>
        /// <param name="leaderRecord"></param>
        /// <returns></returns>
        public int CompareTo(WinLossRecord otherRecord, WinLossRecord leaderRecord)
        {
            // A record further behind compares greater, the opposite of CompareTo, so an ascending
            // sort puts the leader first.
            float thisGB = GetGamesBehind(this, leaderRecord);
            float otherGB = GetGamesBehind(otherRecord, leaderRecord);
            return thisGB.CompareTo(otherGB);
        }

        #endregion // Overrides
    }
}
