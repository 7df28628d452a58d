using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Brings the runners of the offense to life and moves them along the bases as the rules say:
    /// forced advances on walks and hit batters, awarded bases on dead balls, outs and runs scored.
    /// </summary>
    public class RunnerDispatcher : IDisposable
    {
        #region Private Members

        private IExecute _executer;
        private RunnerCollection _runners;
        private OfficialScorer _officialScorer;
        private bool _isRegistered;

        #endregion

        #region Public Methods

        public RunnerDispatcher(IExecute executer, RunnerCollection runners, OfficialScorer officialScorer)
        {
            _executer = executer;
            _runners = runners;
            _officialScorer = officialScorer;

            _runners.OnRunnerAdded += OnRunnerAdded;
            _runners.OnRunnerRemoved += OnRunnerRemoved;
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;

            if (!IsNetworkObserver)
            {
                RegisterDelegates();
            }
        }

        public bool IsNetworkObserver
        {
            get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
        }

        private BallGameModel Model
        {
            get { return ManagerSingleton<BallGameModel>.Instance; }
        }

        public void Dispose()
        {
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            }

            UnregisterDelegates();

            _runners.OnRunnerAdded -= OnRunnerAdded;
            _runners.OnRunnerRemoved -= OnRunnerRemoved;
            foreach (Runner runner in _runners)
            {
                runner.OnBaseTouched -= OnRunnerBaseTouched;
            }
        }

        /// <summary>
        /// Called before a new play: the runners who scored or are out (every runner when the half inning changes) leave the field.
        /// </summary>
        public void CleanupRunners(bool newHalfInning)
        {
            foreach (Runner runner in _runners)
            {
                if (newHalfInning ||
                    runner.ActiveState == Runner.eActiveState.BattedIn ||
                    runner.ActiveState == Runner.eActiveState.Retired)
                {
                    runner.ActiveState = Runner.eActiveState.Inactive;
                }
            }
        }

        public void OnBallHit(eHitType hitType)
        {
            List<Runner> runners = _runners.ActiveRunners.List();

            foreach (Runner runner in runners)
            {
                runner.OnBallHit(hitType);
            }

            foreach (Runner runner in runners)
            {
                runner.RunnerController.OnBallHit(hitType);
            }
        }

        public void OnCatchFailed()
        {
            // a dropped foul is a dead ball: nobody runs on it (the batter sent back to the plate would run to first)
            if (Model.IsBallDead)
            {
                return;
            }
            foreach (Runner runner in _runners.ActiveRunners.List())
            {
                runner.RunnerController.OnCatchFailed();
            }
        }

        /// <summary>
        /// The active runner whose current base is the given base.
        /// </summary>
        public Runner GetRunnerAtLocation(eBaseType baseType)
        {
            foreach (Runner runner in _runners.ActiveRunners)
            {
                if (runner.IsAtLocation(baseType))
                {
                    return runner;
                }
            }
            return null;
        }

        /// <summary>
        /// Whether no runner ahead of the given runner stands on, or heads to, the runner's next base.
        /// Home plate is always open.
        /// </summary>
        public bool IsNextBaseOpen(Runner runner)
        {
            Base nextBase = runner.NextBase;
            if (nextBase.BaseType == eBaseType.ke_HomePlate)
            {
                return true;
            }

            foreach (Runner runnerAhead in _runners.ActiveRunners)
            {
                if (runnerAhead == runner)
                {
                    break;
                }

                if (GetOccupiedBase(runnerAhead) == nextBase)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether no runner behind the given runner stands on, or heads to, the base the runner returns to.
        /// </summary>
        public bool IsPreviousBaseOpen(Runner runner)
        {
            Base previousBase = runner.CurrentBase;

            foreach (Runner runnerBehind in _runners.ActiveRunnersReverse)
            {
                if (runnerBehind == runner)
                {
                    break;
                }

                if (!runnerBehind.IsBatting && GetOccupiedBase(runnerBehind) == previousBase)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends back the runners heading to a base that another runner keeps, unless they are forced to it; on a ball hit,
        /// sends on the runners standing on a base who are to reach the next one before the ball.
        /// </summary>
        public void UpdateRunnersTargetBase(bool onlyDispatchableRunners)
        {
            if (Model.IsBallDead)
            {
                return;
            }

            foreach (Runner runner in _runners.ActiveRunners.List())
            {
                if (onlyDispatchableRunners && !runner.RunnerController.IsDispatchable)
                {
                    continue;
                }

                if (runner.IsBatting || runner.IsSliding || runner.AwardedBaseType != eBaseType.ke_None)
                {
                    continue;
                }

                if (runner.TargetBase != null && runner.TargetBase == runner.NextBase &&
                    !runner.IsForcedToNextBase() && !IsNextBaseOpen(runner))
                {
                    Model.DispatchReturnToPreviousBase(runner, runner.CurrentBase.Type, false);
                }
                // a runner standing on his base goes on when he is to reach the next one before the ball
                else if (Model.WasBallHit && runner.TargetBase == null && IsNextBaseOpen(runner) &&
                    runner.RunnerController.ShouldRun(runner.GetRunnerLeadAtBase(runner.NextBase, runner.IsForcedToNextBase(), runner.NextBase.MinAnticipatedBallArrivalTime), true))
                {
                    Model.DispatchRunToNextBase(runner, false);
                }
            }
        }

        #endregion

        #region Private Methods

        private void RegisterDelegates()
        {
            if (_isRegistered)
                return;

            _isRegistered = true;

            BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
            model.OnOut += OnOut;
            model.OnOffenseEvent += OnOffenseEvent;
            model.OnBallDead += OnBallDead;
            model.OnBallCaught += OnBallCaught;
            model.OnBallFellInPlay += OnBallFellInPlay;
            model.OnRunToNextBase += OnRunToNextBase;
            model.OnReturnToPreviousBase += OnReturnToPreviousBase;
            model.OnPickOffPerformed += OnPickOffPerformed;
            model.OnPitchStarted += OnPitchStarted;
            model.OnPitchCaught += OnPitchCaught;
        }

        private void UnregisterDelegates()
        {
            if (!_isRegistered)
                return;

            _isRegistered = false;

            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
                model.OnPitchCaught -= OnPitchCaught;
                model.OnPitchStarted -= OnPitchStarted;
                model.OnPickOffPerformed -= OnPickOffPerformed;
                model.OnReturnToPreviousBase -= OnReturnToPreviousBase;
                model.OnRunToNextBase -= OnRunToNextBase;
                model.OnBallFellInPlay -= OnBallFellInPlay;
                model.OnBallCaught -= OnBallCaught;
                model.OnBallDead -= OnBallDead;
                model.OnOffenseEvent -= OnOffenseEvent;
                model.OnOut -= OnOut;
            }
        }

        private static Base GetOccupiedBase(Runner runner)
        {
            return runner.TargetBase != null ? runner.TargetBase : runner.CurrentBase;
        }

        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            if (!IsNetworkObserver)
            {
                // The runners not yet on the field are the new batter
                foreach (Runner runner in _runners.InactiveRunners.List())
                {
                    ActivateRunner(runner);
                }
            }

            if (MultiplayerManager.IsOnlineGame)
            {
                if (IsNetworkObserver)
                {
                    UnregisterDelegates();
                }
                else
                {
                    RegisterDelegates();
                }
            }
        }

        private void ActivateRunner(Runner runner)
        {
            BallGameModel model = Model;

            runner.ResponsiblePitcher = model.GetCurrentPitcherEntry();
            runner.ActivateNewRunner(model.GetCurrentBatterEntry(), model.OffenseUniform, eBaseType.ke_HomePlate);
        }

        private void OnRunnerAdded(Runner runner)
        {
            runner.OnBaseTouched += OnRunnerBaseTouched;
        }

        private void OnRunnerRemoved(Runner runner)
        {
            runner.OnBaseTouched -= OnRunnerBaseTouched;
        }

        private void OnRunnerBaseTouched(Runner runner, Base touchedBase)
        {
            if (runner.ActiveState != Runner.eActiveState.Active)
            {
                return;
            }

            // A runner reaching home plate before the third out scores.
            if (touchedBase.BaseType == eBaseType.ke_HomePlate && !Model.IsHalfInningOver())
            {
                runner.ActiveState = Runner.eActiveState.BattedIn;
                runner.GoBackToDugout();
            }

            _officialScorer.OnRunnerTouchedBase(runner, touchedBase);
        }

        private void OnOut(Runner runner, eOutType outType, int playOutCount)
        {
            if (runner != null)
            {
                runner.ActiveState = Runner.eActiveState.Retired;
                runner.GoBackToDugout();
            }
        }

        private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
        {
            if (offenseEvent == eOffenseEvent.Walk || offenseEvent == eOffenseEvent.HitByPitch)
            {
                ForceAdvanceRunners();
            }
        }

        /// <summary>
        /// Walk or hit by pitch: the batter is awarded first base and every runner forced by him the next base.
        /// </summary>
        private void ForceAdvanceRunners()
        {
            List<Runner> forcedRunners = new List<Runner>();
            forcedRunners.Add(Model.CurrentBatter);

            for (eBaseType baseType = eBaseType.ke_FirstBase; baseType < eBaseType.ke_HomePlate; ++baseType)
            {
                Runner runnerOnBase = GetRunnerAtLocation(baseType);
                if (runnerOnBase == null)
                {
                    break;
                }
                forcedRunners.Add(runnerOnBase);
            }

            foreach (Runner runner in forcedRunners)
            {
                runner.WalkToNextBase();
            }
        }

        private void OnBallDead(eDeadBallType deadBallType)
        {
            switch (deadBallType)
            {
                case eDeadBallType.Foul:
                    ReturnRunnersToStartBase();
                    break;

                case eDeadBallType.HomeRun:
                    AwardBases((int)eBaseType.ke_Count);
                    break;

                case eDeadBallType.GroundRuleDouble:
                    AwardBases(2);
                    break;
            }
        }

        /// <summary>
        /// Foul ball: every runner goes back to the base he held when the pitch was made.
        /// </summary>
        private void ReturnRunnersToStartBase()
        {
            foreach (Runner runner in _runners.ActiveRunners.List())
            {
                if (!runner.IsBatting)
                {
                    runner.CurrentBase = runner.StartBase;
                    runner.StayAtCurrentBase();
                    runner.ForceIdle();
                }
            }
        }

        /// <summary>
        /// Dead ball in play: every runner is awarded the given number of bases from the base he held when the pitch was made.
        /// </summary>
        private void AwardBases(int baseCount)
        {
            Base[] bases = Model.Bases;
            List<Runner> scoringRunners = new List<Runner>();

            foreach (Runner runner in _runners.ActiveRunners.List())
            {
                // Bases reached from home plate: 1 for first base ... 4 for home plate
                int awardedBase = ((int)runner.StartBase.BaseType + 1) % (int)eBaseType.ke_Count + baseCount;

                if (awardedBase >= (int)eBaseType.ke_Count)
                {
                    runner.ActiveState = Runner.eActiveState.BattedIn;
                    runner.GoBackToDugout();
                    scoringRunners.Add(runner);
                }
                else
                {
                    runner.CurrentBase = bases[awardedBase - 1];
                    runner.StayAtCurrentBase();
                    runner.ForceIdle();
                }
            }

            if (scoringRunners.Count > 0)
            {
                _officialScorer.OnRunnersTouchedBase(scoringRunners, bases[(int)eBaseType.ke_HomePlate]);
            }
        }

        private void OnBallCaught(Fielder fielder, CatchInfo catchInfo)
        {
            BallGameModel model = Model;

            // First catch of a fly ball: runners tag up or go back
            if (model.WasBallHit && model.SacrificeMode && model.Baseball.CatchCount == 1)
            {
                foreach (Runner runner in _runners.ActiveRunners.List())
                {
                    runner.RunnerController.OnFlyBallCaught();
                }
            }
        }

        /// <summary>
        /// The ball touched the ground before any catch: the runners who tag up or wait on the catch go on as after a failed catch.
        /// </summary>
        private void OnBallFellInPlay()
        {
            foreach (Runner runner in _runners.ActiveRunners.List())
            {
                if (runner.IsTagging || runner.IsWaitingForCatch)
                {
                    runner.RunnerController.OnCatchFailed();
                }
            }
        }

        private void OnRunToNextBase(Runner runner, bool inputDriven, bool steal)
        {
            if (inputDriven && runner.RunnerController.IsUserControllable)
            {
                runner.RunnerController.OverrideAi();
            }

            if (steal)
            {
                runner.StealAttempt = true;
                runner.ApplyRandomStealSpeedFactor();
            }

            runner.RunToNextBase();
        }

        private void OnReturnToPreviousBase(Runner runner, eThrowLocation location, bool inputDriven)
        {
            if (inputDriven && runner.RunnerController.IsUserControllable)
            {
                runner.RunnerController.OverrideAi();
            }

            if (location == runner.CurrentBase.Type)
            {
                runner.ReturnToCurrentBase();
            }
            else if ((int)location == (int)runner.CurrentBase.Type - 1)
            {
                runner.ReturnToPreviousBase();
            }
        }

        private void OnPickOffPerformed(eThrowLocation location)
        {
            foreach (Runner runner in _runners.ActiveRunners.List())
            {
                if (!runner.IsBatting)
                {
                    runner.RunnerController.OnPickOff();
                }
            }
        }

        /// <summary>
        /// The pitcher starts his motion: runners of the ai decide to steal.
        /// </summary>
        private void OnPitchStarted()
        {
            foreach (Runner runner in _runners.ActiveRunners.List())
            {
                if (!runner.IsBatting && !runner.IsRunning && IsNextBaseOpen(runner) &&
                    runner.RunnerController.ShouldSteal(runner.GetRunnerLeadOnSteal()))
                {
                    Model.DispatchStealAttempt(runner.NextBase.BaseType, runner, false);
                }
            }
        }

        /// <summary>
        /// The pitch of a steal is caught and the play goes on: the runners who only led off go back to their base.
        /// </summary>
        private void OnPitchCaught()
        {
            if (Model.StealAttemptOngoing)
            {
                foreach (Runner runner in _runners.ActiveRunners.List())
                {
                    if (runner.IsLeadingOff)
                    {
                        runner.ReturnToCurrentBase();
                    }
                }
            }
        }

        #endregion
    }
}
