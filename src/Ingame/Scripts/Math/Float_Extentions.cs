/*
 * Tests whether two floats differ by no more than an inclusive tolerance.
 */
using UnityEngine;

namespace GameFramework.Math {
	// Static float extention methods
	public static class FloatExt {

		public static bool AreEqual(this float a, float b, float tolerance) { return Mathf.Abs(a - b) <= tolerance; }

	}
}
