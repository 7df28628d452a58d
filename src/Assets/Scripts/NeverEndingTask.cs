/*
 * Task whose DoExecute always reports Running, so it never finishes on its own.
 */
using GameFramework;

namespace Game
{
    public class NeverEndingTask : Task
    {
        protected override Status DoExecute(float deltaTime)
        {
            return Status.Running;
        }
    }
}
