using GameFramework.Math;

namespace Game
{
    /// <summary>
    /// Idle action for the fielder
    /// </summary>
    public class Idle : FielderAction
    {
        /// <summary>
        /// Initializes a new instance of Idle.
        /// </summary>
        /// <param name="fielder"></param>
        public Idle(Fielder fielder) : base(fielder)
        {
            Started = true;
        }

        /// <summary>
        /// Update the state
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteAI(float deltaTime)
        {
            // Speed is zeroed every tick, so anything that sets a speed elsewhere is overridden
            // while this action runs.
            Fielder.MovingSpeed = 0f;
        }
    }
}
