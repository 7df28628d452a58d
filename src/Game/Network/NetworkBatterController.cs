using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Controllers the batter for the remote user.
    /// </summary>
    public class NetworkBatterController : BatterController
    {
        /// <summary>
        /// Initializes a new instance of the NetworkBatterController class.
        /// </summary>
        /// <param name="runner">The batter the controller is controlling.</param>
        public NetworkBatterController(Runner runner) : base(runner)
        {
        }
    }
}
