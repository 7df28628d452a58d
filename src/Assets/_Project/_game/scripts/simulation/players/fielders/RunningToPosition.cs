using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Class for a fielder to run to a position but not throw the ball
    /// </summary>
    public class RunningToPosition : FielderAction
    {
        private GameFramework.Task _task;

        /// <summary>
        /// Initializes a new instance of RunningToPosition.
        /// </summary>
        /// <param name="fielder"></param>
        /// <param name="target">Thes target to run towards</param>
        public RunningToPosition(Fielder fielder, Vector2 target) : base(fielder)
        {
            Started = true;
            _task = new RunTask(fielder, target);
        }

        /// <summary>
        /// Update the state
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteAI(float deltaTime)
        {
            // _task is null after success, so ExecuteAI must not run again on this action once
            // OnReachedRunningPosition has been called.
            if (_task.Execute(deltaTime) == GameFramework.Task.Status.Succeeded)
            {
                _task = null;
                Fielder.OnReachedRunningPosition();
            }
        }
    }
}
