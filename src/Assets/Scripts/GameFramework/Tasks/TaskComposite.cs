/*
 * Base for tasks that have child tasks; the list passed in is kept, not copied.
 */
using System.Collections.Generic;

namespace GameFramework {
    public class TaskComposite : Task {
        protected List<Task> _tasks = new List<Task>();

        public TaskComposite(List<Task> tasks) {
            _tasks = tasks;
        }
    }
}
