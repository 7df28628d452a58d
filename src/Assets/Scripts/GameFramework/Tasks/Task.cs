/*
 * Base unit of work polled with a frame delta. The first Execute calls DoStart once, and every
 * Execute returns DoExecute's status, where Running asks the owner to call again. Subclasses
 * override both hooks, and the base finishes at once with Succeeded.
 */
namespace GameFramework {
    public class Task {
        private bool _started = false;

        public Task() {

        }

        public enum Status {
            Running = 0,
            Succeeded = 1,
            Failed = 2,
            Undefined = 3
        }

        private void Start() {
            _started = true;
            DoStart();
        }

        protected virtual void DoStart() {

        }

        public Status Execute(float deltaTime) {
            if (!_started) {
                Start();
            }
            return DoExecute(deltaTime);
        }

        protected virtual Status DoExecute(float deltaTime) {
            return Status.Succeeded;
        }
    }
}
