/*
 * Fielder dispatcher controller for the AI device; it adds no behavior, and disposal defers to the
 * base class.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class AiFielderDispatcherController : FielderDispatcherController
    {
        public AiFielderDispatcherController(FielderDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
