// Stand-in for Unity's QualitySettings (UnityEngine): the current quality level and shadow settings.
namespace UnityEngine
{
	public static class QualitySettings
	{
		private static int _level = 3;

		public static string[] names { get; } = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static float shadowDistance { get; set; } = 150f;
		public static int shadowCascades { get; set; } = 4;
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;

		public static int GetQualityLevel()
		{
			return _level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			// Only the index changes here. Unlike Unity, the shadow, anti-aliasing and vSync
			// values stay as they were.
			_level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}
}
