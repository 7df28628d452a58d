using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Central Hub for all information regarding CYVERA teams
    /// </summary>
    public class CYVERATeamsInfo : ScriptableObject
    {
        [SerializeField]
        private List<CYVERATeamInfo> _teamInfo;

        //Should be only called once on game setup
        public void Init(List<CYVERATeamInfo> teamInfo)
        {
            _teamInfo = teamInfo;
        }

        public CYVERATeamInfo GetCYVERATeamInfo(eTeam team)
        {
            // _teamInfo must be ordered by eTeam value, since the enum value is the index. An
            // unset list or a short list throws.
            return _teamInfo[(int)team];
        }
    }
}
