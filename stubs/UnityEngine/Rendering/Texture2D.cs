// Stand-in for Unity's Texture2D (UnityEngine): a texture holding its pixels (a blank placeholder when loaded as art).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color[] _pixels;

		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.ARGB32, true)
		{
		}

		// The blank placeholder made for texture art that does not ship (see Resources).
		private Texture2D()
			: this(2, 2, TextureFormat.ARGB32, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width;
			base.height = height;
			this.format = format;
			mipmapCount = mipmap ? 1 + (int)Mathf.Log(Mathf.Max(width, height), 2f) : 1;
			_pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return _pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				_pixels[y * width + x] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])_pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			System.Array.Copy(colors, _pixels, System.Math.Min(colors.Length, _pixels.Length));
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		// Reads from the active render target; render targets hold no pixels here, so the area becomes clear.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.clear);
		}

		public bool Resize(int newWidth, int newHeight)
		{
			base.width = newWidth;
			base.height = newHeight;
			_pixels = new Color[newWidth * newHeight];
			return true;
		}
	}
}
