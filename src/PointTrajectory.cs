/*
 * Describes a ball at rest at a fixed point, with zero velocity, no height crossings, and a
 * maximum height equal to the point's height. It is the last segment of a BaseballTrajectory, so
 * queries at late times resolve to the resting position.
 */
using GameFramework;
using System.ComponentModel.Design;
using UnityEngine;

namespace Game
{
    public class PointTrajectory : ITrajectory
    {
        private Vector3 _point;

        public PointTrajectory( Vector3 point )
        {
            _point = point;
        }

        public Vector2 HorizontalVelocity { get { return ( Vector2.zero ); } }
        
        public float GetDistance( float time )
        {
            return( 0.0f );
        }

        public Vector3 GetPosition( float time )
        {
            return( _point );
        }

        public Vector3 GetTangentialVelocity( float time )
        {
            return( Vector3.zero );
        }

        public float GetMaxHeight()
        {
            return( _point.y );
        }

        /// <summary>
        /// Reports no crossings even at the point's own height, so catch zones judge this segment
        /// by its starting height.
        /// </summary>
        public uint Solve( float y, out float solution1, out float solution2 )
        {
            solution1 = 0.0f;
            solution2 = 0.0f;

            return( 0 );
        }

        public bool Solve( float distance, out float solution )
        {
            solution = 0.0f;
            // Only a zero distance is reachable, at time 0.
            return( distance == 0.0f );
        }

        #region ITrajectory implementation

        public void DebugDraw( uint resolution ) { DebugDraw( 0.0f, 0.0f, resolution ); }

        public void DebugDraw( float startTime, float endTime, uint resolution )
        {
        }

        public bool IsDecelerating { get { return false; } }

        public float TimeAtVelocityZero { get { return 0.0f; } }
	
	    #endregion
    }
}
