using System.Collections.Generic;
using UnityEngine;

namespace Game {
	/// <summary> Structure that holds the data for a team. </summary>
	[System.Serializable]
	public class RBITeam {
		public const int kNotInLineupPosition = -1;

		[SerializeField]
		private PlayerList _RBIPlayerList;
		[SerializeField]
		private eOffensePosition[] _AL_Lineup;
		[SerializeField]
		private eOffensePosition[] _NL_Lineup;

		public PlayerList RBIPlayerList {
			get {
				return _RBIPlayerList;
			}
		}

		/// <summary> Gets the starting Lineup. </summary>
		/// <param name="useDH"> True if the lineup should include a DH, false otherwise. </param>
		public eOffensePosition[] GetStartingLineup(bool useDH) {
			// True selects the AL lineup with a DH, false the NL lineup. The stored array is
			// returned, not a copy.
			return useDH ? _AL_Lineup : _NL_Lineup;
		}

		[System.Serializable]
		public class PlayerList {
			[SerializeField]
			private List<PositionPlayerList> _positionPlayerLists;

			/// <summary> Get the list of players for the requested team position. </summary>
			/// <param name="teamPosition"> The team position to request. </param>
			/// <returns> The list of players for the specified position. </returns>
			public List<int> GetPlayers(eRBITeamPosition teamPosition) {
				// The entry at (int)teamPosition must belong to that position, so the serialized
				// list order has to follow eRBITeamPosition. An index past the end throws. The
				// stored list is returned, so edits change the team data.
				return _positionPlayerLists[(int)teamPosition].PlayerIds;
			}

			[System.Serializable]
			private class PositionPlayerList {
				public List<int> PlayerIds;
			}
		}
	}
}
