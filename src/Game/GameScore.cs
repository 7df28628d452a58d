/*
 * Keeps both teams' scores: runs per inning in growable lists, run totals rebuilt from those
 * lists, and hit and error counters. Every array is indexed by the TeamSide value and has two
 * slots. Each change raises an event that starts with an empty handler, so raising it needs no
 * null check. The copy constructor copies all arrays and lists into new ones but not the event
 * subscribers. Reset replaces the arrays and keeps the subscribers.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameScore
    {
        private int[] _totalRuns;
        private List<int>[] _inningRuns;
        private uint[] _totalHits;
        private uint[] _totalErrors;

        public event Action<uint, TeamSide> OnUpdatedInningRuns = delegate { };
        public event Action<TeamSide> OnUpdatedHits = delegate { };
        public event Action<TeamSide> OnUpdatedErrors = delegate { };

        public GameScore()
        {
            Reset();
        }

        /// <summary>
        /// Copies hits and errors for exactly two sides, matching the size Reset gives every array.
        /// </summary>
        public GameScore(GameScore score)
        {
            _totalRuns = new int[score._totalRuns.Length];
            for (int i = 0; i < score._totalRuns.Length; ++i)
                _totalRuns[i] = score._totalRuns[i];

            _inningRuns = new List<int>[score._inningRuns.Length];
            for (int i = 0; i < score._inningRuns.Length; ++i)
            {
                List<int> innings = score._inningRuns[i];
                List<int> inningRuns = new List<int>();
                foreach (int inning in innings)
                {
                    inningRuns.Add(inning);
                }
                _inningRuns[i] = inningRuns;
            }

            _totalHits = new uint[2];
            _totalErrors = new uint[2];
            for (int i = 0; i < 2; ++i)
            {
                _totalHits[i] = score._totalHits[i];
                _totalErrors[i] = score._totalErrors[i];
            }
        }

        public void Reset()
        {
            _totalRuns = new int[2];
            _inningRuns = new List<int>[2];
            _totalHits = new uint[2];
            _totalErrors = new uint[2];

            for (int i = 0; i < 2; ++i)
            {
                _totalRuns[i] = 0;
                _inningRuns[i] = new List<int>();
            }
        }

        public int GetTotalTeamRuns(TeamSide ae_Side)
        {
            return _totalRuns[(int)ae_Side];
        }

        /// <summary>
        /// Sums innings 0 through inning-1, stopping at the recorded count. With three recorded
        /// innings, inning 5 sums all three, and inning 0 returns 0.
        /// </summary>
        public int GetTotalTeamRuns(TeamSide ae_Side, uint inning)
        {
            int retval = 0;
            for (int i = 0; i < inning && i < _inningRuns[(int)ae_Side].Count; ++i)
                retval += GetDetailedTeamRuns(ae_Side)[i];
            return retval;
        }

        public List<int> GetDetailedTeamRuns(TeamSide ae_Side)
        {
            return _inningRuns[(int)ae_Side];
        }

        public void AddRunsToInning(int runsCount, uint inning, TeamSide side)
        {
            // When the model is a network observer in an online game, the same call is sent to the
            // other peers before it is applied here.
            if (MultiplayerManager.IsOnlineGame)
            {
                BallGameModel model = ManagerSingleton<BallGameModel>.Instance;

                if (MultiplayerManager.IsOnlineGame && model.IsNetworkObserver)
                    model.networkView.RPC("RPC_Score_AddRunsToInning", RPCMode.Others, new object[] { runsCount, (int)inning, (int)side });
            }

            // Pads with zeros so any inning index is valid; adding to inning 4 on an empty list
            // first adds five zeros.
            while (inning >= _inningRuns[(int)side].Count )
                _inningRuns[(int)side].Add(0);

            _inningRuns[(int)side][(int)inning] += runsCount;
            // The total and event update only for nonzero runs, so padding an empty inning raises
            // nothing.
            if (runsCount != 0)
            {
                UpdateTotalTeamScore(side);
                OnUpdatedInningRuns(inning, side);
            }
        }
        /// <summary>
        /// Rebuilds the total from every inning rather than adding a delta, so it always matches
        /// the inning list.
        /// </summary>
        private void UpdateTotalTeamScore(TeamSide ae_Side)
        {
            int total = 0;
            foreach (int i in _inningRuns[(int)ae_Side])
                total += i;

            _totalRuns[(int)ae_Side] = total;
        }

        /// <summary>
        /// Hits and errors only ever go up until Reset replaces the counters.
        /// </summary>
        public void AddHit(TeamSide teamSide)
        {
            _totalHits[(int)teamSide]++;
            OnUpdatedHits(teamSide);
        }

        public void AddError(TeamSide teamSide)
        {
            _totalErrors[(int)teamSide]++;
            OnUpdatedErrors(teamSide);
        }

        public uint GetTotalHits(TeamSide teamSide)
        {
            return _totalHits[(int)teamSide];
        }

        public uint GetTotalErrors(TeamSide teamSide)
        {
            return _totalErrors[(int)teamSide];
        }
    }
}
