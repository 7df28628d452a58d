// Stand-in for Unity's Time (UnityEngine): clock values driven by EngineLoop.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_FixedTime;
		internal static float s_LevelLoadTime;
		internal static float s_SmoothDeltaTime;
		internal static int s_FrameCount;
		internal static bool s_InFixedStep;
		static float s_FixedDeltaTime = 0.02f;
		static float s_TimeScale = 1f;

		internal static void Reset()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_UnscaledTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_FixedTime = 0f;
			s_LevelLoadTime = 0f;
			s_SmoothDeltaTime = 0f;
			s_FrameCount = 0;
			s_InFixedStep = false;
			s_FixedDeltaTime = 0.02f;
			s_TimeScale = 1f;
			maximumDeltaTime = 0.3333333f;
		}

		// Inside FixedUpdate, time and deltaTime are the fixed-step ones, as in Unity.
		public static float time
		{
			get { return s_InFixedStep ? s_FixedTime : s_Time; }
		}

		public static float deltaTime
		{
			get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledTime
		{
			get { return s_UnscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float fixedTime
		{
			get { return s_FixedTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		public static float smoothDeltaTime
		{
			get { return s_SmoothDeltaTime; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		// Unscaled time since the start, advanced by the frame loop (the host's clock).
		public static float realtimeSinceStartup
		{
			// This stays fixed within a frame, unlike Unity, where each read gives the current
			// real time.
			get { return s_UnscaledTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return s_Time - s_LevelLoadTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		public static int renderedFrameCount
		{
			get { return s_FrameCount; }
		}

		public static float captureFramerate { get; set; }
	}
}
