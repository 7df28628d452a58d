/*
 * Holds the pre-game choices for a two-sided game: a team, lineup card and uniform per side, the
 * users on each side, the game mode, the inning count and whether it is a day game. Each pair is
 * stored in an array of length two, indexed by casting TeamSide or PlayingUser to int, so only
 * values 0 and 1 are valid. SetTeam builds a fresh LineupCard from simulation data. SetUser
 * records one user under both a side and a playing slot, which lets GetTeamSide map the slot back
 * to a side. SetDayTime reads GameMode, so the mode must be set first.
 */
using Game.SaveGame;
using GameFramework;

namespace Game
{
    public class GameSetup
    {
        public const int kDefaultNbInnings = 9;

        /// <summary>
        /// Per-side arrays indexed by (int)TeamSide; any index other than 0 or 1 throws.
        /// </summary>
        private readonly eTeam[] _teams;
        private readonly LineupCard[] _lineupCards;
        private readonly eUniform[] _uniforms;
        private readonly User[] _users;
        /// <summary>
        /// Indexed by (int)PlayingUser and filled with the same User references as _users, so
        /// GetTeamSide can match a slot to a side.
        /// </summary>
        private readonly User[] _playingUsers;

        /// <summary>
        /// Written by SetDayTime according to the game mode.
        /// </summary>
        private bool _dayGame;

        public GameSetup()
        {
            _teams = new eTeam[2];
            _lineupCards = new LineupCard[2];
            _uniforms = new eUniform[2];
            _users = new User[2];
            _playingUsers = new User[2];
            GameMode = eGameMode.None;
            NbInnings = kDefaultNbInnings;
        }

        public eRosterType RosterType { get; private set; }

        public eGameMode GameMode { get; set; }

        public int NbInnings { get; set; }

        /// <summary>
        /// After this, GetLineupCard returns null for both sides until SetTeam is called again.
        /// </summary>
        public void ClearLineUp()
        {
            for (int i = 0; i < 2; i ++)
            {
                _lineupCards[i] = null;
            }
        }

        public eTeam GetTeam(TeamSide side)
        {
            return _teams[(int)side];
        }

        public eTeam GetTeamFromPlayingUser(PlayingUser playingUser)
        {
            return _teams[(int)GetTeamSide(playingUser)];
        }

        public LineupCard GetLineupCard(TeamSide side)
        {
            return _lineupCards[(int)side];
        }

        public void SetTeam(TeamSide side, eTeam team, eRosterType rosterType, bool useDH)
        {
            _teams[(int)side] = team;
            // Both sides share this single value, so the last SetTeam call decides the roster type
            // for the whole game.
            RosterType = rosterType;
            RBITeam rbiTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(team, rosterType);
            // A new card replaces any earlier one for this side, which resets its used batters,
            // pitchers and stats.
            _lineupCards[(int)side] = new LineupCard(rbiTeam, useDH, rosterType);
        }

        public bool IsDayTime()
        {
            return true;
        }

        public void SetDayTime(bool dayGame = true)
        {
            // Modes not listed here leave _dayGame unchanged.
            switch (GameMode)
            {
                case eGameMode.Exhibition:
                case eGameMode.Ranked:
                case eGameMode.Friendly:
                case eGameMode.Demo:
                    // The result is a coin flip where a draw above 0.5 gives a day game: a draw of
                    // 0.73 gives day, and exactly 0.5 gives night.
                    _dayGame = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat() > 0.5f;
                    break;
                case eGameMode.Season:
                    // During an unfinished season the caller's flag is used. Once the season is
                    // completed, the choice comes from the level of the user's postseason series.
                    if (!ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Completed)
                    {
                        _dayGame = dayGame;
                    }
                    else
                    {
                        _dayGame = PostSeasonDayGameEvaluation(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason.GetUserSeries().Level);
                    }
                    break;
                case eGameMode.Postseason:
                    _dayGame = PostSeasonDayGameEvaluation(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries().Level);
                    break;
            }
        }

        private bool PostSeasonDayGameEvaluation(ePostseasonLevel level)
        {
            // Any level not listed keeps the default of a day game.
            bool dayGame = true;
            SimulationRandom simulationRandom = ManagerSingleton<SimulationManager>.Instance.RandomGenerator;

            // Wild card and World Series games are never day games. Division and championship
            // series draw a value, and a value below 0.5 gives day.
            switch (level)
            {
                case ePostseasonLevel.WildCardSeries:
                    dayGame = false;
                    break;
                case ePostseasonLevel.DivisionSeries:
                    dayGame = simulationRandom.NextGlobalFloat() < 0.5f;
                    break;
                case ePostseasonLevel.ChampionshipSeries:
                    dayGame = simulationRandom.NextGlobalFloat() < 0.5f;
                    break;
                case ePostseasonLevel.WorldSeries:
                    dayGame = false;
                    break;
            }

            return dayGame;
        }

        public eUniform GetUniform(TeamSide side)
        {
            return _uniforms[(int)side];
        }

        public void SetUniform(TeamSide side, eUniform uniform)
        {
            _uniforms[(int)side] = uniform;
        }

        public User GetUser(TeamSide side)
        {
            return _users[(int)side];
        }

        public User GetUser(PlayingUser playingUser)
        {
            return _playingUsers[(int)playingUser];
        }

        public TeamSide GetTeamSide(PlayingUser playingUser)
        {
            User user = _playingUsers[(int)playingUser];
            // Index 0 of _users is treated as the home side. Any slot whose user differs from it
            // resolves to Away, including an unset slot while a home user is set.
            return (_users[0] == user) ? TeamSide.Home : TeamSide.Away;
        }

        /// <summary>
        /// A user is written to both arrays so that GetUser by side, GetUser by slot and
        /// GetTeamSide stay consistent.
        /// </summary>
        public void SetUser(TeamSide side, PlayingUser playingUser, User user)
        {
            _users[(int)side] = user;
            _playingUsers[(int)playingUser] = user;
        }

        public User GetUserDefense()
        {
            // The ball game model supplies the side currently fielding, and that side's user is
            // returned.
            return GetUser(ManagerSingleton<BallGameModel>.Instance.GetDefenseSide());
        }

        public User GetUserOffense()
        {
            return GetUser(ManagerSingleton<BallGameModel>.Instance.GetOffenseSide());
        }
    }
}
