/*
 * Runs all remaining child tasks on each call and collects the indices of those that succeeded or
 * failed. The indices are passed to the Remove list extension after the loop, so they stay valid
 * while iterating. Returns Failed once any child fails, Succeeded when no children remain, and
 * Running otherwise.
 */
using static GameFramework.ListExtension;
using System.Collections.Generic;
using System.Linq;

namespace GameFramework {
    public class TaskParallel : TaskComposite {
        private const float _defaultRateOfCompletion = 0.3f;
        private List<int> _tasksToRemove;

        public TaskParallel(List<Task> tasks) : base(tasks) {
            _tasksToRemove = new List<int>();
        }

        public TaskParallel(params Task[] tasks) : base(tasks.ToList()) {
            _tasksToRemove = new List<int>();
        }

        protected override Status DoExecute(float deltaTime) {
            _tasksToRemove.Clear();
            Status result = Status.Running;

            // A failure ends the loop, so later children are not run that tick.
            for (int t = 0; t < _tasks.Count && result != Status.Failed; t++) {
                Task.Status taskResult = Status.Succeeded;
                taskResult = _tasks[t].Execute(deltaTime);
                switch (taskResult) {
                    case Status.Succeeded: _tasksToRemove.Add(t); break;
                    case Status.Failed:
                        result = Status.Failed;
                        _tasksToRemove.Add(t);
                        break;
                }
            }

            _tasks.Remove(_tasksToRemove);
            if (_tasks.Count <= 0 && result != Status.Failed) {
                result = Status.Succeeded;
            }
            return result;
        }
    }
}
