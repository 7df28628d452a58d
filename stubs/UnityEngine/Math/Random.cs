// Stand-in for Unity's Random (UnityEngine): a seeded xorshift128 generator like Unity's.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static uint _x;
		private static uint _y;
		private static uint _z;
		private static uint _w;
		private static int _seed;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		public static int seed
		{
			get { return _seed; }
			set { InitState(value); }
		}

		public static void InitState(int newSeed)
		{
			_seed = newSeed;
			_x = (uint)newSeed;
			_y = _x * 1812433253u + 1u;
			_z = _y * 1812433253u + 1u;
			_w = _z * 1812433253u + 1u;
		}

		private static uint Next()
		{
			uint t = _x ^ (_x << 11);
			_x = _y;
			_y = _z;
			_z = _w;
			_w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
			return _w;
		}

		// A float in [0, 1], both ends inclusive.
		public static float value
		{
			get { return (Next() & 0x7FFFFF) / 8388607f; }
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Lower bound inclusive, upper bound exclusive (when min < max).
		public static int Range(int min, int max)
		{
			if (min < max)
				return min + (int)(Next() % (uint)((long)max - min));
			if (min > max)
				return min - (int)(Next() % (uint)((long)min - max));
			return min;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, Mathf.PI * 2f);
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float angle = Range(0f, Mathf.PI * 2f);
				float r = Mathf.Sqrt(1f - z * z);
				return new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r, z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); }
		}

		// A uniformly distributed random rotation.
		public static Quaternion rotation
		{
			get
			{
				float u1 = value;
				float u2 = Range(0f, Mathf.PI * 2f);
				float u3 = Range(0f, Mathf.PI * 2f);
				float a = Mathf.Sqrt(1f - u1);
				float b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}
	}
}
