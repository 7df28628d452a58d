using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The reason player info is separated like this is so we can swap out stats.
    /// This is the object you acquire to get "everything" about a player.
    /// </summary>
    public class RBIPlayerList : ScriptableObject
    {
        [SerializeField]
        List<PlayerData> _playerList = new List<PlayerData>();
        Dictionary<int, PlayerData> _playerDict;
        RBIPlayerStatsList _playerStatsList;

        /// <summary>
        /// Rebuilds the id lookup from the serialized list; a repeated Id keeps the last entry.
        /// </summary>
        public void Init()
        {
            _playerDict = new Dictionary<int, PlayerData>();
            foreach (var player in _playerList)
            {
                _playerDict[player.Id] = player;
            }
        }

        /// <summary>
        /// GetPlayer needs both the dictionary and the stats list, so this overload must run first.
        /// </summary>
        public void Init(RBIPlayerStatsList playerStatsList)
        {
            Init();
            _playerStatsList = playerStatsList;
        }

        public PlayerData GetPlayer(int id)
        {
            // An unknown id throws KeyNotFoundException. Stats are chosen by natural position, so
            // the pitching entries are null for non-pitchers.
            PlayerData player = _playerDict[id];
            eRBITeamPosition position = player.NaturalPosition;
            player.PitchingStats = _playerStatsList.GetPitchingStats(id, position);
            player.BattingStats = _playerStatsList.GetBattingStats(id, position);
            player.FieldingStats = _playerStatsList.GetFieldingStats(id);
            player.DisplayedBattingStats = _playerStatsList.GetDisplayedBattingStats(id);
            player.DisplayedPitchingStats = _playerStatsList.GetDisplayedPitchingStats(id, position);
            return player;
        }
    }
}
