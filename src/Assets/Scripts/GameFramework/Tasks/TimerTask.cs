/*
 * Task that succeeds once its CustomTimer reports expiry; the timer is reset in DoStart so timing
 * begins at the first Execute, and deltaTime is not used.
 */
namespace GameFramework {
    public class TimerTask : Task {
        private CustomTimer _timer;

        public TimerTask(float delay, bool useRealTime = true) {
            _timer = new CustomTimer(delay, useRealTime);
        }

        protected override void DoStart() {
            _timer.Reset();
        }

        protected override Status DoExecute(float deltaTime) {
            return (_timer.UpdateTimer() ? Status.Succeeded : Status.Running);
        }
    }
}
