/*
 * Tracks player inactivity by polling input in Update and raising OnIdleStarted or OnIdleEnded
 * only when the idle state flips. _cheatDelay is static and shared by every instance.
 * UpdateCheatDelay steps it up, any key press resets it to 0, and Clear copies it into this
 * instance's _delay. A changed cheat delay therefore only takes effect on the next Clear, and the
 * constructor calls Clear too.
 */
using UnityEngine;
using System;
using GameFramework.Math;

namespace Game
{
    public class IdleDetector
    {
        /// <summary>
        /// Both events start with an empty handler, so Invoke never runs on a null delegate.
        /// </summary>
        public event System.Action OnIdleStarted = () => { };
        public event System.Action OnIdleEnded = () => { };

        public IdleDetector(float delay)
        {
            Clear();
        }

        public bool Idle
        {
            get
            {
                return _idle;
            }

            protected set
            {
                // Assigning the same value again raises no event.
                if (Idle != value)
                {
                    _idle = value;

                    if (Idle)
                    {
                        OnIdleStarted.Invoke();
                    }
                    else
                    {
                        OnIdleEnded.Invoke();
                    }
                }
            }
        }

        public void Update()
        {
            if (InputManagerAbstractionLayer.Instance.anyKey)
            {
                _cheatDelay = 0;
                _lastInputTime = Time.time;
            }

            // For example, after Clear at t=10 with _delay 30 and no key press, Update at t=40
            // gives 30 >= 30 and raises OnIdleStarted once.
            Idle = (Time.time - _lastInputTime) >= _delay;
        }

        public void UpdateCheatDelay()
        {
            // Each call moves to the next step of 0, 30, 60, 120, 180, 240 and 300, matched with a
            // 0.001 tolerance. Any value outside that list, including 300 itself, becomes 300.
            if (FloatExt.AreEqual(_cheatDelay, 0f, 0.001f))
            {
                _cheatDelay = 30.0f;
            }
            else if (FloatExt.AreEqual(_cheatDelay, 30.0f, 0.001f))
            {
                _cheatDelay = 60.0f;
            }
            else if (FloatExt.AreEqual(_cheatDelay, 60.0f, 0.001f))
            {
                _cheatDelay = 120.0f;
            }
            else if (FloatExt.AreEqual(_cheatDelay, 120.0f, 0.001f))
            {
                _cheatDelay = 180.0f;
            }
            else if (FloatExt.AreEqual(_cheatDelay, 180.0f, 0.001f))
            {
                _cheatDelay = 240.0f;
            }
            else
            {
                _cheatDelay = 300.0f;
            }
        }

        public void Clear()
        {
            _lastInputTime = Time.time;
            // Writes the field directly, bypassing the setter, so clearing while idle raises no
            // OnIdleEnded.
            _idle = false;
            _delay = _cheatDelay;
        }

        [SerializeField]
        private float _delay = 30.0f;

        private bool _idle;
        private float _lastInputTime;
        private static float _cheatDelay = 0;
    }
}
