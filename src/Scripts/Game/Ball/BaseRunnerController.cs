/*
 * Defines the hooks a runner controller reacts to, each doing nothing or returning false by
 * default, so a subclass overrides only the decisions it makes. RunnerController forwards game
 * events to whichever subclass is active.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseRunnerController
    {
        #region Constructors
        public BaseRunnerController(Runner runner)
        {
            Runner = runner;
        }

        #endregion
        #region Properties
        
        public Runner Runner { get; private set; }
        
        #endregion
        #region Public methods

        public virtual void Dispose() { Runner = null; }

        public virtual void Update(float deltaTime) { }

        public virtual void OnStandingAtBase(Base safeBase) { }

        public virtual bool ShouldRun(float runnerLeadOnBall, bool testAggressiveness) { return false; }

        public virtual bool ShouldSteal(float runnerLeadOnBall) { return false; }

        /// <summary>
        /// AiRunnerController calls this first, so the runner's tagged start base is updated before
        /// the AI dispatches the runner.
        /// </summary>
        public virtual void OnFlyBallCaught() { Runner.UpdateTaggedStartBaseAfterCatch(); }

        public virtual void OnBallHit(eHitType hitType) { }

        public virtual void OnCatchFailed() { }

        public virtual void OnPickOff() { }
        #endregion
    }
}
