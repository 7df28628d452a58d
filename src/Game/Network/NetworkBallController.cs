using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Network controller for the ball.
    /// </summary>
    public class NetworkBallController : BallController
    {
        /// <summary>
        /// Determines lateral acceleration. This class does not have lateral acceleration, so returns 0.
        /// </summary>
        /// <param name="deltaTime">The amount of time that has passed since the last frame.</param>
        protected override float GetLateralAcceleration(float deltaTime)
        {
            // Observers never add lateral acceleration, so Update always writes 0 to the ball.
            return 0f;
        }
    }
}
