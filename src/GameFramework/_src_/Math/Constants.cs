/*
 * Holds float constants: Epsilon is 0.001, Pythagora is the square root of two and
 * InversePythagora is its reciprocal, so multiplying by one equals dividing by the other.
 */
using UnityEngine;
using System;

namespace GameFramework.Math
{
    public static class Constants
    {
        public const float Epsilon = 0.001f; // Constants.Epsilon
        public const float Pythagora = 1.414213562373095f; // Constants.Pythagora
        public const float InversePythagora = 0.707106781186548f;
    }
}
