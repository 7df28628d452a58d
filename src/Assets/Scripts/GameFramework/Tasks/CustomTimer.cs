/*
 * A polled delay timer. It records a start time at construction and on Reset, and UpdateTimer
 * compares the elapsed time with the delay. By default it uses real time, which Time.timeScale
 * does not slow; otherwise it uses the scaled Time.time.
 */
using UnityEngine;

namespace GameFramework {
    public class CustomTimer {
        private float _delay;
        private bool _useRealTime;
        private float _startTime;

        public CustomTimer(float delay, bool useRealTime = true) {
            _delay = delay;
            _useRealTime = useRealTime;
            Reset();
        }

        public void Reset() {
            _startTime = CurrentTime;
        }

        // True once the delay has elapsed since the last reset.
        public bool UpdateTimer() {
            return (CurrentTime - _startTime) >= _delay;
        }

        private float CurrentTime {
            get {
                return _useRealTime ? Time.realtimeSinceStartup : Time.time;
            }
        }
    }
}
