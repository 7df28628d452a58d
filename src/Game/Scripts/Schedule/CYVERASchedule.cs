/*
 * Unity asset holding three league schedules, one for each season length, and filtering a chosen
 * schedule down to the games of a single team.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A schedule of games throughout the season.
    /// </summary>
    public class CYVERASchedule : ScriptableObject
    {
        [SerializeField]
        private List<GameSchedule> _fullShedule;

        [SerializeField]
        private List<GameSchedule> _halfSchedule;

        [SerializeField]
        private List<GameSchedule> _shortSchedule;

        /// <summary>
        /// Returns the stored list itself, so changes a caller makes alter the asset's data; a
        /// season type outside the three cases gives null.
        /// </summary>
        public List<GameSchedule> GetLeagueSchedule(eSeasonType seasonType)
        {
            switch (seasonType)
            {
                case eSeasonType.Full:
                    return _fullShedule;
                case eSeasonType.Half:
                    return _halfSchedule;
                case eSeasonType.Short:
                    return _shortSchedule;
            }

            return null;
        }

        public List<GameSchedule> GenerateGameSchedule(eTeam team, eSeasonType seasonType, bool includeAllStarGame)
        {
            // A null schedule from GetLeagueSchedule makes the foreach below throw.
            List<GameSchedule> fullSchedule = GetLeagueSchedule(seasonType);
            // GetLength(true) only presizes the list; it does not cap how many games are added.
            List<GameSchedule> teamSchedule = new List<GameSchedule>(seasonType.GetLength(true));

            foreach (GameSchedule gameSchedule in fullSchedule)
            {
                // && binds tighter than ||, so an all-star game is added only when
                // includeAllStarGame is set, while a game with the team at home or away is always
                // added.
                if (includeAllStarGame && gameSchedule.IsAllStarGame || gameSchedule.HomeTeam == team || gameSchedule.AwayTeam == team)
                {
                    teamSchedule.Add(gameSchedule);
                }
            }

            return teamSchedule;
        }
    }
}
