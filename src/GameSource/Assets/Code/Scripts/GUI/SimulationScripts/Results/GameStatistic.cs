namespace Game {
	/// <summary> Game statistic based from the overall performance from a team in a game. 
	/// This consists of various data fetched from a series of innings for a game. </summary>
	public class GameStatistic {
		public eTeam HomeTeam;
		public eTeam AwayTeam;

		/// <summary>
		/// These slots start null and stay null until the matching setter runs, so the getters can
		/// return null.
		/// </summary>
		private PitchingResults HomeTeamPitchingResults;
		private PitchingResults AwayTeamPitchingResults;
		private BattingResults HomeTeamBattingResults;
		private BattingResults AwayTeamBattingResults;

		/// <summary> Gets the game score. </summary>
		/// <value> The score. </value>
		public GameScore Score { get; set; }

		/// <summary> True if user team has been eliminated from postseason. </summary>
		/// <value> True if user team has been eliminated, false otherwise. </value>
		public bool UserEliminatedFromPostseason { get; set; }

		/// <summary> Get pitching statistics for a game side. </summary>
		/// <param name="teamSide"> Team side to evaluate. </param>
		/// <returns> The pitching result. </returns>
		public PitchingResults GetPitchingResult(TeamSide teamSide) {
			// Any TeamSide other than Home reads the away slot.
			return teamSide == TeamSide.Home ? HomeTeamPitchingResults : AwayTeamPitchingResults;
		}

		/// <summary> Sets pitching statistics for a game side. </summary>
		/// <param name="teamSide"> Team side. </param>
		/// <param name="result"> Result. </param>
		public void SetPitchingResult(TeamSide teamSide, PitchingResults result) {
			// Same mapping as the getters: anything not Home writes the away slot. The object is
			// stored as given, so later Add or IncreaseStat calls on it show up here.
			if (teamSide == TeamSide.Home) {
				HomeTeamPitchingResults = result;
			}
			else {
				AwayTeamPitchingResults = result;
			}
		}

		/// <summary> Get batting statistics for a game side. </summary>
		/// <param name="teamSide"> Team side to evaluate. </param>
		/// <returns> The batting result. </returns>
		public BattingResults GetBattingResult(TeamSide teamSide) {
			return teamSide == TeamSide.Home ? HomeTeamBattingResults : AwayTeamBattingResults;
		}

		/// <summary> Sets batting statistics for a game side. </summary>
		/// <param name="teamSide"> Team side. </param>
		/// <param name="result"> Result. </param>
		public void SetBattingResult(TeamSide teamSide, BattingResults result) {
			if (teamSide == TeamSide.Home) {
				HomeTeamBattingResults = result;
			}
			else {
				AwayTeamBattingResults = result;
			}
		}
	}
}
