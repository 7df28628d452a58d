/*
 * Fielder dispatcher controller for network observers; only the dispatcher reaches its base, and
 * it adds no behavior.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class NetworkFielderDispatcherController : FielderDispatcherController
    {
        public NetworkFielderDispatcherController(FielderDispatcher obj, Device device)
            : base(obj)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
