/*
 * Holds a fixed set of achievement flags together with the stats they are judged from, and saves
 * both through custom ISerializable hooks. ConsoleAchievement owns a bool array of
 * kConsoleAchievementCount flags and one ConsoleAchievementStats. Its serialization writes each
 * flag under its own indexed key and nests the stats object, whose own hooks write the grand slam
 * count and the batting and pitching result objects.
 */
using System;
using System.Runtime.Serialization;

namespace Game {

  [Serializable]
  public class ConsoleAchievement : ISerializable {
    /// <summary>
    /// Also fixes how many indexed keys are written and read; raising it makes loading older data
    /// ask for keys that were never saved, and SerializationInfo throws on a missing key.
    /// </summary>
    public const int kConsoleAchievementCount = 16;

    /// <summary>
    /// Key letters are part of the saved data (flags go under "a" plus the index, e.g. "a0" to
    /// "a15"), so renaming them breaks loading of existing saves.
    /// </summary>
    const string _kConsoleAchievementKey = "a";
    const string _kConsoleAchievementStatsKey = "b";

    public ConsoleAchievementStats Stats { get { return _stats; } }
    public bool[] Achievements { get { return _achievements; } }

    ConsoleAchievementStats _stats = new ConsoleAchievementStats();
    bool[] _achievements = new bool[kConsoleAchievementCount];

    public ConsoleAchievement() { }

    public ConsoleAchievement(SerializationInfo info, StreamingContext context) {
      for (int i = 0; i < kConsoleAchievementCount; ++i) {
        _achievements[i] = info.GetBoolean(_kConsoleAchievementKey + i);
      }
      // The as cast replaces the field's default instance with null if the stored value is not a
      // ConsoleAchievementStats.
      _stats = info.GetValue(_kConsoleAchievementStatsKey, typeof(ConsoleAchievementStats)) as ConsoleAchievementStats;
    }

    #region ISerializable
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      for (int i = 0; i < kConsoleAchievementCount; ++i) {
        info.AddValue(_kConsoleAchievementKey + i, _achievements[i]);
      }
      info.AddValue(_kConsoleAchievementStatsKey, _stats, typeof(ConsoleAchievementStats));
    }
    #endregion

  }

  [Serializable]
  public class ConsoleAchievementStats : ISerializable {
    public int GrandSlamCount;
    public BattingResults BattingResults = new BattingResults();
    public PitchingResults PitchingResults = new PitchingResults();

    const string _kConsoleGrandSlamCountKey = "a";
    const string _kConsoleBattingResultsKey = "b";
    const string _kConsolePitchingResultsKey = "c";

    public ConsoleAchievementStats() { }

    public ConsoleAchievementStats(SerializationInfo info, StreamingContext context) {
      GrandSlamCount = info.GetInt32(_kConsoleGrandSlamCountKey);
      BattingResults = (BattingResults)info.GetValue(_kConsoleBattingResultsKey, typeof(BattingResults));
      PitchingResults = (PitchingResults)info.GetValue(_kConsolePitchingResultsKey, typeof(PitchingResults));
    }

    #region ISerializable
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue(_kConsoleGrandSlamCountKey, GrandSlamCount);
      info.AddValue(_kConsoleBattingResultsKey, BattingResults);
      info.AddValue(_kConsolePitchingResultsKey, PitchingResults);
    }
    #endregion

  }

}
