/*
 * Models a postseason bracket around the user's team. It records which teams fill each league's
 * division and wild card slots, their win percentages and the league that won the All-Star Game,
 * then seeds the series and simulates the games the user does not play. Setup fills the slots,
 * either randomly or from given tables, orders division winners through PostseasonTeamEntry
 * comparisons to assign home field, and simulates up to the user's current point.
 * ApplyUserGameResult records each user game and moves simulation forward. All series hang off
 * _worldSeries, which is queried for lookup and simulation, and the whole state is saved through
 * custom ISerializable hooks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using UnityEngine;

namespace Game {

  /// <summary>
  /// Wraps a team for sorting within one postseason level. Comparison reads win percentages, wild
  /// card membership, the user team and the All-Star winner from the owning Postseason, so that
  /// Postseason must be filled before sorting.
  /// </summary>
  public class PostseasonTeamEntry : IComparable<PostseasonTeamEntry> {
    Postseason _postseason;
    ePostseasonLevel _level;
    eTeam _team;

    public PostseasonTeamEntry(Postseason postseason, ePostseasonLevel level, eTeam team) {
      _postseason = postseason;
      _level = level;
      _team = team;
    }

    public eTeam Team { get { return _team; } }

    /// <summary>
    /// A greater result means the team ranks higher, so after an ascending Sort the best seed is
    /// last. Entries for the same team compare as 0; distinct teams never do, so they always get a
    /// strict order.
    /// </summary>
    public int CompareTo(PostseasonTeamEntry otherEntry) {
      if (_team == otherEntry._team) {
        return 0;
      }

      // In the World Series only league matters: the team from the league that won the All-Star
      // Game ranks above the other.
      if (_level == ePostseasonLevel.WorldSeries) {
        return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_team).League == _postseason.AllStarGameWinner ? 1 : -1;
      }

      bool isWildCardTeam = _postseason.IsWildCardTeam(_team);
      bool compareIsWildCardTeam = _postseason.IsWildCardTeam(otherEntry._team);
      float winPercentage = _postseason.GetWinPercentage(_team);
      float compareWinPercentage = _postseason.GetWinPercentage(otherEntry._team);

      // A division winner outranks a wild card team regardless of win percentage.
      if (!isWildCardTeam && compareIsWildCardTeam) {
        return 1;
      }
      if (isWildCardTeam && !compareIsWildCardTeam) {
        return -1;
      }
      if (winPercentage > compareWinPercentage) {
        return 1;
      }
      if (winPercentage < compareWinPercentage) {
        return -1;
      }

      // On equal win percentages the user team ranks higher; as a last tie-break the larger eTeam
      // value does, e.g. value 12 above value 5.
      if (_team == _postseason.UserTeam) {
        return 1;
      }
      if (otherEntry._team == _postseason.UserTeam) {
        return -1;
      }

      return _team > otherEntry._team ? 1 : -1;
    }
  }

  [Serializable]
  public class Postseason : ISerializable {
    public const int kWildCardPerLeague = 2;
    public const int kWildCardTeamCount = 4;

    const string _kUserTeamKey = "a";
    const string _kWorldSeriesKey = "b";
    const string _kTeamsWinPercentagesKey = "c";
    const string _kWildCardTeamsKey = "d";
    const string _kAllStarGameWinnerKey = "e";
    const string _kRosterTypeKey = "f";
    const string _kLastUniformKey = "g";
    const string _kGameHasStartedKey = "h";

    const int _kPostseasonTeamCount = 10;
    const int _kTeamCount = 30;

    /// <summary>
    /// Saved with the postseason; Clear resets it to false.
    /// </summary>
    public bool GameHasStarted;

    int _userTeam;
    int _rosterType;
    PostseasonSeries _worldSeries;
    float[] _teamsWinPercentages;
    List<int> _wildCardTeams;
    int _allStarGameWinner;
    /// <summary>
    /// Starts at 4, but the default constructor's Clear sets -1 and Setup sets 0, so only the
    /// deserializing constructor keeps a stored value.
    /// </summary>
    int _lastUniformType = 4;

    /// <summary>
    /// The wild card list is seeded with placeholders 0 to 3 so that it holds kWildCardTeamCount
    /// entries, which GetObjectData indexes directly, until Setup replaces them.
    /// </summary>
    public Postseason() {
      _worldSeries = new PostseasonSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0);
      _teamsWinPercentages = new float[_kTeamCount];
      _wildCardTeams = new List<int>();
      for (int i = 0; i < kWildCardTeamCount; ++i) {
        _wildCardTeams.Add(i);
      }

      Clear();
    }

    /// <summary>
    /// Does not call Clear: every field comes from the stored keys, and the numbers of win
    /// percentages and wild card teams read must match what GetObjectData wrote.
    /// </summary>
    public Postseason(SerializationInfo info, StreamingContext context) {
      _userTeam = info.GetInt32(_kUserTeamKey);
      _lastUniformType = info.GetInt32(_kLastUniformKey);

      _worldSeries = info.GetValue(_kWorldSeriesKey, typeof(PostseasonSeries)) as PostseasonSeries;

      _teamsWinPercentages = new float[_kTeamCount];
      for (int i = 0; i < _kTeamCount; ++i) {
        _teamsWinPercentages[i] = (float)info.GetValue(_kTeamsWinPercentagesKey + i, typeof(float));
      }

      _wildCardTeams = new List<int>();
      for (int i = 0; i < kWildCardTeamCount; ++i) {
        _wildCardTeams.Add(info.GetInt32(_kWildCardTeamsKey + i));
      }

      _allStarGameWinner = info.GetInt32(_kAllStarGameWinnerKey);

      _rosterType = info.GetInt32(_kRosterTypeKey);

      GameHasStarted = info.GetBoolean(_kGameHasStartedKey);
    }

    /// <summary>
    /// Clear sets the user team to None, so the postseason counts as initialized only after Setup
    /// or after loading a saved user team.
    /// </summary>
    public bool Initialized { get { return UserTeam != eTeam.None; } }

    public eTeam UserTeam { get { return (eTeam)_userTeam; } }
    public eUniformType LastUniformType {
      get {
        return (eUniformType)_lastUniformType;
      }
      set {
        _lastUniformType = (int)value;
      }
    }
    public eRosterType RosterType { get { return (eRosterType)_rosterType; } private set { _rosterType = (int)value; } }

    public bool IsUserQualified { get { return GetUserSeries() != null; } }
    public bool IsUserEliminated {
      get {
        PostseasonSeries userSeries = GetUserSeries();
        // The short-circuit keeps userSeries from being used when the user has no series; a
        // qualified user is eliminated once their series is complete and was won by another team.
        return !IsUserQualified || (userSeries.IsComplete && userSeries.Winner != UserTeam);
      }
    }
    public eLeague AllStarGameWinner { get { return (eLeague)_allStarGameWinner; } }

    /// <summary>
    /// Sums GamesPlayed over every series the team appears in, as gathered from the world series
    /// tree.
    /// </summary>
    public int GetTotalGamesPlayed(eTeam team) {
      int totalGamesPlayed = 0;
      List<PostseasonSeries> allTeamSeries = new List<PostseasonSeries>();
      _worldSeries.GetAllTeamSeries(team, allTeamSeries);
      foreach (PostseasonSeries series in allTeamSeries) {
        totalGamesPlayed += series.GamesPlayed;
      }
      return totalGamesPlayed;
    }

    #region ISerializable
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue(_kUserTeamKey, _userTeam);
      info.AddValue(_kLastUniformKey, _lastUniformType);

      info.AddValue(_kWorldSeriesKey, _worldSeries, typeof(PostseasonSeries));

      for (int i = 0; i < _kTeamCount; ++i) {
        info.AddValue(_kTeamsWinPercentagesKey + i, _teamsWinPercentages[i]);
      }

      // Indexes the list directly, so it must hold at least kWildCardTeamCount entries; Setup adds
      // one per wild card slot across the leagues.
      for (int i = 0; i < kWildCardTeamCount; ++i) {
        info.AddValue(_kWildCardTeamsKey + i, _wildCardTeams[i]);
      }

      info.AddValue(_kAllStarGameWinnerKey, _allStarGameWinner);

      info.AddValue(_kRosterTypeKey, _rosterType);

      info.AddValue(_kGameHasStartedKey, GameHasStarted);
    }
    #endregion

    /// <summary>
    /// Draws random slot winners, win percentages and an All-Star winner, then hands them to the
    /// full Setup.
    /// </summary>
    public void Setup(eTeam userTeam, eRosterType rosterType) {
      eLeague allStarGameWinner;
      eTeam[,] postseasonSlotWinners;
      float[,] teamsWinPercentages;

      GenerateRandomPostseasonParameters(userTeam, out allStarGameWinner, out postseasonSlotWinners, out teamsWinPercentages, new System.Random());
      Setup(userTeam, allStarGameWinner, postseasonSlotWinners, teamsWinPercentages, rosterType);
    }

    /// <summary>
    /// postseasonSlotWinners and teamsWinPercentages are indexed [league, slot] by enum value.
    /// </summary>
    public void Setup(eTeam userTeam, eLeague allStarGameWinner, eTeam[,] postseasonSlotWinners, float[,] teamsWinPercentages, eRosterType rosterType) {
      // Clear resets the series tree before new teams are assigned; it does not touch the win
      // percentage array, so teams outside the slots keep their earlier values.
      Clear();

      _userTeam = (int)userTeam;
      _lastUniformType = 0;
      _allStarGameWinner = (int)allStarGameWinner;
      RosterType = rosterType;

      _wildCardTeams.Clear();
      for (eLeague league = eLeague.American; league < eLeague.Count; ++league) {
        for (ePostseasonSlot slot = ePostseasonSlot.EastDivision; slot < ePostseasonSlot.Count; ++slot) {
          eTeam teamWinner = postseasonSlotWinners[(int)league, (int)slot];
          float teamWinPercentage = teamsWinPercentages[(int)league, (int)slot];
          // Win percentages are stored per team by eTeam value, which must be below 30 to fit the
          // array.
          _teamsWinPercentages[(int)teamWinner] = teamWinPercentage;

          if (slot.IsWildCardSlot()) {
            _wildCardTeams.Add((int)teamWinner);
          }
        }
      }

      for (eLeague league = eLeague.American; league < eLeague.Count; ++league) {
        // setup wild card series
        PostseasonSeries wildCardSeries = GetSeries(league, ePostseasonLevel.WildCardSeries, 0);
        // In the wild card series the WildCard1 team gets home field; the random generator places
        // the user team in that slot within its own league.
        wildCardSeries.HomeFieldAdvantageTeam = postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WildCard1];
        wildCardSeries.OtherTeam = postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WildCard2];

        // setup divisional series
        List<PostseasonTeamEntry> divisionWinners = new List<PostseasonTeamEntry>();
        divisionWinners.Add(new PostseasonTeamEntry(this, ePostseasonLevel.DivisionSeries, postseasonSlotWinners[(int)league, (int)ePostseasonSlot.EastDivision]));
        divisionWinners.Add(new PostseasonTeamEntry(this, ePostseasonLevel.DivisionSeries, postseasonSlotWinners[(int)league, (int)ePostseasonSlot.CentralDivision]));
        divisionWinners.Add(new PostseasonTeamEntry(this, ePostseasonLevel.DivisionSeries, postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WestDivision]));
        // Sorting ascending leaves the top-ranked division winner at index 2.
        divisionWinners.Sort();

        PostseasonSeries divisionalSeries0 = GetSeries(league, ePostseasonLevel.DivisionSeries, 0);
        PostseasonSeries divisionalSeries1 = GetSeries(league, ePostseasonLevel.DivisionSeries, 1);
        // The top seed gets home field in series 0, whose opponent is not set here. Seeds two and
        // three meet in series 1, with the second seed at home.
        divisionalSeries0.HomeFieldAdvantageTeam = divisionWinners[2].Team;
        divisionalSeries1.HomeFieldAdvantageTeam = divisionWinners[1].Team;
        divisionalSeries1.OtherTeam = divisionWinners[0].Team;
      }

      // A user with no series has the whole postseason simulated through the World Series' maximum
      // length; otherwise the simulation target is the user's current level and games played so
      // far.
      if (IsUserEliminated) {
        SimulateUpTo(ePostseasonLevel.WorldSeries, ePostseasonLevel.WorldSeries.MaxLength());
      }
      else {
        PostseasonSeries userSeries = GetUserSeries();
        SimulateUpTo(userSeries.Level, userSeries.GamesPlayed);
      }
    }

    public void Clear() {
      GameHasStarted = false;
      _userTeam = (int)eTeam.None;
      // The -1 here differs from the field's initial 4 and from the 0 that Setup assigns.
      _lastUniformType = -1;

      _worldSeries.Clear();
    }

    /// <summary>
    /// Requires the user to have a series. The result is applied first so that the elimination and
    /// completion checks below reflect it.
    /// </summary>
    public void ApplyUserGameResult(GameResult result) {
      PostseasonSeries userSeries = GetUserSeries();
      userSeries.ApplyGameResult(result);
      ePostseasonLevel nextSimulationLevel;
      int nextSimulationGameCount;

      if (IsUserEliminated) {
        // simulate forward until the end of the season
        nextSimulationLevel = ePostseasonLevel.WorldSeries;
        nextSimulationGameCount = ePostseasonLevel.WorldSeries.MaxLength();
      }
      else if (userSeries.IsComplete && userSeries.Level < ePostseasonLevel.WorldSeries) {
        // go to the next series
        nextSimulationLevel = (ePostseasonLevel)((int)userSeries.Level + 1);
        // A count of 0 targets the start of the next level; e.g. after the user wins a division
        // series, the target becomes the following level at game 0.
        nextSimulationGameCount = 0;
      }
      else {
        // the user is still alive in the series
        nextSimulationLevel = userSeries.Level;
        // Targets the number of games played so far in the user's unfinished series.
        nextSimulationGameCount = userSeries.GamesPlayed;
      }

      SimulateUpTo(nextSimulationLevel, nextSimulationGameCount);
    }

    /// <summary>
    /// Predicts the outcome without changing any state. The winning TeamSide is converted to a
    /// series side using the level and the current game number. The user is eliminated only if that
    /// side is the opponent and it already had WinsNeeded minus one wins, e.g. 3 when 4 are needed.
    /// </summary>
    public bool GameResultWillEliminateUser(IGameResult gameResult) {
      PostseasonSeries userSeries = GetUserSeries();
      ePostseasonSeriesSide winningSeriesSide = userSeries.Level.GetTeamPostseasonSide(gameResult.WinningSide, userSeries.GamesPlayed);
      bool playerTeamLostGame = userSeries.GetTeam(winningSeriesSide) != UserTeam;
      bool userWasOneGameFromElimination = userSeries.GetWins(winningSeriesSide) == (userSeries.Level.WinsNeeded() - 1);
      return playerTeamLostGame && userWasOneGameFromElimination;
    }

    public void SimulateUpTo(ePostseasonLevel level, int simulationGameCount) {
      _worldSeries.SimulateUpTo(level, simulationGameCount, this);
    }

    public PostseasonSeries GetSeries(eLeague league, ePostseasonLevel level, int number) {
      return _worldSeries.GetSeries(league, level, number);
    }

    public PostseasonSeries GetUserSeries() {
      return _worldSeries.GetTeamSeries(UserTeam);
    }

    /// <summary>
    /// Indexed by eTeam value; Setup sets entries only for teams that fill a postseason slot.
    /// </summary>
    public float GetWinPercentage(eTeam team) {
      return _teamsWinPercentages[(int)team];
    }

    public bool IsWildCardTeam(eTeam team) {
      return _wildCardTeams.Contains((int)team);
    }

    /// <summary>
    /// For each league, picks one random winner per normal division (never the user team) and pools
    /// the other teams. The user team takes WildCard1 in its own league; in the other league a
    /// random pooled team does. WildCard2 is drawn from what remains, so no team fills two slots.
    /// Win percentages are independent draws in [0, 1), so seeding among the teams is random.
    /// </summary>
    static void GenerateRandomPostseasonParameters(eTeam userTeam, out eLeague allStarGameWinner, out eTeam[,] postseasonSlotWinners, out float[,] teamsWinPercentages, System.Random randomGenerator) {
      // A fair coin picks the league that wins the All-Star Game.
      allStarGameWinner = randomGenerator.NextDouble() < 0.5 ? eLeague.American : eLeague.National;
      postseasonSlotWinners = new eTeam[(int)eLeague.Count, (int)ePostseasonSlot.Count];
      teamsWinPercentages = new float[(int)eLeague.Count, (int)ePostseasonSlot.Count];

      for (eLeague league = eLeague.American; league < eLeague.Count; ++league) {
        // generate non wild card positions
        List<eTeam> otherTeams = new List<eTeam>();
        for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; ++division) {
          List<eTeam> leagueTeams = league.GetDivisionTeams(division);
          if (userTeam.GetDivision() == division && userTeam.GetLeague() == league) {
            // The user team is removed before the draw and never added to the pool, so it can only
            // land in WildCard1.
            leagueTeams.Remove(userTeam);
          }

          eTeam slotTeamWinner = leagueTeams[randomGenerator.Next(leagueTeams.Count)];
          float slotTeamWinPercentage = (float)randomGenerator.NextDouble();
          ePostseasonSlot slot = division.GetPostseasonSlot();

          postseasonSlotWinners[(int)league, (int)slot] = slotTeamWinner;
          teamsWinPercentages[(int)league, (int)slot] = slotTeamWinPercentage;

          // The division winner is removed so that the wild card pool holds only teams without a
          // slot.
          leagueTeams.Remove(slotTeamWinner);
          otherTeams.AddRange(leagueTeams);
        }

        // generate wild card team and home-field team
        if (userTeam.GetLeague() == league) {
          postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WildCard1] = userTeam;
        }
        else {
          eTeam wcHomeTeamWinner = otherTeams[randomGenerator.Next(otherTeams.Count)];
          postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WildCard1] = wcHomeTeamWinner;
          otherTeams.Remove(wcHomeTeamWinner);
        }

        teamsWinPercentages[(int)league, (int)ePostseasonSlot.WildCard1] = (float)randomGenerator.NextDouble();

        // generate the remaining wild card team
        eTeam wcWildCardTeamWinner = otherTeams[randomGenerator.Next(otherTeams.Count)];
        postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WildCard2] = wcWildCardTeamWinner;
        teamsWinPercentages[(int)league, (int)ePostseasonSlot.WildCard2] = (float)randomGenerator.NextDouble();
      }
    }
  }

}
