/*
 * Holds the main user's progress: the season, the standalone postseason, the console achievement
 * and one season-achievement flag per team. It is saved and restored through ISerializable under
 * one-letter keys. The flags are stored as separate booleans, one key per team index.
 */
using System;
using System.Runtime.Serialization;

namespace Game.SaveGame {

  // What the main user has done so far: the season, the standalone postseason and the achievements.
  [Serializable]
  public class GameProgress : ISerializable {
    /// <summary>
    /// The serialization constructor reads the same keys that GetObjectData writes, so changing a
    /// key leaves stored data under the old name, and GetValue will throw when it cannot find the
    /// new one.
    /// </summary>
    const string _kSeasonKey = "a";
    const string _kStandalonePostseasonKey = "b";
    const string _kConsoleAchievementKey = "c";
    const string _kSeasonAchievementProgressKey = "d";

    public Season Season { get { return _season; } }
    public Postseason StandalonePostseason { get { return _standalonePostseason; } }
    public ConsoleAchievement ConsoleAchievement { get { return _consoleAchievement; } }
    public bool[] SeasonAchievementProgress { get { return _seasonAchievementProgress; } }

    Season _season = new Season();
    Postseason _standalonePostseason = new Postseason();
    ConsoleAchievement _consoleAchievement = new ConsoleAchievement();
    /// <summary>
    /// Indexed by (int)eTeam, so its length is eTeam.Count.
    /// </summary>
    bool[] _seasonAchievementProgress = new bool[(int)eTeam.Count];

    public GameProgress() { }

    public GameProgress(SerializationInfo info, StreamingContext context) {
      _season = info.GetValue(_kSeasonKey, typeof(Season)) as Season;
      _standalonePostseason = info.GetValue(_kStandalonePostseasonKey, typeof(Postseason)) as Postseason;
      _consoleAchievement = info.GetValue(_kConsoleAchievementKey, typeof(ConsoleAchievement)) as ConsoleAchievement;
      // Field initializers run before this body, so the array already has eTeam.Count entries and
      // keys "d0" up to the last index are read.
      for (int i = 0; i < _seasonAchievementProgress.Length; ++i) {
        _seasonAchievementProgress[i] = info.GetBoolean(_kSeasonAchievementProgressKey + i);
      }
    }

    // The season achievement of a team is reached: its retro uniform unlocks, and the game shows it.
    public void AchievementReached(eTeam team) {
      // The flag is set before the dispatch, so listeners already see the achievement as reached.
      _seasonAchievementProgress[(int)team] = true;
      ManagerSingleton<BallGameModel>.Instance.DispatchSeasonAchievementReached(team);
    }

    #region ISerializable
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue(_kSeasonKey, _season, typeof(Season));
      info.AddValue(_kStandalonePostseasonKey, _standalonePostseason, typeof(Postseason));
      info.AddValue(_kConsoleAchievementKey, _consoleAchievement, typeof(ConsoleAchievement));
      for (int i = 0; i < _seasonAchievementProgress.Length; ++i) {
        info.AddValue(_kSeasonAchievementProgressKey + i, _seasonAchievementProgress[i]);
      }
    }
    #endregion

  }
}
