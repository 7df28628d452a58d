/*
 * Pitcher controller that produces no pitch data and no movement of its own, returning null and a
 * zero displacement.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class NetworkPitcherController : PitcherController
    {
        public NetworkPitcherController(Fielder pitcher)
            : base(pitcher)
        {

        }

        protected override PitchData CreatePitchData()
        {
            return null;
        }

        public override Vector2 CalculatePitcherDisplacement(float deltaTime)
        {
            return Vector2.zero;
        }
    }
}
