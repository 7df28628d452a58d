using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Keeps the official record of the game: runs into the line score, hits and errors, and the batting,
    /// pitching and fielding lines of the lineup cards.
    /// </summary>
    public class OfficialScorer : IDisposable
    {
        private BallGameModel _model;
        private GameScore _score;

        // Runners who crossed the plate during the current play and whose run may still be taken away
        // by a third out made on a force play.
        private List<Runner> _pendingRunners = new List<Runner>();

        /// <summary>
        /// Outs made during the current play, cleared in HandlePlayScoring. A null runner is
        /// possible.
        /// </summary>
        private List<KeyValuePair<Runner, eOutType>> _playOuts = new List<KeyValuePair<Runner, eOutType>>();
        private bool _playHadError;
        private int _playRunCount;
        /// <summary>
        /// The last at-bat whose result went into the batting and pitching lines.
        /// </summary>
        private AtBat _scoredAtBat;

        // Per team side: index in the lineup's used pitchers of the pitcher of record when the side last took the lead,
        // and the pitcher charged with the go-ahead run scored against the side.
        private int[] _winningPitcherIndex = new int[2];
        private LineupCard.PitcherEntry[] _losingPitcher = new LineupCard.PitcherEntry[2];
        private bool _gameOverRecorded;

        public OfficialScorer(BallGameModel model, GameScore score)
        {
            _model = model;
            _score = score;

            // Dispose must be called to unsubscribe. Until then the model keeps this scorer alive
            // and keeps sending it outs.
            _model.OnOut += OnOut;
        }

        public void Dispose()
        {
            _model.OnOut -= OnOut;
        }

        /// <summary>
        /// Called by the runner dispatcher each time an active runner touches a base.
        /// A runner batted in (home plate) scores a run.
        /// </summary>
        public void OnRunnerTouchedBase(Runner runner, Base touchedBase)
        {
            OnRunnersTouchedBase(new List<Runner> { runner }, touchedBase);
        }

        /// <summary>
        /// Called by the runner dispatcher when runners reach a base together, as when they are awarded home plate on a home run.
        /// </summary>
        public void OnRunnersTouchedBase(List<Runner> runners, Base touchedBase)
        {
            foreach (Runner runner in runners)
            {
                _model.DispatchRunnerTouchedBase(runner, touchedBase.BaseType);

                if (IsStolenBase(runner, touchedBase))
                {
                    // The cast throws if the runner's lineup entry is not a batter entry.
                    _model.GetOffenseLineup().IncreaseBattingStat((LineupCard.BatterEntry)runner.LineupEntry, BattingResults.CumulativeStats.StolenBase, 1);
                }

                if (touchedBase.BaseType == eBaseType.ke_HomePlate && runner.ActiveState == Runner.eActiveState.BattedIn)
                {
                    _pendingRunners.Add(runner);
                }
            }

            // Runs stay pending while a forced runner could still make the third out and cancel
            // them. Otherwise they count at once.
            if (_pendingRunners.Count > 0 && !IsForceOutPossible())
            {
                FlushPendingRuns();
            }
        }

        /// <summary>
        /// Records the runs in the line score and in the batting and pitching lines.
        /// </summary>
        public void ScoreRuns(List<RunInfo> runsInfo)
        {
            TeamSide offenseSide = _model.GetOffenseSide();
            TeamSide defenseSide = _model.GetDefenseSide();
            LineupCard offenseLineup = _model.GetOffenseLineup();
            LineupCard defenseLineup = _model.GetDefenseLineup();

            // Totals are read before AddRunsToInning so the lead test below compares the score as
            // it stood before these runs.
            int offenseRunsBefore = _score.GetTotalTeamRuns(offenseSide);
            int defenseRuns = _score.GetTotalTeamRuns(defenseSide);

            _score.AddRunsToInning(runsInfo.Count, _model.Inning, offenseSide);

            foreach (RunInfo run in runsInfo)
            {
                offenseLineup.IncreaseBattingStat(run.Scorer, BattingResults.CumulativeStats.Run, 1);

                if (run.BattedInBy != null)
                {
                    offenseLineup.IncreaseBattingStat(run.BattedInBy, BattingResults.CumulativeStats.RunBattedIn, 1);
                }

                defenseLineup.IncreasePitchingStat(run.Pitcher, PitchingResults.CumulativeStats.Run, 1);

                if (run.Earned)
                {
                    defenseLineup.IncreasePitchingStat(run.Pitcher, PitchingResults.CumulativeStats.EarnedRun, 1);
                }
            }

            // The offense takes the lead: its pitcher of record is in line for the win, the pitcher charged
            // with the go-ahead run for the loss.
            if (offenseRunsBefore <= defenseRuns && offenseRunsBefore + runsInfo.Count > defenseRuns)
            {
                // Max guards an empty used-pitchers list, leaving index 0. The index is read again
                // in OnGameOver.
                _winningPitcherIndex[(int)offenseSide] = Math.Max(0, offenseLineup.UsedPitchers.Count - 1);
                // The go-ahead run is the first one past a tie. Behind 2-4 with three runs, index
                // 4 - 2 = 2 is the third run, which makes it 5-4. The condition above keeps the
                // index within 0 to Count - 1.
                _losingPitcher[(int)defenseSide] = runsInfo[defenseRuns - offenseRunsBefore].Pitcher;
            }

            _playRunCount += runsInfo.Count;
        }

        /// <summary>
        /// Called when the play ends: the runs of the play count, and the at-bat that ended goes into the batting and pitching lines.
        /// </summary>
        public void HandlePlayScoring()
        {
            // Runs are flushed before the play state is reset, because IsRunBattedIn reads the
            // play's outs and error flag. ScoreBallInPlay reads the run count too.
            FlushPendingRuns();
            ScoreAtBat();

            _playOuts.Clear();
            _playHadError = false;
            _playRunCount = 0;
        }

        /// <summary>
        /// A fielder misplayed the ball.
        /// </summary>
        public void RecordError(LineupCard.PlayerEntry fielderEntry)
        {
            _playHadError = true;
            _score.AddError(_model.GetDefenseSide());
            _model.GetDefenseLineup().IncreaseFieldingStat(fielderEntry, FieldingResults.CumulativeStats.Error, 1);
        }

        /// <summary>
        /// Credits the win and the loss to the pitchers of record.
        /// </summary>
        public void OnGameOver(BallGameModel.eGameOverType gameOverType)
        {
            // The win and loss are credited at most once per game.
            if (_gameOverRecorded || gameOverType == BallGameModel.eGameOverType.GameIsNotOver)
            {
                return;
            }
            _gameOverRecorded = true;

            int homeRuns = _score.GetTotalTeamRuns(TeamSide.Home);
            int awayRuns = _score.GetTotalTeamRuns(TeamSide.Away);
            // A tie credits no win or loss.
            if (homeRuns == awayRuns)
            {
                return;
            }

            TeamSide winner = homeRuns > awayRuns ? TeamSide.Home : TeamSide.Away;
            TeamSide loser = winner == TeamSide.Home ? TeamSide.Away : TeamSide.Home;
            LineupCard winnerLineup = winner == TeamSide.Home ? _model.HomeLineupCard : _model.AwayLineupCard;
            LineupCard loserLineup = winner == TeamSide.Home ? _model.AwayLineupCard : _model.HomeLineupCard;

            winnerLineup.IncreasePitchingStat(winnerLineup.UsedPitchers[_winningPitcherIndex[(int)winner]], PitchingResults.CumulativeStats.Win, 1);
            // When no go-ahead run was charged against the losing side, its last used pitcher
            // takes the loss.
            LineupCard.PitcherEntry losingPitcher = _losingPitcher[(int)loser] ?? loserLineup.UsedPitchers[loserLineup.UsedPitchers.Count - 1];
            loserLineup.IncreasePitchingStat(losingPitcher, PitchingResults.CumulativeStats.Loss, 1);
        }

        private void OnOut(Runner runner, eOutType outType, int playOutCount)
        {
            // On a network observer the out is not recorded here, and pending runs are neither
            // cleared nor flushed.
            if (_model.IsNetworkObserver)
            {
                return;
            }

            // A runner forced on by the batter and tagged out is out on a force play too.
            if (outType == eOutType.TagOut && runner != null && runner.IsForcedToNextBase())
            {
                // The out is recorded as a force out, so the third-out rule below and the
                // fielder's choice test both see it as one.
                outType = eOutType.ForceOut;
            }

            _playOuts.Add(new KeyValuePair<Runner, eOutType>(runner, outType));
            _model.GetDefenseLineup().IncreasePitchingStat(_model.GetCurrentPitcherEntry(), PitchingResults.CumulativeStats.Out, 1);

            if (_model.IsHalfInningOver())
            {
                // No run scores when the third out is a force out or is made on the batter before he reaches first base.
                bool batterOut = outType == eOutType.StrikeOut || outType == eOutType.FlyOut || outType == eOutType.InfieldFlyOut ||
                    (runner != null && runner.IsBatter && runner.CurrentBase.BaseType == eBaseType.ke_HomePlate);

                if (outType == eOutType.ForceOut || batterOut)
                {
                    // Clearing the pending runners drops their runs for good. They are never
                    // flushed.
                    _pendingRunners.Clear();
                }
            }
            else if (_pendingRunners.Count > 0 && !IsForceOutPossible(runner))
            {
                FlushPendingRuns();
            }
        }

        /// <summary>
        /// A runner steals the base after his own when he takes it on a pitch not put in play, unless a walk or a hit
        /// batter sends him there.
        /// </summary>
        private bool IsStolenBase(Runner runner, Base touchedBase)
        {
            AtBat atBat = _model.CurrentAtBat;
            bool awarded = atBat != null && (atBat.Result == AtBat.AtBatResult.Walk || atBat.Result == AtBat.AtBatResult.HitByPitch);
            // The base after the start base is found by adding 1, which relies on the base types
            // being numbered in running order.
            return _model.StealAttemptOngoing && !_model.WasBallHit && !awarded && !runner.IsBatter &&
                touchedBase.BaseType == runner.StartBase.BaseType + 1;
        }

        private bool IsForceOutPossible()
        {
            return IsForceOutPossible(null);
        }

        /// <summary>
        /// Whether a runner (other than the one just put out) can still be forced out on this play.
        /// </summary>
        private bool IsForceOutPossible(Runner runnerOut)
        {
            return _model.WasBallHit && !_model.IsBallDead &&
                _model.RunnerCollection.ActiveRunners.Exists(r => r != runnerOut && r.ForcedBaseType != eBaseType.ke_None);
        }

        private void FlushPendingRuns()
        {
            if (_pendingRunners.Count == 0)
            {
                return;
            }

            // One RBI decision covers every pending runner. It uses the batter current at flush
            // time.
            LineupCard.BatterEntry battedInBy = IsRunBattedIn() ? _model.GetCurrentBatterEntry() : null;
            List<RunInfo> runsInfo = new List<RunInfo>();
            foreach (Runner runner in _pendingRunners)
            {
                // A runner with no responsible pitcher is charged to the pitcher on the mound now.
                LineupCard.PitcherEntry pitcher = runner.ResponsiblePitcher ?? _model.GetCurrentPitcherEntry();
                // A run is earned only when no error was recorded on the play so far.
                runsInfo.Add(new RunInfo((LineupCard.BatterEntry)runner.LineupEntry, battedInBy, pitcher, !_playHadError));
            }
            _pendingRunners.Clear();

            _model.DispatchRunScored(runsInfo);
        }

        /// <summary>
        /// The batter gets an RBI for runs scoring on the play that ends his at-bat (hit, out, walk, hit by pitch),
        /// unless the play had an error or was a double play.
        /// </summary>
        private bool IsRunBattedIn()
        {
            AtBat atBat = _model.CurrentAtBat;
            // Two or more outs on the play means a double play, so no RBI is given.
            return atBat != null && atBat.IsAtBatComplete() && atBat.Result != AtBat.AtBatResult.StrikeOut &&
                !_playHadError && _playOuts.Count < 2;
        }

        private void ScoreAtBat()
        {
            AtBat atBat = _model.CurrentAtBat;
            // Remembering the scored at-bat keeps a second HandlePlayScoring call from counting
            // the same at-bat twice.
            if (atBat == null || !atBat.IsAtBatComplete() || atBat == _scoredAtBat)
            {
                return;
            }
            _scoredAtBat = atBat;

            LineupCard offenseLineup = _model.GetOffenseLineup();
            LineupCard defenseLineup = _model.GetDefenseLineup();
            LineupCard.BatterEntry batter = _model.GetCurrentBatterEntry();
            LineupCard.PitcherEntry pitcher = _model.GetCurrentPitcherEntry();

            switch (atBat.Result)
            {
                case AtBat.AtBatResult.Walk:
                    offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.Walk, 1);
                    defenseLineup.IncreasePitchingStat(pitcher, PitchingResults.CumulativeStats.Walk, 1);
                    break;

                case AtBat.AtBatResult.HitByPitch:
                    offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.HitByPitch, 1);
                    defenseLineup.IncreasePitchingStat(pitcher, PitchingResults.CumulativeStats.HitByPitch, 1);
                    break;

                case AtBat.AtBatResult.StrikeOut:
                    offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.AtBat, 1);
                    offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.StrikeOut, 1);
                    defenseLineup.IncreasePitchingStat(pitcher, PitchingResults.CumulativeStats.StrikeOut, 1);
                    break;

                case AtBat.AtBatResult.BallInPlay:
                    ScoreBallInPlay(offenseLineup, defenseLineup, batter, pitcher);
                    break;
            }
        }

        private void ScoreBallInPlay(LineupCard offenseLineup, LineupCard defenseLineup, LineupCard.BatterEntry batter, LineupCard.PitcherEntry pitcher)
        {
            Runner batterRunner = null;
            foreach (Runner runner in _model.RunnerCollection)
            {
                if (runner.IsBatter && runner.ActiveState != Runner.eActiveState.Inactive)
                {
                    batterRunner = runner;
                }
            }

            // With no active batter-runner found, the batter counts as out.
            bool batterOut = batterRunner == null || batterRunner.ActiveState == Runner.eActiveState.Retired;
            // A fly out by the batter with a run on the play is a sacrifice fly, which charges no
            // at-bat.
            bool sacrificeFly = batterOut && _playRunCount > 0 &&
                _playOuts.Exists(o => o.Key == batterRunner && o.Value == eOutType.FlyOut);

            if (!sacrificeFly)
            {
                offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.AtBat, 1);
            }

            // An out or an error on the play means no hit. The at-bat above still counts.
            if (batterOut || _playHadError)
            {
                return;
            }

            // Reaching base while another runner is forced out is a fielder's choice, not a hit.
            bool fieldersChoice = _playOuts.Exists(o => o.Key != batterRunner && o.Value == eOutType.ForceOut);
            // A batted-in batter has scored on the play, so he reached home plate.
            eBaseType reachedBase = batterRunner.ActiveState == Runner.eActiveState.BattedIn ?
                eBaseType.ke_HomePlate : batterRunner.CurrentBase.BaseType;
            // Only a batter still standing at home plate and not batted in failed to reach first.
            bool reachedFirstBase = batterRunner.ActiveState == Runner.eActiveState.BattedIn || reachedBase != eBaseType.ke_HomePlate;

            if (fieldersChoice || !reachedFirstBase)
            {
                return;
            }

            offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.Hit, 1);
            defenseLineup.IncreasePitchingStat(pitcher, PitchingResults.CumulativeStats.Hit, 1);
            _score.AddHit(_model.GetOffenseSide());

            // A single has no case here and counts only as a hit.
            switch (reachedBase)
            {
                case eBaseType.ke_SecondBase:
                    offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.Double, 1);
                    defenseLineup.IncreasePitchingStat(pitcher, PitchingResults.CumulativeStats.Double, 1);
                    break;
                case eBaseType.ke_ThirdBase:
                    offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.Triple, 1);
                    defenseLineup.IncreasePitchingStat(pitcher, PitchingResults.CumulativeStats.Triple, 1);
                    break;
                case eBaseType.ke_HomePlate:
                    offenseLineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.Homerun, 1);
                    defenseLineup.IncreasePitchingStat(pitcher, PitchingResults.CumulativeStats.Homerun, 1);
                    break;
            }
        }
    }
}
