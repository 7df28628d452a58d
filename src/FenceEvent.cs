/*
 * Records one fence cast hit and the time the ball reaches it. BaseballTrajectory sets Collide
 * when the ball actually strikes that fence.
 */
using UnityEngine;

namespace Game
{
    public class FenceEvent
    {
        private RaycastHit _hit;

        public FenceEvent( RaycastHit hit, float time ) 
        {
            _hit = hit;
            Time = time;
        }

        #region Accessors

        public float Time { get; set; }
        public bool Collide { get; set; }

        public Vector3 Normal { get { return ( _hit.normal ); } }

        public RaycastHit Hit { get { return ( _hit ); } }

        #endregion
    }
}
