/*
 * Tracks one team's lineup during a game: the player in each batting slot, the pitchers used in
 * order, who remains on the bench and in the bullpen, and each player's batting, pitching and
 * fielding stats. The constructor sorts the RBITeam roster into starting batters, bullpen pitchers
 * and bench players. Replacement calls then append new entries, so the last entry in each list is
 * the current player and earlier entries keep their stats. In an online game, stat increases are
 * sent to the other peers unless this instance is an observer, and every increase raises an event
 * for listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
	public class LineupCard
	{
		/// <summary>
		/// Maps each batting order index to the offensive position whose list in _usedBatters holds
		/// the players for that slot.
		/// </summary>
		private readonly eOffensePosition[] _battingLineup;
		/// <summary>
		/// Holds one list per eOffensePosition in order of appearance; the last entry is the player
		/// currently at that position.
		/// </summary>
		private List<List<BatterEntry>> _usedBatters;
		/// <summary>
		/// Pitchers in order of entry, and empty after construction. GetCurrentPitcherEntry throws
		/// until ReplacePitcher has added one.
		/// </summary>
		private List<PitcherEntry> _usedPitchers;
		/// <summary>
		/// Players still available to come in; ReplaceBatter removes a player from this list when
		/// he is used.
		/// </summary>
		private List<PlayerData> _bench;
		private List<PlayerData> _bullpen;
		private bool _useDesignatedHitter;
		/// <summary>
		/// Set when a non-pitcher takes the pitcher's batting slot without a DH, leaving no current
		/// pitcher until the next ReplacePitcher.
		/// </summary>
		private bool _lastPitcherRemoved;

		/// <summary>
		/// The events start with empty delegates so they can be raised without a null check.
		/// </summary>
		public event Action<BatterEntry, BattingResults.CumulativeStats, int> OnBattingStatUpdate = delegate { };
		public event Action<PitcherEntry, PitchingResults.CumulativeStats, int> OnPitchingStatUpdate = delegate { };
		public event Action<PlayerEntry, FieldingResults.CumulativeStats, int> OnFieldingStatUpdate = delegate { };

		public LineupCard(RBITeam team, bool useDesignatedHitter, eRosterType rosterType)
		{
			_battingLineup = team.GetStartingLineup(useDesignatedHitter);
			_useDesignatedHitter = useDesignatedHitter;
			_lastPitcherRemoved = false;
			AllBenchPlayers = new List<PlayerData>();
			AllPitchers = new List<PlayerData>();
			StartingPitchers = new List<PlayerData>();
			_bench = new List<PlayerData>();
			_bullpen = new List<PlayerData>();
			_usedBatters = new List<List<BatterEntry>>();
			// A list is created for every offensive position so that indexing by position never
			// hits a missing list.
			for (int i = 0; i < (int) eOffensePosition.Count; ++i)
				_usedBatters.Add(new List<BatterEntry>());
			_usedPitchers = new List<PitcherEntry>();

			RBITeam.PlayerList rbiPlayerList = team.RBIPlayerList;
			for (eRBITeamPosition teamPosition = eRBITeamPosition.StartingPitcher; teamPosition < eRBITeamPosition.Count; ++teamPosition)
			{
				int[] playerIds = rbiPlayerList.GetPlayers(teamPosition).ToArray();
				for (int i = 0; i < playerIds.Length; ++i)
				{
					int playerId = playerIds[i];
					PlayerData playerData = GetPlayerDataFromPlayerID(playerId, rosterType);
					// With useDesignatedHitter false, a DesignatedHitter entry is neither a
					// starter nor a pitcher, so it goes to the bench. With it true, that player
					// starts in the PitcherOrDH slot.
					if (teamPosition.IsStarter(_useDesignatedHitter))
					{
						eOffensePosition offensePosition = teamPosition.GetStartingOffensivePosition(_useDesignatedHitter);
						_usedBatters[(int)offensePosition].Add(new BatterEntry(playerData));
					}
					else if (teamPosition.IsPitcher())
					{
						// Starting and relief pitchers both go to the bullpen; none of them is
						// entered into _usedPitchers here.
						_bullpen.Add(playerData);
					}
					else
					{
						_bench.Add(playerData);
					}
				}
			}

			// The All lists are copies taken at construction and do not shrink as players are
			// used.
			AllBenchPlayers.AddRange(_bench);
			AllPitchers.AddRange(_bullpen);

            foreach (var playerData in _bullpen)
            {
                // StartingPitchers is the part of the bullpen whose natural position is starting
                // pitcher.
                if (playerData.NaturalPosition == eRBITeamPosition.StartingPitcher)
                    StartingPitchers.Add(playerData);
            }
		}

		#region Properties

		public List<List<BatterEntry>> UsedBatters { get { return _usedBatters; } }

		public List<PitcherEntry> UsedPitchers { get { return _usedPitchers; } }

		public List<PlayerData> AllBenchPlayers { get; private set; }

		public List<PlayerData> AllPitchers { get; private set; }

		public List<PlayerData> StartingPitchers { get; private set; }

		#endregion

		#region Pitcher Replacement

		public bool IsPitcherReplacementAllowed()
		{
			return _bullpen.Count > 0;
		}

		public void ReplacePitcher(PlayerData replacementPitcher)
		{
			// The replacement is removed from the bullpen if present; a pitcher not found there is
			// still entered.
			bool found = _bullpen.Remove(replacementPitcher);

			PitcherEntry pitcherEntry = new PitcherEntry(replacementPitcher);
			_usedPitchers.Add(pitcherEntry);

			// Without a DH the pitcher also bats. The new pitcher therefore takes the PitcherOrDH
			// batting slot, reusing the pitcher entry's GamePlayerData, and becomes the current
			// pitcher again.
			if (!_useDesignatedHitter)
			{
				ReplaceBatter(eOffensePosition.PitcherOrDH, replacementPitcher, true, pitcherEntry.GameData);
				_lastPitcherRemoved = false;
			}
		}

		#endregion

		#region Batter Replacement

		public bool IsBatterReplacementAllowed(int battingPosition)
		{
			ValidateBattingPosition(battingPosition);
			eOffensePosition offensePosition = _battingLineup[battingPosition];
			// Without a DH, the pitcher's slot also needs someone left in the bullpen, because
			// batting someone else there removes the current pitcher. Every slot also needs a
			// non-empty bench.
			bool isPitcher = offensePosition == eOffensePosition.PitcherOrDH && !_useDesignatedHitter;
			if (isPitcher && !IsPitcherReplacementAllowed())
			{
				return false;
			}
			// If bench, enable replacement from bench
			return _bench.Count > 0;
		}

		public void ReplaceBatter(int battingPosition, PlayerData replacementBatter)
		{
			ValidateBattingPosition(battingPosition);
            ReplaceBatter(_battingLineup[battingPosition], replacementBatter, false, null);
		}

		private void ReplaceBatter(eOffensePosition offensivePosition, PlayerData replacementBatter, bool replacementIsPitcher, GamePlayerData pitcherData)
		{
			bool isPitcher = offensivePosition == eOffensePosition.PitcherOrDH && !_useDesignatedHitter;
			// A bench player batting for the pitcher without a DH leaves the team with no current
			// pitcher.
			if (isPitcher && !replacementIsPitcher)
			{
				_lastPitcherRemoved = true;
			}

			if (!replacementIsPitcher)
			{
				// Only bench players are taken from the bench; a pitcher comes through
				// ReplacePitcher, which takes him from the bullpen.
				bool found = _bench.Remove(replacementBatter);
			}

			// A pitcher's batter entry wraps the same GamePlayerData as his pitcher entry, while a
			// bench player gets new game data.
			_usedBatters[(int) offensivePosition].Add(replacementIsPitcher ? new BatterEntry(pitcherData) : new BatterEntry(replacementBatter));
		}

		#endregion

		#region Lineup Card Groups

		public BatterEntry GetCurrentBatterEntry(int battingPosition)
		{
			ValidateBattingPosition(battingPosition);
			return GetCurrentBatterEntry(_battingLineup[battingPosition]);
		}

		private BatterEntry GetCurrentBatterEntry(eOffensePosition offensePosition)
		{
			List<BatterEntry> batterList = _usedBatters[(int) offensePosition];
			// This throws on an empty list. For example, without a DH the PitcherOrDH list stays
			// empty until ReplacePitcher fills it.
			return batterList[batterList.Count - 1];
		}

		public PitcherEntry GetCurrentPitcherEntry()
		{
			// Null here means the pitcher was batted for, and no new pitcher has been entered yet.
			if (_lastPitcherRemoved)
				return null;

			return _usedPitchers[_usedPitchers.Count - 1];
		}

		public PlayerEntry GetCurrentFielderEntry(eDefensePosition defensePosition)
		{
			// The pitcher is looked up in the pitcher list. Every other fielder is found through
			// the offense position with the same numeric value.
			if (defensePosition == eDefensePosition.ke_Pitcher)
			{
				return GetCurrentPitcherEntry();
			}

			return GetCurrentBatterEntry(defensePosition.GetOffensePosition());
		}

		public List<PlayerData> GetAvailablePitchers()
		{
			// Returns the live list, so callers see later removals, and any change they make
			// alters this card.
			return _bullpen;
		}

		public List<PlayerData> GetAvailableBatters()
		{
			return _bench;
		}
		#endregion

		private void ValidateBattingPosition(int battingPosition)
		{
		}

		#region Lineup Card Data

		private PlayerData GetPlayerDataFromPlayerID(int playerId, eRosterType rosterType)
		{
			return ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerId);
		}
		#endregion

		#region Stats

		public BattingResults GetBattingResultsFromPlayerId(int playerId)
		{
			// Positions are scanned in enum order and the first matching entry is returned, so a
			// player with several entries resolves to the first one found.
			foreach (var list in _usedBatters)
			{
				foreach (var entry in list)
				{
					if (playerId == entry.PlayerData.Id)
					{
						return entry.BattingResults;
					}
				}
			}
			return null;
		}

		public BattingResults GetTotalBattingResults()
		{
			// The total covers every batter entry, including players who were later replaced.
			BattingResults results = new BattingResults();
			foreach (var list in _usedBatters)
			{
				foreach (var entry in list)
				{
					results.Add(entry.BattingResults);
				}
			}
			return results;
		}

		public PitchingResults GetPitchingResultsFromPlayerId(int playerId)
		{
			foreach (var entry in _usedPitchers)
			{
				if (playerId == entry.PlayerData.Id)
				{
					return entry.PitchingResults;
				}
			}
			return null;
		}

		public PitchingResults GetTotalPitchingResults()
		{
			PitchingResults results = new PitchingResults();
			foreach (var entry in _usedPitchers)
			{
				results.Add(entry.PitchingResults);
			}
			return results;
		}

		public FieldingResults GetTotalFieldingResults()
		{
			FieldingResults results = new FieldingResults();
			// Each entry owns its own FieldingResults, so a pitcher who also has a batter entry
			// contributes from both.
			foreach (var entry in _usedPitchers)
			{
				results.Add(entry.FieldingResults);
			}
			foreach (var entrylist in _usedBatters)
			{
				foreach (var entry in entrylist)
				{
					results.Add(entry.FieldingResults);
				}
			}
			return results;
		}

		public void IncreaseBattingStat(BatterEntry entry, BattingResults.CumulativeStats stat, int qty)
		{
			// Only the player id, the stat as an int and the quantity are sent to the other peers.
			// The local stat is updated in every case, and subscribers are notified afterwards.
			if (MultiplayerManager.IsOnlineGame)
			{
				BallGameModel baseBallGameModel = ManagerSingleton<BallGameModel>.Instance;
				if (!baseBallGameModel.IsNetworkObserver)
                    baseBallGameModel.networkView.RPC("RPC_LineupCard_IncreaseBattingStat", RPCMode.Others, entry.GameData.PlayerData.Id, (int)stat, qty);
			}

			entry.BattingResults.IncreaseStat(stat, qty);
			OnBattingStatUpdate(entry, stat, qty);
		}

		public void IncreasePitchingStat(PitcherEntry entry, PitchingResults.CumulativeStats stat, int qty)
		{
			if (MultiplayerManager.IsOnlineGame)
			{
				BallGameModel baseBallGameModel = ManagerSingleton<BallGameModel>.Instance;
				if (!baseBallGameModel.IsNetworkObserver)
					baseBallGameModel.networkView.RPC("RPC_LineupCard_IncreasePitchingStat", RPCMode.Others, entry.GameData.PlayerData.Id, (int)stat, qty);
			}
			entry.PitchingResults.IncreaseStat(stat, qty);
			OnPitchingStatUpdate(entry, stat, qty);
		}

		public void IncreaseFieldingStat(PlayerEntry entry, FieldingResults.CumulativeStats stat, int qty)
		{
			if (MultiplayerManager.IsOnlineGame)
			{
				BallGameModel baseBallGameModel = ManagerSingleton<BallGameModel>.Instance;
				if (!baseBallGameModel.IsNetworkObserver)
					baseBallGameModel.networkView.RPC("RPC_LineupCard_IncreaseFieldingStat", RPCMode.Others, entry.GameData.PlayerData.Id, (int)stat, qty);
			}
			entry.FieldingResults.IncreaseStat(stat, qty);
			OnFieldingStatUpdate(entry, stat, qty);
		}
		#endregion

		public BatterEntry GetBatterEntryByPlayerId(int playerId)
		{
			foreach (var list in _usedBatters)
			{
				foreach (var entry in list)
				{
					// The id is read through GameData, so a pitcher's batter entry matches under
					// the same id as his pitcher entry.
					if (entry.GameData.PlayerData.Id == playerId)
					{
						return entry;
					}
				}
			}
			return null;
		}

		public PitcherEntry GetPitcherEntryByPlayerId(int playerId)
		{
			foreach (var entry in _usedPitchers)
			{
				if (entry.GameData.PlayerData.Id == playerId)
				{
					return entry;
				}
			}
			return null;
		}

		/// <summary>
		/// Base class for batter and pitcher entries. One constructor wraps existing game data so
		/// that two entries can share it; the other creates new game data from the player.
		/// </summary>
		public abstract class PlayerEntry
		{
			public PlayerEntry(GamePlayerData gamePlayerData)
			{
				GameData = gamePlayerData;
				FieldingResults = new FieldingResults();
			}

			public PlayerEntry(PlayerData playerData)
			{
				GameData = new GamePlayerData(playerData);
				FieldingResults = new FieldingResults();
			}

			public GamePlayerData GameData { get; private set; }

			public  FieldingResults FieldingResults { get; private set; }

			public PlayerData PlayerData { get { return GameData.PlayerData; } }
			
		}

		public class BatterEntry : PlayerEntry
		{
			public BatterEntry(PlayerData playerData) : base(playerData)
			{
				BattingResults = new BattingResults();
			}

			public BatterEntry(GamePlayerData gamePlayerData) : base(gamePlayerData)
			{
				BattingResults = new BattingResults();
			}

			public BattingResults BattingResults { get; private set; }
		}

		public class PitcherEntry : PlayerEntry
		{
			public PitcherEntry(PlayerData playerData) : base(playerData)
			{
				PitchingResults = new PitchingResults();
			}

			public PitchingResults PitchingResults { get; private set; }
		}
	}
}
