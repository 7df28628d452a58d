/*
 * Stores the final runs for each side of a game and derives the winner from them, serializing both
 * run totals under their own keys.
 */
using System;
using System.Runtime.Serialization;

namespace Game {

  [Serializable]
  public class LWGameScore : ISerializable, IGameResult {
    const string _kHomeTeamRunsKey = "a";
    const string _kAwayTeamRunsKey = "b";

    int _homeTeamRuns;
    int _awayTeamRuns;

    public LWGameScore(int homeTeamRuns, int awayTeamRuns) {
      _homeTeamRuns = homeTeamRuns;
      _awayTeamRuns = awayTeamRuns;
    }

    public LWGameScore(SerializationInfo info, StreamingContext context) {
      _homeTeamRuns = info.GetInt32(_kHomeTeamRunsKey);
      _awayTeamRuns = info.GetInt32(_kAwayTeamRunsKey);
    }

    public TeamSide WinningSide {
      // Home wins only with strictly more runs; equal runs, e.g. 3 to 3, give Away.
      get { return _homeTeamRuns > _awayTeamRuns ? TeamSide.Home : TeamSide.Away; }
    }

    #region ISerializable
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue(_kHomeTeamRunsKey, _homeTeamRuns);
      info.AddValue(_kAwayTeamRunsKey, _awayTeamRuns);
    }
    #endregion

    public int GetTeamRuns(TeamSide side) {
      switch (side) {
        case TeamSide.Home: return _homeTeamRuns;
        case TeamSide.Away: return _awayTeamRuns;
        // Any side other than Home or Away, such as None, reports zero runs.
        default: return 0;
      }
    }
  }

}
