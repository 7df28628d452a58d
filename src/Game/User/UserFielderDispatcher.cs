/*
 * Fielder dispatcher controller for a local user's device; only the dispatcher reaches its base,
 * and it adds no behavior.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class UserFielderDispatcherController : FielderDispatcherController
    {
        public UserFielderDispatcherController(FielderDispatcher obj, Device device)
            : base(obj)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
