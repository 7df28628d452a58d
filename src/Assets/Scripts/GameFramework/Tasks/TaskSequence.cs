/*
 * Runs children in order, dropping each one that succeeds and going straight on to the next in the
 * same call; it returns the first Running or Failed status, or Succeeded once the list is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameFramework {
    public class TaskSequence : TaskComposite {
        public TaskSequence(List<Task> tasks) : base(tasks) {

        }

        public TaskSequence(params Task[] tasks) : base(tasks.ToList()) {

        }

        protected override Status DoExecute(float deltaTime) {
            Status result = Status.Succeeded;
            while (_tasks.Count > 0 && result == Status.Succeeded) {
                result = _tasks[0].Execute(deltaTime);
                if (result == Status.Succeeded) {
                    _tasks.RemoveAt(0);
                }
            }

            return result;
        }
    }
}
