/*
 * Places a trajectory whose own clock starts at zero into an absolute time window from StartTime
 * to EndTime. Position and velocity queries subtract StartTime before calling the wrapped
 * ITrajectory. The Solve methods add StartTime back, and the distance and height variants reject
 * times outside the window. StartPosition and EndPosition are evaluated at the window's ends, so
 * both times must be set before they are read.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class BaseballSubTrajectory
    {
        public BaseballSubTrajectory( ITrajectory trajectory ) { this.trajectory = trajectory; }

        public Vector3 GetPosition( float time ) { return( trajectory.GetPosition( time - StartTime ) ); }
        public Vector3 GetTangentialVelocity( float time ) { return( trajectory.GetTangentialVelocity( time - StartTime ) ); }
        public float GetMaxHeight() { return( trajectory.GetMaxHeight() ); }
        /// <summary>
        /// Intersects the circle with the straight ground-plane segment from StartPosition to
        /// EndPosition, not with the curved path. Each crossing is then turned into a time by
        /// solving for its distance from the start. The returned count is the number of segment
        /// crossings, even when a distance solve fails. A PointTrajectory gives zero.
        /// </summary>
        public uint Solve( Vector2 center, float radius, out float solution1, out float solution2 )
        {
            solution1 = 0.0f;
            solution2 = 0.0f;

            if( trajectory is PointTrajectory )
            {
                return 0;
            }

            Vector2 intersection1;
            Vector2 intersection2;
            Vector2 startPosition = StartPosition.ToVector2XZ();
            Vector2 endPosition = EndPosition.ToVector2XZ();

            uint solutionCount = VectorTools.CircleLineSegmentIntersect( center, radius, startPosition, endPosition, out intersection1, out intersection2 );
            if( solutionCount > 0 )
            {
                // 0.001 is taken off the distance and the result floored at zero, so a crossing at
                // the start gives distance 0.
                float distance1 = Mathf.Max( 0.0f, ( intersection1 - startPosition ).magnitude - 0.001f );
                bool solutionFound1 = Solve( distance1, out solution1 );
            }
            if( solutionCount > 1 )
            {
                float distance2 = Mathf.Max( 0.0f, ( intersection2 - startPosition ).magnitude - 0.001f );
                bool solutionFound2 = Solve( distance2, out solution2 );
            }

            return( solutionCount );
        }
        
        public bool Solve( float distance, out float solution )
        {
            if( trajectory.Solve( distance, out solution ) )
            {
                solution += StartTime;

                // Rejects times outside the window. For example, StartTime 2, EndTime 3 and a
                // local solution of 1.5 give 3.5, so the result is false.
                if( solution >= StartTime && solution <= EndTime )
                {
                    return( true );
                }
            }

            return( false );
        }

        public uint Solve( float height, out float solution1, out float solution2 )
        {
            // Both roots are shifted to absolute time, then roots outside the window are dropped,
            // and if the first is outside, the second moves into solution1. With a window of 2 to
            // 3 and absolute roots 1.8 and 2.6, the result is 1 with solution1 2.6.
            uint count = trajectory.Solve( height, out solution1, out solution2 );
            solution1 += StartTime;
            solution2 += StartTime;

            uint resultCount = count;
            
            if( count >= 1 )
            {
                if( solution1 < StartTime || solution1 > EndTime)
                {
                    --resultCount;
                    solution1 = solution2;
                }
            }
            
            if( count == 2 )
            {
                if( solution2 < StartTime || solution2 > EndTime)
                {
                    --resultCount;
                }
            }

            return( resultCount );
        }
        
        public void DebugDraw( uint resolution )
        {
            // Draws over the wrapped trajectory's local span, 0 to the window's duration.
            trajectory.DebugDraw( 0.0f, EndTime - StartTime, resolution );
        }

        public bool IsBallistic { get { return( trajectory is BallisticTrajectory ); } }
        public bool IsRolling { get { return( trajectory is RollingTrajectory ); } }

        public float StartTime { get { return( _startTime ); } set { _startTime = value; } }
        public float EndTime { get { return( _endTime ); } set { _endTime = value; } }
        public Vector3 StartPosition { get { return GetPosition(_startTime); } }
        public Vector3 EndPosition { get { return GetPosition(_endTime); } }
        public float duration { get { return( EndTime - StartTime ); } }
        public ITrajectory trajectory;

        public override string ToString()
        {
            return ("Trajectory type: " + trajectory.GetType().Name + "  StartTime: " + StartTime + "  EndTime: " + EndTime);
        }

        private float _startTime;
        private float _endTime;
    }
}
