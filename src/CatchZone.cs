/*
 * Holds a time window during which the ball can be caught, with the ground-plane positions at its
 * start and end, the horizontal velocity, and the trajectory it lies on. The three constructors
 * differ only in how the end is obtained. It is extrapolated 100 time units with infinite end
 * time, extrapolated over the given duration, or given directly.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class CatchZone
    {
        private Vector2 _startPosition;
        private Vector2 _endPosition;
        private float _startTime;
        private float _endTime;
        private Vector2 _horizontalVelocity;
        private ITrajectory _trajectory;

        public CatchZone( ITrajectory trajectory, Vector2 horizontalVelocity, Vector2 startPosition, float startTime )
        {
            _horizontalVelocity = horizontalVelocity;
            // The open-ended end point lies 100 time units of horizontal travel ahead, and EndTime
            // is infinity. For example, velocity (2, 0) from (0, 0) gives (200, 0).
            Init( trajectory, startPosition, startTime, startPosition + horizontalVelocity * 100.0f, float.PositiveInfinity );
        }

        public CatchZone( ITrajectory trajectory, Vector2 horizontalVelocity, Vector2 startPosition, float startTime, float endTime )
        {
            _horizontalVelocity = horizontalVelocity;
            // The end point assumes straight travel at horizontalVelocity for endTime minus
            // startTime.
            Init( trajectory, startPosition, startTime, startPosition + horizontalVelocity * ( endTime - startTime ), endTime );
        }

        public CatchZone( ITrajectory trajectory, Vector2 horizontalVelocity, Vector2 startPosition, float startTime, Vector2 endPosition, float endTime )
        {
            _horizontalVelocity = horizontalVelocity;
            Init( trajectory, startPosition, startTime, endPosition, endTime );
        }

        public float StartTime { get { return( _startTime ); } }
        public float EndTime { get { return( _endTime ); } }
        public Vector2 StartPosition { get { return( _startPosition ); } }
        public Vector2 EndPosition { get { return( _endPosition ); } }
        public Vector2 HorizontalVelocity { get { return( _horizontalVelocity ); } }
        public ITrajectory Trajectory { get { return( _trajectory ); } }

        private void Init( ITrajectory trajectory, Vector2 startPosition, float startTime, Vector2 endPosition, float endTime )
        {
            _startPosition = startPosition;
            _endPosition = endPosition;
            _startTime = startTime;
            _endTime = endTime;
            _trajectory = trajectory;
        }

        public void DebugDraw( eCatchZoneType type )
        {
            // Each type draws at its own height: enum value 0 at 0.1, value 2 at 0.3.
            float height = (int)( type + 1 ) / 10.0f;
            Debug.DrawLine( _startPosition.ToVector3XZ().WithY( height ), _endPosition.ToVector3XZ().WithY( height ), type.GetColor() );
        }

        public override string ToString()
        {
            return ( "StartTime: " + StartTime + "  EndTime: " + EndTime );
        }
    }
}
