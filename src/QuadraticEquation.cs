using UnityEngine;

namespace Game
{
    /// <summary>
    /// f(t) = a * t^2 + b * t + c, solved for f(t) = value.
    /// </summary>
    public class QuadraticEquation
    {
        private float _a;
        private float _b;
        private float _c;

        public QuadraticEquation( float a, float b, float c )
        {
            _a = a;
            _b = b;
            _c = c;
        }

        /// <summary>
        /// Solves a * t^2 + b * t + c = value. Returns the number of real roots (0, 1 or 2);
        /// the roots are given in ascending order (solution1 <= solution2), a single root in both.
        /// </summary>
        public uint Solve( float value, out float solution1, out float solution2 )
        {
            float c = _c - value;

            solution1 = 0.0f;
            solution2 = 0.0f;

            if( _a == 0.0f )
            {
                if( _b == 0.0f )
                {
                    return( 0 );
                }

                solution1 = -c / _b;
                solution2 = solution1;
                return( 1 );
            }

            float discriminant = _b * _b - 4.0f * _a * c;

            if( discriminant < 0.0f )
            {
                return( 0 );
            }

            if( discriminant == 0.0f )
            {
                solution1 = -_b / ( 2.0f * _a );
                solution2 = solution1;
                return( 1 );
            }

            // q = -(b + sign(b) * sqrt(d)) / 2 avoids subtracting close numbers: roots q / a and c / q
            float root = Mathf.Sqrt( discriminant );
            float q = -0.5f * ( _b + ( _b < 0.0f ? -root : root ) );
            float root1 = q / _a;
            float root2 = c / q;

            solution1 = Mathf.Min( root1, root2 );
            solution2 = Mathf.Max( root1, root2 );
            return( 2 );
        }
    }
}
