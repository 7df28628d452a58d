// Stand-in for Unity's Screen (UnityEngine): a plain 1280x720 screen whose values the game (or host) may set.
namespace UnityEngine
{
	public static class Screen
	{
		static int s_Width = 1280;
		static int s_Height = 720;

		internal static void Reset()
		{
			s_Width = 1280;
			s_Height = 720;
			fullScreen = false;
			orientation = ScreenOrientation.LandscapeLeft;
			sleepTimeout = -2;
		}

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static float dpi
		{
			// Always 96 here; Unity reports the real display's DPI, or 0 when it cannot determine
			// it.
			get { return 96f; }
		}

		public static bool fullScreen { get; set; }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		// SleepTimeout.NeverSleep (-1) or SystemSetting (-2), or seconds.
		public static int sleepTimeout { get; set; } = -2;

		public static bool showCursor { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			// The preferred refresh rate is ignored.
			SetResolution(width, height, fullscreen);
		}
	}
}
