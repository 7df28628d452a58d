/*
 * Keeps per-game batting and pitching results as fixed-size lists of player id and result pairs:
 * 25 batting slots and 4 pitching slots, pre-filled with id -1 and empty results. SetPlayerResults
 * copies the lineup card's used batters and pitchers into these slots in order. The custom
 * serialization writes and reads every slot under indexed keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Game {

  [Serializable]
  public class GameStats : ISerializable {
    public const int kMaxBatterResultsCount = 25;
    public const int kMaxPitchingResultsCount = 4;

    const string _kBattingPlayerIdKey = "a";
    const string _kBattingResultsKey = "b";
    const string _kPitchingPlayerIdKey = "c";
    const string _kPitchingResultsKey = "d";

    public List<KeyValuePair<int, BattingResults>> BattingResults = new List<KeyValuePair<int, BattingResults>>();
    public List<KeyValuePair<int, PitchingResults>> PitchingResults = new List<KeyValuePair<int, PitchingResults>>();

    /// <summary>
    /// Slots are created up front so SetPlayerResults can assign by index; -1 marks a slot that no
    /// player has filled.
    /// </summary>
    public GameStats() {
      for (int i = 0; i < kMaxBatterResultsCount; ++i) {
        BattingResults.Add(new KeyValuePair<int, BattingResults>(-1, new BattingResults()));
      }
      for (int i = 0; i < kMaxPitchingResultsCount; ++i) {
        PitchingResults.Add(new KeyValuePair<int, PitchingResults>(-1, new PitchingResults()));
      }
    }

    /// <summary>
    /// Reads exactly the fixed slot counts, so GetObjectData must have written at least that many
    /// entries per list; a missing key makes SerializationInfo throw.
    /// </summary>
    public GameStats(SerializationInfo info, StreamingContext context) {
      for (int i = 0; i < kMaxBatterResultsCount; ++i) {
        BattingResults.Add(new KeyValuePair<int, BattingResults>(info.GetInt32(_kBattingPlayerIdKey + i), (BattingResults)info.GetValue(_kBattingResultsKey + i, typeof(BattingResults))));
      }
      for (int i = 0; i < kMaxPitchingResultsCount; ++i) {
        PitchingResults.Add(new KeyValuePair<int, PitchingResults>(info.GetInt32(_kPitchingPlayerIdKey + i), (PitchingResults)info.GetValue(_kPitchingResultsKey + i, typeof(PitchingResults))));
      }
    }

    #region ISerializable
    /// <summary>
    /// Writes however many entries each list holds, so the lists must keep their fixed sizes for
    /// the reading constructor to match.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      int index = 0;
      foreach (KeyValuePair<int, BattingResults> battingResults in BattingResults) {
        info.AddValue(_kBattingPlayerIdKey + index, battingResults.Key);
        info.AddValue(_kBattingResultsKey + index, battingResults.Value);
        ++index;
      }
      index = 0;
      foreach (KeyValuePair<int, PitchingResults> pitchingResults in PitchingResults) {
        info.AddValue(_kPitchingPlayerIdKey + index, pitchingResults.Key);
        info.AddValue(_kPitchingResultsKey + index, pitchingResults.Value);
        ++index;
      }
    }
    #endregion

    /// <summary>
    /// Fills slots from index 0, flattening the nested batter lists in order; slots past the last
    /// used player keep their previous pair. More than 25 batters or 4 pitchers would index past
    /// the list and throw ArgumentOutOfRangeException.
    /// </summary>
    public void SetPlayerResults(LineupCard lineupCard) {
      // set batters
      int index = 0;
      foreach (List<LineupCard.BatterEntry> batters in lineupCard.UsedBatters) {
        foreach (LineupCard.BatterEntry batter in batters) {
          BattingResults[index] = new KeyValuePair<int, BattingResults>(batter.PlayerData.Id, batter.BattingResults);
          ++index;
        }
      }

      // set pitchers
      index = 0;
      foreach (LineupCard.PitcherEntry pitcher in lineupCard.UsedPitchers) {
        PitchingResults[index] = new KeyValuePair<int, PitchingResults>(pitcher.PlayerData.Id, pitcher.PitchingResults);
        ++index;
      }
    }

    /// <summary>
    /// Any T other than BattingResults falls through to the pitching list, and the as cast yields
    /// null when that list's type does not match.
    /// </summary>
    public List<KeyValuePair<int, T>> GetResult<T>() where T : SimulationResults<T> {
      if (typeof(T) == typeof(BattingResults)) {
        return BattingResults as List<KeyValuePair<int, T>>;
      }
      return PitchingResults as List<KeyValuePair<int, T>>;
    }
  }

}
