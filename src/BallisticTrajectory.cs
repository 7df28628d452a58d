/*
 * Models a ball's flight under constant gravity and derives the launch velocities that reach a
 * target. An instance keeps the start position, start velocity and gravity, and gives the
 * position, velocity and apex at any time, and the times at a height or a horizontal distance. The
 * static methods pick a flight time from a distance and a speed, then solve for the velocity that
 * reaches the target in that time; another lowers the vertical speed to bound the apex. The
 * ITrajectory members report a trajectory that never decelerates and draw it up to its return to
 * height 0.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    // A ball in free flight: constant horizontal velocity and constant vertical acceleration (gravity).
    // p(t) = p0 + v0 * t + 1/2 * g * t^2 (g on the y axis, negative downward)
    public class BallisticTrajectory : ITrajectory
    {
        private Vector3 _startPosition;
        private Vector3 _startVelocity;
        /// <summary>
        /// Signed vertical acceleration; the apex formulas below only apply when it is negative.
        /// </summary>
        private float _gravity;

        public BallisticTrajectory( Vector3 startPosition, Vector3 startVelocity, float gravity )
        {
            _startPosition = startPosition;
            _startVelocity = startVelocity;
            _gravity = gravity;
        }

        public Vector2 HorizontalVelocity { get { return( _startVelocity.ToVector2XZ() ); } }

        public float GetDistance( float time )
        {
            // Horizontal speed is constant, so distance grows linearly: at 4 units/s the ball
            // covers 10 units in 2.5 s.
            return( HorizontalVelocity.magnitude * time );
        }

        public Vector3 GetPosition( float time )
        {
            Vector3 position = _startPosition + _startVelocity * time;
            position.y += 0.5f * _gravity * time * time;
            return( position );
        }

        public Vector3 GetTangentialVelocity( float time )
        {
            Vector3 velocity = _startVelocity;
            velocity.y += _gravity * time;
            return( velocity );
        }

        public float GetMaxHeight()
        {
            if( _startVelocity.y > 0.0f && _gravity < 0.0f )
            {
                // The apex comes from v^2 = v0^2 + 2 g h: with start height 1, vertical speed 10
                // and gravity -10, the apex is 1 - 100 / -20 = 6.
                return( _startPosition.y - ( _startVelocity.y * _startVelocity.y ) / ( 2.0f * _gravity ) );
            }

            // A ball starting level or downward, or without downward gravity, is highest at its
            // start.
            return( _startPosition.y );
        }

        // Times at which the ball is at the given height, ascending.
        public uint Solve( float height, out float solution1, out float solution2 )
        {
            QuadraticEquation quadraticEquation = new QuadraticEquation( 0.5f * _gravity, _startVelocity.y, _startPosition.y );
            return( quadraticEquation.Solve( height, out solution1, out solution2 ) );
        }

        // Time at which the ball has covered the given horizontal distance.
        public bool Solve( float distance, out float solution )
        {
            float horizontalSpeed = HorizontalVelocity.magnitude;

            if( horizontalSpeed > 0.0f )
            {
                solution = distance / horizontalSpeed;
                return( true );
            }

            solution = 0.0f;
            // With no horizontal speed only a zero distance is reached, at time 0.
            return( distance == 0.0f );
        }

        #region Launch

        // Velocity that brings a ball from start to target in the given time, no faster than the given horizontal speed.
        public static Vector3 GetLaunchVelocity( Vector3 startPosition, Vector3 targetPosition, float time, float horizontalSpeed, float gravity )
        {
            float distance = ( targetPosition.ToVector2XZ() - startPosition.ToVector2XZ() ).magnitude;
            // The flight time is the longer of the requested time and the time at the speed limit:
            // 30 units at speed 10 need at least 3 s, so a 2 s request becomes 3 s.
            float flightTime = Mathf.Max( time, distance / horizontalSpeed );

            return( GetLaunchVelocityForTime( startPosition, targetPosition, flightTime, gravity ) );
        }

        // Velocity that brings a ball from start to target keeping the speed of the given horizontal velocity.
        public static Vector3 GetLaunchVelocity( Vector3 startPosition, Vector3 targetPosition, Vector2 horizontalVelocity, float gravity )
        {
            float distance = ( targetPosition.ToVector2XZ() - startPosition.ToVector2XZ() ).magnitude;
            float flightTime = distance / horizontalVelocity.magnitude;

            return( GetLaunchVelocityForTime( startPosition, targetPosition, flightTime, gravity ) );
        }

        private static Vector3 GetLaunchVelocityForTime( Vector3 startPosition, Vector3 targetPosition, float flightTime, float gravity )
        {
            Vector3 displacement = targetPosition - startPosition;

            Vector2 horizontalVelocity = displacement.ToVector2XZ() / flightTime;
            // Solves y = v t + g t^2 / 2 for v: staying level over 2 s with gravity -10 needs (0 +
            // 20) / 2 = 10.
            float verticalVelocity = ( displacement.y - 0.5f * gravity * flightTime * flightTime ) / flightTime;

            return( horizontalVelocity.ToVector3XZ().WithY( verticalVelocity ) );
        }

        // Lowers the vertical velocity so that the ball goes no higher than maxHeight.
        public static Vector3 LimitToMaximumHeight( Vector3 startPosition, Vector3 startVelocity, float gravity, float maxHeight )
        {
            Vector3 velocity = startVelocity;

            if( velocity.y > 0.0f && gravity < 0.0f )
            {
                float apex = startPosition.y - ( velocity.y * velocity.y ) / ( 2.0f * gravity );

                if( apex > maxHeight )
                {
                    // The new speed is the one whose apex is exactly maxHeight, from v^2 = -2 g
                    // (maxHeight - y0); Max keeps the square root from receiving a negative value
                    // when maxHeight is below the start.
                    velocity.y = Mathf.Sqrt( Mathf.Max( 0.0f, -2.0f * gravity * ( maxHeight - startPosition.y ) ) );
                }
            }

            return( velocity );
        }

        #endregion

        #region ITrajectory implementation

        public void DebugDraw( uint resolution )
        {
            float solution1;
            float solution2;
            // Draws up to the second time Solve returns for height 0 when it reports any solution,
            // otherwise over no time at all.
            float endTime = Solve( 0.0f, out solution1, out solution2 ) > 0 ? solution2 : 0.0f;
            DebugDraw( 0.0f, endTime, resolution );
        }

        public void DebugDraw( float startTime, float endTime, uint resolution )
        {
            float step = ( endTime - startTime ) / resolution;
            Vector3 previousPosition = GetPosition( startTime );

            for( uint i = 1; i <= resolution; ++i )
            {
                Vector3 position = GetPosition( startTime + step * i );
                Debug.DrawLine( previousPosition, position, Color.white );
                previousPosition = position;
            }
        }

        public bool IsDecelerating { get { return false; } }

        public float TimeAtVelocityZero { get { return( float.PositiveInfinity ); } }

        #endregion
    }
}
