/*
 * Describes one scheduled game: the home and away teams plus a start time, kept as
 * Unity-serialized fields, with helpers that map a team to its side and a side back to its team.
 */
using System;

using UnityEngine;

namespace Game {

  [Serializable]
  public class GameSchedule {
    const int _kNightGameHourThreshold = 18;

    [SerializeField]
    eTeam _homeTeam;
    [SerializeField]
    eTeam _awayTeam;
    [SerializeField]
    int _dateTicksLowPart;
    [SerializeField]
    int _dateTicksHighPart;

    public GameSchedule() { }

    public eTeam HomeTeam { get { return _homeTeam; } }
    public eTeam AwayTeam { get { return _awayTeam; } }
    public DateTime Date {
      get {
        // The low half is cast to uint so it is not sign-extended; e.g. a low part of -2147483648
        // becomes 0x80000000, and with a high part of 1 the ticks are 0x180000000.
        long ticks = ((long)_dateTicksHighPart << 32) | (uint)_dateTicksLowPart;
        return new DateTime(ticks);
      }
      set {
        long ticks = value.Ticks;
        // The mask keeps the low 32 bits, and the int cast wraps values above int.MaxValue to
        // negatives, which the getter undoes.
        _dateTicksLowPart = (int)(ticks & 0xFFFFFFFF);
        _dateTicksHighPart = (int)(ticks >> 32);
      }
    }
    public bool IsAllStarGame { get { return _homeTeam.IsAllStar(); } }
    /// <summary>
    /// A start at hour 17 counts as a day game; hour 18 onward counts as night.
    /// </summary>
    public bool IsDayGame { get { return Date.Hour < _kNightGameHourThreshold; } }

    public TeamSide GetPlayerSide(eTeam playerTeam) {
      if (playerTeam == _homeTeam) {
        return TeamSide.Home;
      }
      else if (playerTeam == _awayTeam) {
        return TeamSide.Away;
      }
      else {
        return TeamSide.None;
      }
    }

    /// <summary>
    /// A team in neither slot gets None from GetPlayerSide, which is not Home, so the opponent side
    /// comes back as Home.
    /// </summary>
    public TeamSide GetOpponentSide(eTeam playerTeam) {
      return GetPlayerSide(playerTeam) == TeamSide.Home ? TeamSide.Away : TeamSide.Home;
    }

    public eTeam GetTeam(TeamSide side) {
      switch (side) {
        case TeamSide.Home: return _homeTeam;
        case TeamSide.Away: return _awayTeam;
        default: return eTeam.Count;
      }
    }
  }

}
