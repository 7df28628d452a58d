/*
 * Makes base-running decisions for a computer-controlled runner when the runner's controller
 * forwards game events: standing at a base, ball hit, fly ball caught, catch failed and pick-off.
 * Run and steal choices compare the runner's lead on the ball against limits from
 * RunningConstants, each scaled by an AI difficulty value. A random draw from the simulation's
 * generator settles close cases. Movement is requested through BallGameModel's dispatch methods.
 * The runner dispatcher is told to refresh target bases after the runner stands at a base and
 * after a failed catch.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A controller of ai runners
    /// </summary>
    public class AiRunnerController : BaseRunnerController
    {
        /// <summary>
        /// Leeway added to the ball's fell-in-play time when judging a fly out: a catch expected
        /// before landing, or up to 0.2 after it, is treated as a fly ball.
        /// </summary>
        const float _kFlyBallBounceTimeErrorAllowed = 0.2f;

        public AiRunnerController(Runner runner) : base(runner)
        {

        }

        #region Properties
        public RunningConstants Constants { get { return BallGameModel.Instance.RunningConstants; } }
        #endregion
        
        #region IController implementation
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }
        #endregion

        #region BaseRunnerController overrides

        public override void OnStandingAtBase(Base safeOnBase)
        {
            base.OnStandingAtBase(safeOnBase);

            Runner.StayAtCurrentBase();
            BallGameModel.Instance.RunnerDispatcher.UpdateRunnersTargetBase(true);
        }

        public override bool ShouldRun(float runnerLeadOnBall, bool testAggressiveness)
        {
            if (!BallGameModel.Instance.IsBallDead)
            {
                // Three cases. A lead above the scaled safe limit runs. A lead from minus the
                // scaled out limit up to that safe limit runs with probability Aggressiveness
                // times its difficulty factor, but only when testAggressiveness is set. Anything
                // else, or a dead ball, does not run. With safe limit 0.5, out limit 0.3 and
                // factors of 1, a lead of -0.1 goes to the random draw.
                if (runnerLeadOnBall > Constants.ClosePlaySafeLimit * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eClosePlaySafeLimit))
                    return true;
                else if (runnerLeadOnBall >= -Constants.ClosePlayOutLimit * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eClosePlayOutLimit) && testAggressiveness)
                    return SimulationManager.Instance.RandomGenerator.NextFloat() < Constants.Aggressiveness * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eAggressiveness);
            }
            return false;
        }

        public override bool ShouldSteal(float runnerLeadOnBall)
        {
            int stealAttempts = this.Runner.PlayerData.BattingStats.StolenBases + this.Runner.PlayerData.BattingStats.CaughtStealing;
            // Share of the runner's singles on which a steal was attempted; 6 stolen bases plus 4
            // caught over 50 singles gives 0.2.
            float stealInclination = (float)stealAttempts / (float)this.Runner.PlayerData.BattingStats.Singles;

            float runnerStealSuccess;
            if (stealAttempts > 0)
            {
                // A positive lead uses the stolen-base share of attempts, otherwise the
                // caught-stealing share; a runner with no attempts gets a success value of 0,
                // which makes the whole probability 0.
                if (runnerLeadOnBall > 0)
                    runnerStealSuccess = (float)this.Runner.PlayerData.BattingStats.StolenBases / (float)stealAttempts;
                else
                    runnerStealSuccess = (float)this.Runner.PlayerData.BattingStats.CaughtStealing / (float)stealAttempts;
            }
            else
            {
                runnerStealSuccess = 0.0f;
            }

            // Product of success value, global frequency with its difficulty factor, the base/outs
            // factor for the base being stolen, the count factor and the inclination. A success
            // value of 0.6 and an inclination of 0.2, with every other factor at 1, gives 0.12,
            // compared against one random draw.
            float stealProbability = 
                runnerStealSuccess * 
                Constants.GlobalStealFrequencyFactor * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalStealFrequency) *
                Constants.GetBaseOutsStealFactor((eBaseType)this.Runner.NextBase.Type) *
                Constants.GetBattingCountStealFactor() * 
                stealInclination;

            return SimulationManager.Instance.RandomGenerator.NextFloat() < stealProbability;
        }

        public override void OnFlyBallCaught()
        {
            base.OnFlyBallCaught();

            // A tagging runner leaves for the next base once the catch is made, while one waiting
            // off the base is sent back to the base in CurrentBase.
            if (Runner.IsTagging)
            {
        		BallGameModel ballGame = BallGameModel.Instance;
                ballGame.DispatchRunToNextBase(Runner, false);
            }
            else if (Runner.IsWaitingForCatch)
            {
        		BallGameModel ballGame = BallGameModel.Instance;
                ballGame.DispatchReturnToPreviousBase(Runner, Runner.CurrentBase.Type);
            }
        }

        public override void OnBallHit(eHitType hitType)
        {
            BallGameModel ballGame = BallGameModel.Instance;
            // True only with two outs.
            bool hasRunnerOutLimit = 3 - ballGame.Outs == 1;
            RunnerCollection runnerCollection = ballGame.RunnerCollection;
            bool isRunnerForcedToNextBase = Runner.IsForcedToNextBase();
            // The runner equal to the last entry of ActiveRunners gets no instruction from this
            // method.
            bool isNotLastRunner = (Runner != runnerCollection.ActiveRunners.Last());
            
            // If this is not the lead runner
            if (isNotLastRunner)
            {
                bool nextBaseOpenAfterHit = ballGame.RunnerDispatcher.IsNextBaseOpen(Runner);
                float earliestCatchTime = ballGame.FielderDispatcher.EarliestCatchTime;
                
                // Flyout
                if (earliestCatchTime < (ballGame.Baseball.BounceDetector.FellInPlayTime + _kFlyBallBounceTimeErrorAllowed) && !Runner.IsBatter)
                {
                    // Tagging is chosen only if the runner can be back on its current base before
                    // the earliest catch, ShouldRun approves its sacrifice-fly lead, and the next
                    // base is open.
                    bool canReachTagBase = Runner.TimeToBase(Runner.CurrentBase) < earliestCatchTime;
                    bool shouldRun = ShouldRun(Runner.GetRunnerLeadOnSacrificeFly(earliestCatchTime), true);
                    
                    // With two outs the runner is sent to the next base at once instead of tagging
                    // or waiting.
                    if (hasRunnerOutLimit)
                        ballGame.DispatchRunToNextBase(Runner, false);
                    else if (canReachTagBase && shouldRun && nextBaseOpenAfterHit)
                        Runner.TagForSacrificeFly();
                    else
                        Runner.WaitForCatch();
                }
                // Ground ball
                else if (isRunnerForcedToNextBase || (nextBaseOpenAfterHit &&  ShouldRun(Runner.GetRunnerLeadAtBase(Runner.NextBase, isRunnerForcedToNextBase, Runner.NextBase.MinAnticipatedBallArrivalTime), true)))
                {
                    ballGame.DispatchRunToNextBase(Runner, false);
                } 
                else
                {
                    ballGame.DispatchReturnToPreviousBase(Runner, Runner.CurrentBase.Type);
                }
            }
        }

        public override void OnCatchFailed()
        {
            float currentTime = SimulationManager.Instance.CurrentPlayTime;
            bool isNextBaseForced = Runner.IsForcedToNextBase();
            float nextCatchTime = BallGameModel.Instance.FielderDispatcher.GetNextCatchTime(currentTime);
            // The ball counts as still in flight when the next catch chance comes before it lands,
            // and then no run or return is dispatched.
            bool isBallOnFlight = nextCatchTime < BallGameModel.Instance.Baseball.BounceDetector.FellInPlayTime;

            if (!isBallOnFlight)
            {
                bool shouldRun = ShouldRun(Runner.GetRunnerLeadAtBase(Runner.NextBase, isNextBaseForced, Runner.NextBase.MinAnticipatedBallArrivalTime), true);
                // Holds IsNextBaseOpen's result, so the run below needs the next base to be open.
                bool nextBaseIsOccupied = BallGameModel.Instance.RunnerDispatcher.IsNextBaseOpen(Runner);
                // Only runners that are tagging, waiting, returning or not running are redirected
                // here; a runner already running keeps its course.
                if (Runner.IsTagging || Runner.IsWaitingForCatch || Runner.IsReturningToBase || !Runner.IsRunning)
                {
                    if (isNextBaseForced || (shouldRun && nextBaseIsOccupied))
                        BallGameModel.Instance.DispatchRunToNextBase(Runner, false);
                    else if (!Runner.IsSafeAtCurrentBase)
                        BallGameModel.Instance.DispatchReturnToPreviousBase(Runner, Runner.CurrentBase.Type);
                }
            }

            // Target bases are refreshed whether or not this runner was redirected.
            BallGameModel.Instance.RunnerDispatcher.UpdateRunnersTargetBase(true);
        }

        public override void OnPickOff()
        {
            // A runner with no target base when a pick-off comes is sent back to its current base.
            if (Runner.TargetBase == null)
                BallGameModel.Instance.DispatchReturnToPreviousBase(Runner, Runner.CurrentBase.Type);
        }

        #endregion
    }
}
