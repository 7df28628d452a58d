using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base class for all runner states.
    /// </summary>
    [RequireComponent(typeof(RunnerStateMachine))]
    public abstract class RunnerState : State
    {
        private Runner _runner;

        protected RunnerState()
            : base()
        { }

        /// <summary>
        /// The runner this state belongs to.
        /// </summary>
        protected Runner Runner
        {
            get { return _runner; }
        }

        protected Baseball Baseball
        {
            get { return BallGameModel.Instance.Baseball; }
        }

        protected virtual void Awake()
        {
            _runner = GetSM().Runner;
        }

        /// <summary>
        /// The runner state machine driving this state.
        /// </summary>
        protected new RunnerStateMachine GetSM()
        {
            return (RunnerStateMachine)base.GetSM();
        }
    }
}
