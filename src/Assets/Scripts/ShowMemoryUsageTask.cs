/*
 * Task that passes its stored message, empty when built without one, to the static ShowMemoryUsage
 * at start; that method can also be called directly.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class ShowMemoryUsageTask : Task
    {
        string message;

        public ShowMemoryUsageTask()
            : this(string.Empty)
        { }

        public ShowMemoryUsageTask(string message)
        {
            this.message = message;
        }

        public static void ShowMemoryUsage(string message)
        {
        }

        protected override void DoStart()
        {
            base.DoStart();
            ShowMemoryUsage(message);
        }
    }
}
