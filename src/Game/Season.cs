/*
 * Tracks one regular season for the user's team: each team's win-loss record, a bit history of
 * recent results and current streak, the user's game scores and the All-Star outcome. Setup starts
 * a season. Each ApplyUserGameResult call records the user's game and simulates the AI games
 * scheduled between the user's previous game and this one. Once the season completes, it seeds the
 * Postseason from the final rankings, and later user results go to the postseason. Standings use
 * the same ranking path: divisions and the wild-card pool are sorted by record, then each team
 * gets games-behind values and a clinching status wrapped in a read-only StandingsEntry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;

namespace Game
{
    [Serializable]
    public class Season : ISerializable
    {
        /// <summary>
        /// Arrays are written one element per key with the index appended, such as "e0" or "f12",
        /// so array lengths must match between writer and reader.
        /// </summary>
        private const string _kSeasonTypeKey = "a";
		private const string _kUserTeamKey = "b";
		private const string _kLastUniformKey = "c";
		private const string _kPostseasonKey = "d";
		private const string _kGamesScoresKey = "e";
		private const string _kTeamsWinLossRecordsKey = "f";
		private const string _kTeamsLastGamesResultsKey = "g";
		private const string _kTeamsCurrentStreaksKey = "h";
		private const string _kAllStarGameWinnerKey = "i";
        private const string _kSeasonAchievementStatsKey = "j";
        private const string _kRosterTypeKey = "k";
        private const string _kGameStartedKey = "l";
        /// <summary>
        /// Number of recent results reported per team; the history keeps more bits, but
        /// GetLastGamesResults reads only this many.
        /// </summary>
        private const int _kLastGamesResultsLength = 10;
        public const int kLastGamesResultsLength = _kLastGamesResultsLength;
		/// <summary>
		/// GenerateStandings treats the pool entry at this index as the first team outside the
		/// wild-card berths.
		/// </summary>
		private const int _kWildCardPerLeague = 2;
        public const int kWildCardPerLeague = _kWildCardPerLeague;             
		
		/// <summary>
		/// Serialized with the rest of the season; Clear resets it to false.
		/// </summary>
		public bool GameHasStarted = false;
        
		private int _seasonType;
        private int _userTeam;
        private Postseason _postseason;
        private LWGameScore[] _gameScores = null;
		private WinLossRecord[] _teamsWinLossRecords = null;
		private AchievementStats _achievementStats = null;
		/// <summary>
		/// Per-team bit history: bit 0 is the most recent result, and a 1 bit is a win.
		/// </summary>
		private int[] _teamsLastGamesResults = null;
		/// <summary>
		/// Length of the current run of equal results; its direction is read from bit 0 of the
		/// history.
		/// </summary>
		private int[] _teamsCurrentStreaks = null;
        private int _rosterType; // eRosterType
		private int _allStarGameWinner; // eLeague
        /// <summary>
        /// For a new season, the constructor's Clear replaces this initial value with
        /// eUniformType.None.
        /// </summary>
        private int _lastUniformType = 4;
        
        public Season()
		{
			// Score slots are sized by the Full season type, whatever SeasonType is chosen later,
			// and that same length is serialized and read back.
			_gameScores = new LWGameScore[eSeasonType.Full.GetLength(true)];
            for (int i = 0; i < _gameScores.Length; ++i)
			{
				_gameScores[i] = new LWGameScore(0, 0);
			}
		
			_teamsWinLossRecords = new WinLossRecord[(int)eTeam.NormalTeamCount];
			_teamsLastGamesResults = new int[(int)eTeam.NormalTeamCount];
			_teamsCurrentStreaks = new int[(int)eTeam.NormalTeamCount];

            // The arrays and the postseason must exist before Clear, which refills the records and
            // clears _postseason.
            _postseason = new Postseason();
			
			_achievementStats = new AchievementStats();
            
            Clear();
        } 
		
		/// <summary>
		/// Reads the keys GetObjectData writes, at the same fixed lengths. A key missing from the
		/// stream makes the lookup throw a SerializationException.
		/// </summary>
		public Season(SerializationInfo info, StreamingContext context)
		{
			_seasonType				= info.GetInt32(_kSeasonTypeKey);
			_userTeam 				= info.GetInt32(_kUserTeamKey);
    		_lastUniformType 		= info.GetInt32(_kLastUniformKey);
			_postseason 			= (info.GetValue(_kPostseasonKey, typeof(Postseason)) as Postseason);
			
			_gameScores = new LWGameScore[eSeasonType.Full.GetLength(true)];
			for (int i = 0; i < _gameScores.Length; ++i)
			{
				_gameScores[i] = (LWGameScore)info.GetValue(_kGamesScoresKey + i, typeof(LWGameScore));
			}
			
			_teamsWinLossRecords 	= new WinLossRecord[(int)eTeam.NormalTeamCount];
			_teamsLastGamesResults 	= new int[(int)eTeam.NormalTeamCount];
			_teamsCurrentStreaks 	= new int[(int)eTeam.NormalTeamCount];
			for (int i = 0; i < (int)eTeam.NormalTeamCount; ++i)
			{
				_teamsWinLossRecords[i] 	= (WinLossRecord)info.GetValue(_kTeamsWinLossRecordsKey + i, typeof(WinLossRecord));
				_teamsLastGamesResults[i]	= info.GetInt32(_kTeamsLastGamesResultsKey + i);
				_teamsCurrentStreaks[i] 	= info.GetInt32(_kTeamsCurrentStreaksKey + i);
			}
			
			_allStarGameWinner = info.GetInt32(_kAllStarGameWinnerKey);
            _achievementStats = (AchievementStats)info.GetValue(_kSeasonAchievementStatsKey, typeof(AchievementStats));
            _rosterType = info.GetInt32(_kRosterTypeKey);
            GameHasStarted = info.GetBoolean(_kGameStartedKey);
		}
        
        /// <summary>
        /// The home team wins when the global random float falls below the home win chance computed
        /// from both teams' skill ratings. The method is static, so the postseason simulation uses
        /// it as well.
        /// </summary>
        public static GameResult SimulateAiGame (eTeam homeTeam, eTeam awayTeam)
        {                
            CYVERATeamInfo homeTeamInfo = SimulationDataManager.Instance.GetCYVERATeamInfo(homeTeam);
            CYVERATeamInfo awayTeamInfo = SimulationDataManager.Instance.GetCYVERATeamInfo(awayTeam);
            bool homeTeamWon = SimulationManager.Instance.RandomGenerator.NextGlobalFloat() < Ranking.GetHomeTeamWinChance(homeTeamInfo.SkillRating, awayTeamInfo.SkillRating);
			return new GameResult(homeTeamWon);
        }
        
        public bool Initialized { get { return UserTeam != eTeam.None; } }
        public bool Completed { get { return Initialized && GamesPlayed == SeasonType.GetLength(true); } }
        /// <summary>
        /// Counts the user team's recorded games, plus one once the All-Star game has a winner. The
        /// total is the index of the user's next entry in the generated schedule: for example, 40
        /// recorded games plus a decided All-Star game give 41.
        /// </summary>
        public int GamesPlayed { get { 
            int gamesPlayed = GetGamesPlayed(UserTeam);
            if (AllStarGameWinner != eLeague.None) gamesPlayed += 1;
            return gamesPlayed;
		} }
		
		#region ReadOnly values
        public eSeasonType SeasonType
        {
            get { return (eSeasonType)_seasonType; }
            private set { _seasonType = (int)value; }
        }
		
		public eTeam UserTeam {
			get { return (eTeam)_userTeam; }
			private set { _userTeam = (int)value; }
		}
		
		public eUniformType LastUniformType {
			get { return (eUniformType)_lastUniformType; }
			set { _lastUniformType = (int)value; }
		}

        public Postseason Postseason { get { return _postseason; } }

        public AchievementStats AchievementStats { get { return _achievementStats; } }

        public eRosterType RosterType
        {
            get { return (eRosterType)_rosterType; }
            private set { _rosterType = (int)value; }
        }

        /// <summary>
        /// Regenerates the user's schedule on each read and checks the entry at the GamesPlayed
        /// index.
        /// </summary>
        public bool NextIsAllStarGame
        {
            get
            {
                List<GameSchedule> schedule = SimulationDataManager.Instance.CYVERASchedule.GenerateGameSchedule(UserTeam, SeasonType, true);
                return schedule[GamesPlayed].IsAllStarGame;
            }
        }

        public eLeague AllStarGameWinner
        {
            get { return (eLeague)_allStarGameWinner; }
            private set { _allStarGameWinner = (int)value; }
        }
		#endregion
		#region GetObjectData
         
        /// <summary>
        /// Writes every score slot and every team's record, history and streak under indexed keys,
        /// matching the lengths the deserializing constructor reads.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
            info.AddValue(_kSeasonTypeKey, _seasonType);
			info.AddValue(_kUserTeamKey, _userTeam);
			info.AddValue(_kLastUniformKey, _lastUniformType);
			info.AddValue(_kPostseasonKey, _postseason, typeof(Postseason)); 

			for (int i = 0; i < _gameScores.Length; ++i)
			{
				info.AddValue(_kGamesScoresKey + i, _gameScores[i], typeof(LWGameScore));
			}
			
			for (int i = 0; i < (int)eTeam.NormalTeamCount; ++i)
			{
				info.AddValue(_kTeamsWinLossRecordsKey + i, _teamsWinLossRecords[i], typeof(WinLossRecord));
				info.AddValue(_kTeamsLastGamesResultsKey + i, _teamsLastGamesResults[i]);
				info.AddValue(_kTeamsCurrentStreaksKey + i, _teamsCurrentStreaks[i]);
			}
			
			info.AddValue(_kAllStarGameWinnerKey, _allStarGameWinner);
            info.AddValue(_kSeasonAchievementStatsKey, _achievementStats, typeof(AchievementStats));
            info.AddValue(_kRosterTypeKey, _rosterType);
            info.AddValue(_kGameStartedKey, GameHasStarted);
		}
        #endregion        
        /// <summary>
        /// Clear runs first and sets the uniform to None; the assignments after it set the season
        /// type, team, roster and a Home uniform.
        /// </summary>
        public void Setup(eSeasonType seasonType, eTeam team, eRosterType rosterType) {
            Clear();
            SeasonType = seasonType;
            UserTeam = team;
            LastUniformType = eUniformType.Home;
            RosterType = rosterType;
		}

        /// <summary>
        /// Resets records, histories, streaks, achievement stats, the All-Star result and the
        /// postseason. Stored scores, SeasonType and RosterType are not reset.
        /// </summary>
        public void Clear(){
            GameHasStarted = false;
            UserTeam = eTeam.None;
            LastUniformType = eUniformType.None;
            AllStarGameWinner = eLeague.None;
            
            for (int i = 0; i < (int)eTeam.NormalTeamCount; ++i)
            {
                _teamsWinLossRecords[i] = new WinLossRecord();
                _teamsLastGamesResults[i] = 0;
                _teamsCurrentStreaks[i] = 0;
            }
			_achievementStats = new AchievementStats();
			
            _postseason.Clear();
        }
		
		public LWGameScore GetGameScore(int gameNumber)
		{
			return _gameScores[gameNumber];
		}

        public int GetGamesPlayed(eTeam team) {
            return GetWinLossRecord(team).GamesPlayed;
        }
        
        public WinLossRecord GetWinLossRecord(eTeam team)
		{
			return _teamsWinLossRecords[(int)team];
		}
		
		/// <summary>
		/// Unpacks the low bits of the history, most recent first. The length is the smaller of ten
		/// and games played, so a team with few games shows no extra losses from empty bits. For
		/// example, after 3 games a history of 0b101 gives win, loss, win.
		/// </summary>
		public bool[] GetLastGamesResults(eTeam team)
		{
			int lastGamesResults = _teamsLastGamesResults[(int)team];
			bool[] results = new bool[Mathf.Min(kLastGamesResultsLength, GetGamesPlayed(team))];
			for (int i = 0; i < results.Length; ++i)
			{
				results[i] = (((lastGamesResults & (1 << i)) != 0));
			}
			return results;
		}
		
		public int GetCurrentStreakLength(eTeam team)
		{
			return _teamsCurrentStreaks[(int)team];
		}

        /// <summary>
        /// Once the regular season is complete, the result goes to the postseason as a home-win
        /// flag. Otherwise the order of steps matters: GamesPlayed is read before the record update
        /// advances it. That way the score lands in this game's slot, and the previous schedule
        /// entry gives the day after the last user game (day 0 for the first game).
        /// </summary>
        public void ApplyUserGameResult(LWGameScore score, eUniform usedUniform) {
            if (Completed) {
                Postseason.ApplyUserGameResult(new GameResult(score.WinningSide == TeamSide.Home));
            }
            else {
                List<GameSchedule> schedule = SimulationDataManager.Instance.CYVERASchedule.GenerateGameSchedule(UserTeam, SeasonType, true);       
                GameSchedule game = schedule[GamesPlayed];
                
                // Calculate date of last game according to schedule
                int dayAfterLastGame = 0;
                if (GamesPlayed > 0) dayAfterLastGame = schedule[GamesPlayed - 1].Date.DayOfYear + 1;
                
                _gameScores[GamesPlayed] = score;
                if (!game.IsAllStarGame) {
					UpdateSeasonRecord(game, score);
					_achievementStats.SaveGameStats();
                }
                else {
                    // The All-Star game changes no team records; storing the winning league is
                    // what advances GamesPlayed.
                    AllStarGameWinner = game.GetTeam(score.WinningSide).GetLeague();
                }
                
                // AI games are simulated from the day after the previous user game through this
                // game's day, both inclusive. For example, a previous game on day 100 and this one
                // on day 103 simulates days 101 to 103. After the final user game the end becomes
                // unbounded, so the rest of the schedule is played.
                int dayBeforeNextGame = game.Date.DayOfYear;
                if (GamesPlayed == SeasonType.GetLength(true))
                { 
					dayBeforeNextGame = Int32.MaxValue; // simulate until the end
				}
                SimulateUpTo(dayAfterLastGame, dayBeforeNextGame);

                // Checked after simulating, so the postseason is seeded from final standings right
                // after the last regular-season game.
                if(Completed) {
                    eTeam[,] postseasonSlotWinners;
                    float[,] teamsWinPercentages;
                    GetPostseasonParameters(out postseasonSlotWinners, out teamsWinPercentages);
                    Postseason.Setup(UserTeam, AllStarGameWinner, postseasonSlotWinners, teamsWinPercentages, RosterType);
                    Postseason.LastUniformType = LastUniformType;
				}
            }
        }

        /// <summary>
        /// Walks the league schedule in order, skipping the All-Star game and user-team games,
        /// which arrive through ApplyUserGameResult. It stops at the first game after endDay, so it
        /// expects the schedule sorted by date.
        /// </summary>
        private void SimulateUpTo(int startDay, int endDay) {
            List<GameSchedule> schedule = SimulationDataManager.Instance.CYVERASchedule.GetLeagueSchedule(SeasonType);
            foreach (GameSchedule sched in schedule)
            {
                if (IsUserGame(sched))
					continue;
				int gameDate = sched.Date.DayOfYear;
                if (gameDate >= startDay)
                {
                    if (gameDate <= endDay)
                    {
                        GameResult result = SimulateAiGame(sched.HomeTeam, sched.AwayTeam);
                        UpdateSeasonRecord(sched, result);
                    }
                    else
                        break;
                }
            }
        }
        
        private bool IsUserGame(GameSchedule game)
        {
            return game.IsAllStarGame || game.HomeTeam == UserTeam || game.AwayTeam == UserTeam;
        }
        
        /// <summary>
        /// Takes any IGameResult, so user scores and simulated results update records the same way.
        /// The loser is the schedule team on the other side.
        /// </summary>
        private void UpdateSeasonRecord (GameSchedule game, IGameResult gameResult)
        {
            eTeam winningTeam = game.GetTeam(gameResult.WinningSide);
            eTeam losingTeam = game.GetTeam(gameResult.WinningSide.OtherSide());
        
            UpdateTeamWinLossRecord(winningTeam, true);
            UpdateTeamWinLossRecord(losingTeam, false);
            
            UpdateTeamLastGameResults(winningTeam, true);
            UpdateTeamLastGameResults(losingTeam, false);
        }
        
        private void UpdateTeamWinLossRecord(eTeam team, bool won)
		{
			WinLossRecord teamRecord = GetWinLossRecord(team);
			if (won)
			{
				teamRecord.Wins++;
			}
			else
			{
				teamRecord.Losses++;
			}
		}
		
		/// <summary>
		/// The new result is compared with bit 0: a change restarts the streak at 1, and a repeat
		/// adds 1. An empty history reads as a prior loss, so a streak of 0 becomes 1 either way.
		/// The history then shifts left and the new result enters bit 0. For example, 0b101 plus a
		/// win becomes 0b1011, and a streak of 1 becomes 2.
		/// </summary>
		private void UpdateTeamLastGameResults(eTeam team, bool currentGameResult)
		{
			int lastGamesResults = _teamsLastGamesResults[(int)team];

            bool lastGameResult = (lastGamesResults&1) != 0;
            if (lastGameResult != currentGameResult)
			{
				_teamsCurrentStreaks[(int)team] = 1;
			}
            else
			{
				_teamsCurrentStreaks[(int)team]++;
			}
			
			// Shift -> Check -> Apply
			lastGamesResults <<= 1;
			if (currentGameResult)
			{
				lastGamesResults |= 1;
			}
			_teamsLastGamesResults[(int)team] = lastGamesResults;
		}

        /// <summary>
        /// For each league, places each division winner at the slot its division maps to and the
        /// top two wild-card teams at slots 3 and 4, along with their win percentages. Index 0 of
        /// each list is its best team, because GetLeagueRankings sorts best first.
        /// </summary>
        private void GetPostseasonParameters(out eTeam[,] postseasonSlotWinners, out float[,] teamsWinPercentages) {
            postseasonSlotWinners = new eTeam[2, 5]; // Team winner for division, wildcard 1, wildcard 2 in each league
            teamsWinPercentages = new float[2, 5];
            
            for (eLeague league = eLeague.American; league < eLeague.Count; ++league) {
                List<List<KeyValuePair<eTeam, WinLossRecord>>> divisionSortedRecords;
                List<KeyValuePair<eTeam, WinLossRecord>> sortedWildCardTeams;
                GetLeagueRankings(league, out divisionSortedRecords, out sortedWildCardTeams);
                for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; ++division) {
                    ePostseasonSlot slot = division.GetPostseasonSlot();
                    postseasonSlotWinners[(int)league, (int)slot] = divisionSortedRecords[(int)division][0].Key; 
                    teamsWinPercentages[(int)league, (int)slot] = divisionSortedRecords[(int)division][0].Value.WinPercentage;   
                }
                postseasonSlotWinners[(int)league, 3] = sortedWildCardTeams[0].Key;   
                teamsWinPercentages[(int)league, 3] = sortedWildCardTeams[0].Value.WinPercentage;
                postseasonSlotWinners[(int)league, 4] = sortedWildCardTeams[1].Key;   
                teamsWinPercentages[(int)league, 4] = sortedWildCardTeams[1].Value.WinPercentage;
            }
        }
        
        /// <summary>
        /// Pool index kWildCardPerLeague - 1 is the last team holding a berth, and index
        /// kWildCardPerLeague is the first team outside. Each league therefore needs more
        /// non-leaders than berths. Games behind and clinching are measured against these two
        /// records.
        /// </summary>
        public List<List<StandingsEntry>> GenerateStandings(eLeague league) {
            List<List<KeyValuePair<eTeam, WinLossRecord>>> divisionSortedRecords;
            List<KeyValuePair<eTeam, WinLossRecord>> sortedWildCardTeams;
            GetLeagueRankings(league, out divisionSortedRecords, out sortedWildCardTeams);
            
            WinLossRecord worstWildCardLeaderRecord = sortedWildCardTeams[kWildCardPerLeague - 1].Value;
            WinLossRecord wildCardRunnerUpRecord = sortedWildCardTeams[kWildCardPerLeague].Value;
            
            List<List<StandingsEntry>> standings = new List<List<StandingsEntry>>();
            for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; ++division) {
                standings.Add(GenerateDivisionStandings(divisionSortedRecords[(int)division], worstWildCardLeaderRecord, wildCardRunnerUpRecord));
            }
            return standings;
        }
        
        /// <summary>
        /// Sorts each division best first, pools every team except each division's leader, and
        /// sorts the pool best first. Negating WinLossRecord.Compare gives the descending order
        /// that the index-0 lookups depend on; UserTeam is passed through to the comparison.
        /// </summary>
        private void GetLeagueRankings(eLeague league, out List<List<KeyValuePair<eTeam, WinLossRecord>>> sortedDivisions, out List<KeyValuePair<eTeam, WinLossRecord>> sortedWildCardTeams) {
        	sortedWildCardTeams = new List<KeyValuePair<eTeam, WinLossRecord>>();
        	sortedDivisions = new List<List<KeyValuePair<eTeam, WinLossRecord>>>();
            for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; ++division) {
                List<KeyValuePair<eTeam, WinLossRecord>> sortedDivision = GetSortedDivision(league, division);
                sortedDivisions.Add(sortedDivision);
                // Only add non-leaders (non-division-winners) to wildcard teams list;
                sortedWildCardTeams.AddRange(sortedDivision.GetRange(1, sortedDivision.Count - 1));
            }
            sortedWildCardTeams.Sort((firstPair, secondPair) => { return  -WinLossRecord.Compare(firstPair, secondPair, UserTeam); });
		}
        
        /// <summary>
        /// The team game count uses GetLength(false). The division's first two records decide
        /// whether the leader has clinched, so a division needs at least two teams.
        /// </summary>
        private List<StandingsEntry> GenerateDivisionStandings(List<KeyValuePair<eTeam, WinLossRecord>> divisionRecords, WinLossRecord worstWildCardLeaderRecord, WinLossRecord wildCardRunnerUpRecord) {
            
            int teamGamesCount = SeasonType.GetLength(false);
            List<StandingsEntry> standings = new List<StandingsEntry>();        
			WinLossRecord divisionLeaderRecord = divisionRecords[0].Value;
			WinLossRecord underDivisionLeaderRecord = divisionRecords[1].Value;

            bool divisionLeaderClinchedDivision = WinLossRecord.GetEliminationNumber(divisionLeaderRecord, underDivisionLeaderRecord, teamGamesCount) <= 0;

            foreach (KeyValuePair<eTeam, WinLossRecord> divisionPair in divisionRecords)
            {
                eTeam team = divisionPair.Key;
                WinLossRecord divisionRecord = divisionPair.Value;
                float gamesBehindDivision = WinLossRecord.GetGamesBehind(divisionLeaderRecord, divisionRecord);
                float gamesBehindWildCard = WinLossRecord.GetGamesBehind(worstWildCardLeaderRecord, divisionRecord);

                // The leader's elimination number against this team. It is the same test that
                // marks the leader clinched when applied to the runner-up; combined with
                // teamIsWildCardCompetitor, it yields Eliminated.
                bool teamClinchedDivision = WinLossRecord.GetEliminationNumber(divisionLeaderRecord, divisionRecord, teamGamesCount) <= 0;

				bool teamIsWildCardCompetitor = divisionRecord.CompareTo(worstWildCardLeaderRecord) <= 0 && WinLossRecord.GetEliminationNumber(worstWildCardLeaderRecord, divisionRecord, teamGamesCount) <= 0;
				
                // Only a row matching the leader's record, and only after the leader has clinched,
                // gets Division.
                bool teamIsDivisionLeader = divisionRecord == divisionLeaderRecord && divisionLeaderClinchedDivision;
                // A team holds a wild card when it ranks above the first team outside the berths
                // and its elimination number against that team is at most zero.
                bool teamIsWildCard = divisionRecord.CompareTo(wildCardRunnerUpRecord) > 0 && WinLossRecord.GetEliminationNumber(divisionRecord, wildCardRunnerUpRecord, teamGamesCount) <= 0;
                
                eClinchingStatus teamClinchingStatus;
                // Tests run in priority order and a team gets the first that matches: Division;
                // then DivisionOrWildCard when a wild card is held but the leader test has not
                // passed; then WildCard, Eliminated and None.
                if (teamIsDivisionLeader) {
                    teamClinchingStatus = eClinchingStatus.Division;
                }
                else if (teamIsWildCard && !teamClinchedDivision) {
                    teamClinchingStatus = eClinchingStatus.DivisionOrWildCard;
                }
                else if (teamIsWildCard) {
                    teamClinchingStatus = eClinchingStatus.WildCard;
                }
                else if (teamClinchedDivision && teamIsWildCardCompetitor) {
                    teamClinchingStatus = eClinchingStatus.Eliminated;
                }
                else {
                    teamClinchingStatus = eClinchingStatus.None;
                }
                
                StandingsEntry entry = new StandingsEntry(team, divisionRecord, gamesBehindDivision, gamesBehindWildCard, GetLastGamesResults(team), GetCurrentStreakLength(team), teamClinchingStatus);
                standings.Add(entry);
            }
            return standings;
        }

        /// <summary>
        /// Pairs each division team with its current record and sorts the pairs best first.
        /// </summary>
        private List<KeyValuePair<eTeam, WinLossRecord>> GetSortedDivision(eLeague league, eDivision division) {
            List<eTeam> divisionTeams = league.GetDivisionTeams(division);
            List<KeyValuePair<eTeam, WinLossRecord>> divisionRecords = new List<KeyValuePair<eTeam, WinLossRecord>>();
            foreach (eTeam team in divisionTeams) {
                divisionRecords.Add(new KeyValuePair<eTeam, WinLossRecord>(team, GetWinLossRecord(team)));
            }
            divisionRecords.Sort(( (firstPair, secondPair) => { return  - WinLossRecord.Compare(firstPair, secondPair, UserTeam); }) );
            return divisionRecords;
        }
    }
    
    /// <summary>
    /// A standings row fixed at construction. The recent-results array is ordered most recent
    /// first, as GetLastGamesResults builds it.
    /// </summary>
    public class StandingsEntry {
        private eTeam _team;
        private WinLossRecord _record;
        private float _gamesBehindDivision;
        private float _gamesBehindWildCard;
        private bool[] _lastGamesResults;
        private int _streakLength;
        private eClinchingStatus _clinchingStatus;
        
        public StandingsEntry(eTeam team, WinLossRecord record, float gamesBehindDivision, float gamesBehindWildCard, bool[] lastGamesResults, int streakLength, eClinchingStatus clinchingStatus) {
            _team = team;
            _record = record;
            _gamesBehindDivision = gamesBehindDivision;
            _gamesBehindWildCard = gamesBehindWildCard;
            _lastGamesResults = lastGamesResults;
            _streakLength = streakLength;
            _clinchingStatus = clinchingStatus;
        }
        
        public eTeam Team { get { return _team; } }
        public WinLossRecord Record { get { return _record; } }
        public float GamesBehindDivision { get { return _gamesBehindDivision; } }
        public float GamesBehindWildCard { get { return _gamesBehindWildCard; } }
        public int StreakLength { get { return _streakLength; } }
        public eClinchingStatus ClingchingStatus { get { return _clinchingStatus; } }
        
        public int LastGamesWins { get { return GetLastGamesResultsCount(true); } }
        public int LastGamesLosses { get { return GetLastGamesResultsCount(false); } }
        /// <summary>
        /// False when no games have been played.
        /// </summary>
        public bool LastGameResult { get { return _lastGamesResults.Length > 0 && _lastGamesResults[0]; } }
        
        private int GetLastGamesResultsCount(bool win) {
            int wins = 0;
            foreach(bool game in _lastGamesResults) if (game == win) wins++;
            return wins;
        }
        
        public override string ToString() {
            // The streak's W or L comes from the most recent result; a team with no results shows
            // L.
            return String.Format("{0}, {1}W-{2}L, {3}, {4} GB, {5} WCGB, {6}-{7} L10, {8}{9} STRK", Team, Record.Wins, Record.Losses, Record.WinPercentage, GamesBehindDivision, GamesBehindWildCard, LastGamesWins, LastGamesLosses, StreakLength, _lastGamesResults.Length > 0 && _lastGamesResults[0] ? "W" : "L");
		}
    }
}
