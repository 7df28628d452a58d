using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A collection of all the teams, RBI metadata only (no CYVERA data)
    /// </summary>
    public class RBITeamList : ScriptableObject
    {
        [SerializeField]
        private List<RBITeam> _RBITeams;
        
        public RBITeam GetTeam(eTeam team)
        {
            // The list must be ordered by eTeam value, since the enum value is the index.
            return _RBITeams[(int)team];
        }
    }
}
