// Stand-in for Unity's Rect (UnityEngine): a 2D rectangle (x, y, width, height).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		private float _x;
		private float _y;
		private float _width;
		private float _height;

		public Rect(float x, float y, float width, float height)
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		public Rect(Vector2 position, Vector2 size)
			: this(position.x, position.y, size.x, size.y)
		{
		}

		public Rect(Rect source)
			: this(source._x, source._y, source._width, source._height)
		{
		}

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
		{
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public float x { get { return _x; } set { _x = value; } }
		public float y { get { return _y; } set { _y = value; } }
		public float width { get { return _width; } set { _width = value; } }
		public float height { get { return _height; } set { _height = value; } }

		public Vector2 position
		{
			get { return new Vector2(_x, _y); }
			set { _x = value.x; _y = value.y; }
		}

		public Vector2 size
		{
			get { return new Vector2(_width, _height); }
			set { _width = value.x; _height = value.y; }
		}

		public Vector2 center
		{
			get { return new Vector2(_x + _width / 2f, _y + _height / 2f); }
			set { _x = value.x - _width / 2f; _y = value.y - _height / 2f; }
		}

		public Vector2 min { get { return new Vector2(xMin, yMin); } set { xMin = value.x; yMin = value.y; } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } set { xMax = value.x; yMax = value.y; } }

		public float xMin
		{
			// Taking the smaller edge makes a negative width act as positive for Contains and
			// Overlaps. Unity returns x unchanged, so its Contains is false for such rects.
			get { return Math.Min(_x, _x + _width); }
			set { float oldXMax = xMax; _x = value; _width = oldXMax - _x; }
		}

		public float yMin
		{
			get { return Math.Min(_y, _y + _height); }
			set { float oldYMax = yMax; _y = value; _height = oldYMax - _y; }
		}

		public float xMax
		{
			get { return Math.Max(_x, _x + _width); }
			set { _width = value - _x; }
		}

		public float yMax
		{
			get { return Math.Max(_y, _y + _height); }
			set { _height = value - _y; }
		}

		public void Set(float x, float y, float width, float height)
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return Contains(new Vector2(point.x, point.y));
		}

		public bool Overlaps(Rect other)
		{
			return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
		}

		public static bool operator ==(Rect lhs, Rect rhs) { return lhs._x == rhs._x && lhs._y == rhs._y && lhs._width == rhs._width && lhs._height == rhs._height; }
		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

		public bool Equals(Rect other) { return this == other; }
		public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
		public override int GetHashCode() { return _x.GetHashCode() ^ (_width.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_height.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height);
		}
	}
}
