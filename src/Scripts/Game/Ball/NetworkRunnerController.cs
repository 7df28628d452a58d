using UnityEngine;

namespace Game
{
    /// <summary>
    /// A controller of network runners
    /// </summary>
    public class NetworkRunnerController : BaseRunnerController
    {
        /// <summary>
        /// Keeps every base default, so an observed runner never decides anything locally.
        /// </summary>
        public NetworkRunnerController(Runner runner)
            : base(runner)
        {
        }
    }
}
