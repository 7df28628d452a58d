/*
 * Unity asset holding five lists of player statistics, each entry keyed by player id. Init copies
 * the lists into dictionaries, and it must run before any getter because the dictionaries start
 * null. Every pitcher shares one generic batting entry, while pitching and displayed pitching
 * stats exist only for pitchers and come back null for other positions. Getters index the
 * dictionaries directly, so a missing id throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class RBIPlayerStatsList : ScriptableObject
    {
        //first stats are for all players. unique stats are for pitchers
        [SerializeField]
        List<BattingStats> BattingStatsList;
        [SerializeField]
        List<PitchingStats> PitchingStatsList;
        [SerializeField]
        List<FieldingStats> FieldingStatsList;
        [SerializeField]
        List<DisplayedBattingStats> DisplayedBattingStatsList;
        [SerializeField]
        List<DisplayedPitchingStats> DisplayedPitchingStatsList;

        Dictionary<int, BattingStats> _battingStatsDict;
        Dictionary<int, PitchingStats> _pitchingStatsDict;
        Dictionary<int, FieldingStats> _fieldingStatsDict;
        Dictionary<int, DisplayedBattingStats> _displayedBattingStatsDict;
        Dictionary<int, DisplayedPitchingStats> _displayedPitchingStatsDict;

        /// <summary>
        /// The id of the batting entry shared by every pitcher; the batting list must contain an
        /// entry with this id, or batting lookups for pitchers throw.
        /// </summary>
        public const int kGenericPitcherBattingStatsId = 999999;

        /// <summary>
        /// Rebuilds every dictionary from its list; if an id repeats, the later list entry wins,
        /// because the indexer overwrites rather than throwing.
        /// </summary>
        public void Init()
        {
            _battingStatsDict = new Dictionary<int, BattingStats>();
            foreach (var player in BattingStatsList)
            {
                _battingStatsDict[player.Id] = player;
            }
            _pitchingStatsDict = new Dictionary<int, PitchingStats>();
            foreach (var player in PitchingStatsList)
            {
                _pitchingStatsDict[player.Id] = player;
            }
            _fieldingStatsDict = new Dictionary<int, FieldingStats>();
            foreach (var player in FieldingStatsList)
            {
                _fieldingStatsDict[player.Id] = player;
            }
            _displayedBattingStatsDict = new Dictionary<int, DisplayedBattingStats>();
            foreach (var player in DisplayedBattingStatsList)
            {
                _displayedBattingStatsDict[player.Id] = player;
            }
            _displayedPitchingStatsDict = new Dictionary<int, DisplayedPitchingStats>();
            foreach (var player in DisplayedPitchingStatsList)
            {
                _displayedPitchingStatsDict[player.Id] = player;
            }
        }

        /// <summary>
        /// For example, a pitcher with id 42 gets the entry with id 999999, while a non-pitcher
        /// with id 42 gets entry 42.
        /// </summary>
        public BattingStats GetBattingStats(int playerId, eRBITeamPosition position)
        {
            //For pitchers, return generic batting stats
            if (position.IsPitcher())
            {
                return _battingStatsDict[kGenericPitcherBattingStatsId];
            }
            else
            {
                return _battingStatsDict[playerId];
            }
        }

        /// <summary>
        /// Returns null for non-pitchers without touching the dictionary, so only pitchers need a
        /// pitching entry.
        /// </summary>
        public PitchingStats GetPitchingStats(int playerId, eRBITeamPosition position)
        {
            if (position.IsPitcher())
            {
                return _pitchingStatsDict[playerId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Has no position check, so every player needs a fielding entry.
        /// </summary>
        public FieldingStats GetFieldingStats(int playerId)
        {
            return _fieldingStatsDict[playerId];
        }

        /// <summary>
        /// Unlike GetBattingStats, this gives pitchers their own displayed batting entry rather
        /// than the generic one, so pitchers need an entry here as well.
        /// </summary>
        public DisplayedBattingStats GetDisplayedBattingStats(int playerId)
        {
            return _displayedBattingStatsDict[playerId];
        }

        /// <summary>
        /// Follows the GetPitchingStats pattern: non-pitchers get null, and pitchers must have a
        /// displayed pitching entry.
        /// </summary>
        public DisplayedPitchingStats GetDisplayedPitchingStats(int playerId, eRBITeamPosition position)
        {
            if (position.IsPitcher())
            {
                return _displayedPitchingStatsDict[playerId];
            }
            else
            {
                return null;
            }
        }
    }
}
