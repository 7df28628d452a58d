/*
 * Models one postseason series as a node in a bracket tree. The constructor builds the lower-round
 * series beneath it through InitChildSeries, so creating a top-level node creates its whole
 * bracket. SimulateUpTo walks the tree children first, so a parent can take its teams from child
 * winners before simulating its own games through Season.SimulateAiGame. Each game is stored as a
 * home/away outcome and translated to a series side through the level's per-game mapping; wins,
 * completion and the winner are derived from those outcomes on demand. The lookup methods search
 * the same tree depth first, and serialization writes the children along with the node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;

namespace Game
{
    [Serializable]
    public class PostseasonSeries : ISerializable
    {
        /// <summary>
        /// Serialization keys are single letters. Game results use the last key with the game index
        /// appended ("i0", "i1", ...), so renaming a key breaks reading existing saves.
        /// </summary>
        private const string _kLeagueKey = "a";
        private const string _kLevelKey = "b";
        private const string _kNumberKey = "c";
        private const string _kSeries1Key = "d";
        private const string _kSeries2Key = "e";
        private const string _kHomeFieldAdvantageTeamKey = "f";
        private const string _kOtherTeamKey = "g";
        private const string _kGamesPlayedKey = "h";
        private const string _kGamesResultsKey = "i";

        /// <summary>
        /// Enum values are held as ints, as the trailing comments record, and cast back through the
        /// properties; the int form is what gets serialized.
        /// </summary>
        private int	_league; // eLeague
        private int _level; // ePostseasonLevel
        private int _number;
        /// <summary>
        /// Lower-round series whose winners feed this one; either may be null depending on level
        /// and number, as set in InitChildSeries.
        /// </summary>
        private PostseasonSeries _childSeries1 = null;
        private PostseasonSeries _childSeries2 = null;
        private int _homeFieldAdvantageTeam; // eTeam
        private int _otherTeam; // eTeam
        private int _gamesPlayed;
        /// <summary>
        /// Fixed at the level's MaxLength; only the first _gamesPlayed entries are real results.
        /// </summary>
        private GameResult[] _gameResults;

        public PostseasonSeries (eLeague league, ePostseasonLevel level, int number)
        {
            // League, Level and Number must be set before InitChildSeries, which reads all three
            // to decide which children to build.
            League = league;
            Level = level;
            _number = number;

            _gameResults = new GameResult[(int)level.MaxLength()];

            for (int i = 0; i < _gameResults.Length; ++i)
            {
                // Placeholder results; GetWins reads only indexes below _gamesPlayed.
                _gameResults[i] = new GameResult(true);
            }
            InitChildSeries();
            // Runs after the children exist, so the recursive Clear resets them too.
            Clear();
        }
        public PostseasonSeries (SerializationInfo info, StreamingContext context)
        {
            _league = info.GetInt32(_kLeagueKey);
            _level = info.GetInt32(_kLevelKey);
            _number = info.GetInt32(_kNumberKey);
            _childSeries1 = (info.GetValue(_kSeries1Key, typeof(PostseasonSeries)) as PostseasonSeries);
            _childSeries2 = (info.GetValue(_kSeries2Key, typeof(PostseasonSeries)) as PostseasonSeries);
            _homeFieldAdvantageTeam = info.GetInt32(_kHomeFieldAdvantageTeamKey);
            _otherTeam = info.GetInt32(_kOtherTeamKey);
            _gamesPlayed =  info.GetInt32(_kGamesPlayedKey);

            // Level was restored above, so the array gets the same length GetObjectData wrote,
            // with one indexed entry per slot.
            _gameResults = new GameResult[Level.MaxLength()];
            for (int i = 0; i < _gameResults.Length; ++i)
            {
                _gameResults[i] = (GameResult)info.GetValue(_kGamesResultsKey + i, typeof(GameResult));
            }
        }
        /// <summary>
        /// Both teams must be known before games can be simulated; SimulateUpTo fills in whichever
        /// team is missing.
        /// </summary>
        public bool Initialized { get { return HomeFieldAdvantageTeam != eTeam.None && OtherTeam != eTeam.None; } }
        public eLeague League { 
            get { return (eLeague)_league; } 
            private set { _league = (int)value; }
        }
        public ePostseasonLevel Level 
        { 
            get { return (ePostseasonLevel)_level; } 
            private set { _level = (int)value; }
        }
        public int Number { get { return _number; } }
        public PostseasonSeries ChildSeries1 { get { return _childSeries1; } }
        public PostseasonSeries ChildSeries2 { get { return _childSeries2; } }
        public eTeam HomeFieldAdvantageTeam 
        {
            get { return (eTeam)_homeFieldAdvantageTeam; } 
            set { _homeFieldAdvantageTeam = (int)value; } 
        }
        public eTeam OtherTeam 
        { 
            get { return (eTeam)_otherTeam; } 
            set { _otherTeam = (int)value; } 
        }
        public int GamesPlayed { get { return _gamesPlayed; } }
        public bool IsComplete { get { return WinningSide != ePostseasonSeriesSide.None; } }
        public eTeam Winner { get {
                if (IsComplete) return GetTeam(WinningSide);
                return eTeam.None;
            } }
        /// <summary>
        /// Uses equality, so a side's wins must never pass WinsNeeded; SimulateUpTo stops playing
        /// at completion. The home-field side is checked first. For example, with a WinsNeeded of 4
        /// and a 2-4 record, this returns OtherTeam.
        /// </summary>
        private ePostseasonSeriesSide WinningSide {
            get {
                int winsNeeded = Level.WinsNeeded();
                if (GetWins(ePostseasonSeriesSide.HomeFieldAdvantageTeam) == winsNeeded)
                {
                    return ePostseasonSeriesSide.HomeFieldAdvantageTeam;
                }
                else if (GetWins(ePostseasonSeriesSide.OtherTeam) == winsNeeded)
                {
                    return ePostseasonSeriesSide.OtherTeam;
                }
                return ePostseasonSeriesSide.None;
            }
        }
        #region GetObjectData
         
        /// <summary>
        /// Writes the children as nested values (null when absent) and every result slot,
        /// placeholders included, so the count matches the MaxLength read back by the deserializing
        /// constructor.
        /// </summary>
        public void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            info.AddValue(_kLeagueKey, _league);
            info.AddValue(_kLevelKey, _level);
            info.AddValue(_kNumberKey, _number);
            info.AddValue(_kSeries1Key, _childSeries1);
            info.AddValue(_kSeries2Key, _childSeries2);
            info.AddValue(_kHomeFieldAdvantageTeamKey, _homeFieldAdvantageTeam);
            info.AddValue(_kOtherTeamKey, _otherTeam);
            info.AddValue(_kGamesPlayedKey, _gamesPlayed);

            for (int i = 0; i < _gameResults.Length; ++i)
            {
                info.AddValue(_kGamesResultsKey + i, _gameResults[i]);
            }
        }
        #endregion
        /// <summary>
        /// Resets teams and the played count down the whole subtree. Stored results stay in place
        /// but become unreachable, because reads stop at _gamesPlayed.
        /// </summary>
        public void Clear() {
			_gamesPlayed = 0;
            HomeFieldAdvantageTeam = eTeam.None;
            OtherTeam = eTeam.None;
            if (ChildSeries1 != null) ChildSeries1.Clear();
            if (ChildSeries2 != null) ChildSeries2.Clear();
		}

        /// <summary>
        /// Depth-first lookup. A node at the searched level ends the search on its branch: it
        /// returns itself on a league and number match and never descends, since children are
        /// always a lower level. A node whose league is set and different prunes its subtree, while
        /// a None league lets the search pass through. For example, looking for National
        /// DivisionSeries 1 from a WorldSeries node with no league descends both championship
        /// children, and the American one returns null at once.
        /// </summary>
        public PostseasonSeries GetSeries(eLeague searchedLeague, ePostseasonLevel searchedLevel, int searchedNumber) {
            if (Level == searchedLevel){
                if (League == searchedLeague && Number == searchedNumber) {
                    return this;
                }
                return null;
            }
            else if (League != eLeague.None && League != searchedLeague){
                return null;
            }
            if (ChildSeries1 != null) {
                PostseasonSeries series = ChildSeries1.GetSeries(searchedLeague, searchedLevel, searchedNumber);
                if (series != null) return series;
            }
            if (ChildSeries2 != null) {
                PostseasonSeries series = ChildSeries2.GetSeries(searchedLeague, searchedLevel, searchedNumber);
                if (series != null) return series;
            }
            return null;
        }
        
        /// <summary>
        /// Appends every series the team plays in, in pre-order: this node, then the first child's
        /// subtree, then the second's. The caller supplies the list, and it is not cleared first.
        /// </summary>
        public void GetAllTeamSeries(eTeam team, List<PostseasonSeries> series) {
            if (HomeFieldAdvantageTeam == team || OtherTeam == team) {
                series.Add(this);
            }
            if (ChildSeries1 != null) {
                ChildSeries1.GetAllTeamSeries(team, series);
            }
            if (ChildSeries2 != null) {
                ChildSeries2.GetAllTeamSeries(team, series);
            }
        }
        
        /// <summary>
        /// Returns the first match in the same pre-order, so a team that appears in several rounds
        /// yields the highest-round series it is in.
        /// </summary>
        public PostseasonSeries GetTeamSeries(eTeam team) {
            if (HomeFieldAdvantageTeam == team || OtherTeam == team) {
                return this;
            }
            if (ChildSeries1 != null) {
                PostseasonSeries series = ChildSeries1.GetTeamSeries(team);
                if (series != null) return series;
            }
            if (ChildSeries2 != null) {
                PostseasonSeries series = ChildSeries2.GetTeamSeries(team);
                if (series != null) return series;
            }
            return null;
        }
    
        /// <summary>
        /// Stores the next result at the current count; callers must stop before MaxLength results,
        /// or the index runs past the array.
        /// </summary>
        public void ApplyGameResult(GameResult result) {
            _gameResults[_gamesPlayed] = result;
            _gamesPlayed++;
        }
        
        /// <summary>
        /// Plays every series below simulationLevel to completion, and plays the series at
        /// simulationLevel until it has simulationGameCount games in total. Children run first so
        /// their winners exist when this series fills in its teams. A complete series returns at
        /// once without visiting its children.
        /// </summary>
        public void SimulateUpTo(ePostseasonLevel simulationLevel, int simulationGameCount, Postseason postseason) {
            if (!IsComplete) {
                if (ChildSeries1 != null) {
                    ChildSeries1.SimulateUpTo(simulationLevel, simulationGameCount, postseason);
                }
                
                if (ChildSeries2 != null) {
                    ChildSeries2.SimulateUpTo(simulationLevel, simulationGameCount, postseason);
                }
                
                if (simulationLevel >= Level) // Checked AFTER ChildSeries are simulated because we need their data to determine HomeTeamAdvantage...
                {
                    if (!Initialized) {
                        // A series with a preset home-field team takes its opponent from the
                        // second child's winner. A series that reaches this point with only one
                        // team set must therefore have a second child.
                        if (HomeFieldAdvantageTeam != eTeam.None) { // WildCard, DivisionSeries
                            OtherTeam = _childSeries2.Winner;
                        }
                        else { // LeagueChampion, WorldChampion
                            
                            // Home field goes to whichever child winner
                            // PostseasonTeamEntry.CompareTo ranks higher. Only a result of exactly
                            // 1 or -1 assigns teams; any other value leaves both unset.
                            PostseasonTeamEntry team1 = new PostseasonTeamEntry(postseason, Level, _childSeries1.Winner);
                            PostseasonTeamEntry team2 = new PostseasonTeamEntry(postseason, Level, _childSeries2.Winner);
                           
                            int comparisonResult = team1.CompareTo(team2);
                            if (comparisonResult == 1) {
                                HomeFieldAdvantageTeam = team1.Team;
                                OtherTeam = team2.Team;
                            }
                            else if (comparisonResult == -1) {
                                HomeFieldAdvantageTeam = team2.Team;
                                OtherTeam = team1.Team;
                            }
                        }
                    }
                    
                    int maxLength;
                    // Past this level the series is played out fully. At this level
                    // simulationGameCount caps the total number of games, not the extra ones: with
                    // 1 game played and a count of 3, at most 2 more are simulated, or fewer if a
                    // side clinches first.
                    if (simulationLevel > Level) {
                        maxLength = (int)Level.MaxLength();
                    }
                    else maxLength = simulationGameCount;    
                       
                    while (!IsComplete && GamesPlayed < maxLength) {
                        // Home and away for each game come from the level's per-game mapping onto
                        // series sides.
                        eTeam homeTeam = GetTeam(TeamSide.Home, GamesPlayed);
                        eTeam awayTeam = GetTeam(TeamSide.Away, GamesPlayed);
                        
                        _gameResults[GamesPlayed] = Season.SimulateAiGame(homeTeam, awayTeam);
                        _gamesPlayed++;
					}
                }
            }
        }
        
        /// <summary>
        /// Resolves the side to its team, then counts that team's wins over the played games; an
        /// unset side resolves to eTeam.None.
        /// </summary>
        public int GetWins(ePostseasonSeriesSide side) {
            eTeam side_team = GetTeam(side);
            return GetWins(side_team);
        }

        public int GetWins(eTeam team) {
            int wins = 0;
            for (int i = 0; i < _gamesPlayed; ++i) {
                if (GetTeam(GetWinner(i)) == team) {
                    wins++;
                }
            }
            return wins;
        }
        
        /// <summary>
        /// Translates one game's stored home/away winner into a series side. The game index is
        /// passed along because the mapping depends on it.
        /// </summary>
        public ePostseasonSeriesSide GetWinner(int gameNumber) {
            TeamSide gameResultTeamSide = _gameResults[gameNumber].WinningSide;
            return Level.GetTeamPostseasonSide(gameResultTeamSide, gameNumber);
        }
        
        public eTeam GetTeam(TeamSide teamSide, int gameNumber) {
            return GetTeam(Level.GetTeamPostseasonSide(teamSide, gameNumber));
        }
        
        public eTeam GetTeam(ePostseasonSeriesSide side) {
            if (side == ePostseasonSeriesSide.HomeFieldAdvantageTeam) {
                return HomeFieldAdvantageTeam;
            }
            else if (side == ePostseasonSeriesSide.OtherTeam) {
                return OtherTeam;
            }
            return eTeam.None;
        }
        
        /// <summary>
        /// Builds the fixed bracket shape. A WorldSeries gets an American and a National
        /// championship series. A championship series gets division series 0 and 1 of its own
        /// league. Division series 0 gets a wild-card series as its second child only, while
        /// division series 1 and wild-card series get none. Each child's constructor recurses, so
        /// one WorldSeries produces the whole tree.
        /// </summary>
        private void InitChildSeries() {
            switch (Level) {
                case ePostseasonLevel.WorldSeries:
                    _childSeries1 = new PostseasonSeries(eLeague.American, ePostseasonLevel.ChampionshipSeries, 0);
                    _childSeries2 = new PostseasonSeries(eLeague.National, ePostseasonLevel.ChampionshipSeries, 0);
                    break;
                case ePostseasonLevel.ChampionshipSeries:
                    _childSeries1 = new PostseasonSeries(League, ePostseasonLevel.DivisionSeries, 0);
                    _childSeries2 = new PostseasonSeries(League, ePostseasonLevel.DivisionSeries, 1);
                    break;
                case ePostseasonLevel.DivisionSeries:
                    _childSeries1 = null;
                    switch (Number)
                    {
                        case 0:
                            _childSeries2 = new PostseasonSeries(League, ePostseasonLevel.WildCardSeries, 0);
                            break;
                        case 1:
                            _childSeries2 = null;
                            break;
                    }
                    break;
                case ePostseasonLevel.WildCardSeries:
                    _childSeries1 = null;
                    _childSeries2 = null;
                    break;
            }
        }
    }
}
