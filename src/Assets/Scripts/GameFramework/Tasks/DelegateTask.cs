/*
 * Adapts an Action into a Task that runs it on each Execute, skipping a null one, and always
 * returns Succeeded, so it finishes after one step.
 */
using System;

namespace GameFramework {
    public class DelegateTask : Task {
        private Action _action = null;

        public DelegateTask(Action action) {
            _action = action;
        }

        protected override Status DoExecute(float deltaTime) {
            if (_action != null) {
                _action();
            }
            return Status.Succeeded;
        }
    }
}
