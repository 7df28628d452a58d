using UnityEngine;

namespace GameFramework {
	// Static Vector2 extention methods (2D vectors on the field are the XZ plane)
	public static class Vector2Ext {

		// Z component of the 3D cross product: positive when b is counterclockwise from a
		public static float Cross(this Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		// Projection of v on the direction of onNormal
		public static Vector2 Project(this Vector2 v, Vector2 onNormal) {
			float sqrMagnitude = Vector2.Dot(onNormal, onNormal);
			if (sqrMagnitude < Mathf.Epsilon) {
				return Vector2.zero;
			}
			return onNormal * (Vector2.Dot(v, onNormal) / sqrMagnitude);
		}

		// Perpendiculars, clockwise (right) and counterclockwise (left)
		public static Vector2 Right(this Vector2 v) { return new Vector2(v.y, -v.x); }
		public static Vector2 Left(this Vector2 v) { return new Vector2(-v.y, v.x); }

		public static Vector3 ToVector3XZ(this Vector2 v) { return new Vector3(v.x, 0.0f, v.y); }
	}

	// Static Vector3 extention methods
	public static class Vector3Ext {

		public static Vector2 ToVector2XZ(this Vector3 v) { return new Vector2(v.x, v.z); }

		public static Vector3 WithY(this Vector3 v, float y) { return new Vector3(v.x, y, v.z); }

		public static float SqrDistanceTo(this Vector3 v, Vector3 other) { return (other - v).sqrMagnitude; }

		public static string ToString(object obj) {
			Vector3 v = (Vector3) obj;
			return "(" + v.x.ToString("0.000") + ", " + v.y.ToString("0.000") + ", " + v.z.ToString("0.000") + ")";
		}
	}
}
