using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// A scripted event where a fielder waits and then runs to a given position
    /// </summary>
    public class ScriptedEvent : FielderAction
    {
        private TaskSequence _taskSequence;

        public ScriptedEvent(Fielder fielder, Vector3 target, float delay) : base(fielder)
        {
            Started = true;
            // The timer runs first, and only after the delay does the fielder start running to the
            // target.
            _taskSequence = new TaskSequence(
                new TimerTask(delay),
                new RunTask(fielder, target));
        }

        public override void ExecuteAI(float deltaTime)
        {
            _taskSequence.Execute(deltaTime);
        }
    }
}
