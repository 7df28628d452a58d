/*
 * Records only which side won a game, storing a single bool under one key; WinningSide maps true
 * to Home and false to Away, so a tie cannot be expressed.
 */
using System;
using System.Runtime.Serialization;

namespace Game {

  [Serializable]
  public class GameResult : ISerializable, IGameResult {
    const string _kHomeTeamWonKey = "a";

    bool _homeTeamWon;

    public GameResult(bool homeTeamWon) {
      _homeTeamWon = homeTeamWon;
    }

    public GameResult(SerializationInfo info, StreamingContext context) {
      _homeTeamWon = info.GetBoolean(_kHomeTeamWonKey);
    }

    public TeamSide WinningSide {
      get { return _homeTeamWon ? TeamSide.Home : TeamSide.Away; }
    }

    #region ISerializable
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue(_kHomeTeamWonKey, _homeTeamWon);
    }
    #endregion
  }

}
