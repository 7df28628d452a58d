/*
 * Collects, in enum order, every team from Arizona up to but not including NormalTeamCount whose
 * league and division both match, reading each team's info from the simulation data manager.
 */
using System.Collections.Generic;

namespace Game
{
    public static class LeagueExt
    {
        public static List<eTeam> GetDivisionTeams(this eLeague league, eDivision division)
        {
            List<eTeam> teams = new List<eTeam>();
            for (eTeam team = eTeam.Arizona; team < eTeam.NormalTeamCount; team++)
            {
                if (team.GetLeague() == league && team.GetDivision() == division)
                {
                    teams.Add(team);
                }
            }

            return teams;
        }
    }
}
