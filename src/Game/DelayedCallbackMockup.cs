/*
 * Runs a callback once, after a delay counted in simulation logic time. The constructor subscribes
 * OnExecute to SimulationManager's OnLogic, and each tick subtracts deltaTime. When the remainder
 * reaches zero or below, it unsubscribes, calls the callback and clears it. Dispose unsubscribes
 * without calling it.
 */
using System;
using UnityEngine;

namespace Game
{
    public class DelayedCallbackMockup : IDisposable
    {
        public delegate void OnDone();
        public OnDone OnDoneCB;

        private float _delay;
        private IExecute _executer;
  
        public DelayedCallbackMockup(float delay, OnDone callback)
        {
            _executer = ManagerSingleton<SimulationManager>.Instance;
            _executer.OnLogic += OnExecute;
            _delay = delay;

            OnDoneCB += callback;                        
        }
        
        public void OnExecute(float deltaTime)
        {
            _delay -= deltaTime;
            
            if(_delay <= 0)
            {
                _executer.OnLogic -= OnExecute;
                OnDoneCB();
                OnDoneCB = null;
            }
        }

        public void Dispose()
        {
            _executer.OnLogic -= OnExecute;
            _executer = null;
        }
    }
}
