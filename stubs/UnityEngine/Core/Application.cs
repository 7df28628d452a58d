// Stand-in for Unity's Application (UnityEngine): platform facts, paths, Quit, and level loading from assets/Levels.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		internal static bool s_QuitRequested;

		internal static void ResetState()
		{
			s_QuitRequested = false;
			targetFrameRate = -1;
			runInBackground = false;
		}

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
					return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
					return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return false; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string iso = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				switch (iso)
				{
					case "af": return SystemLanguage.Afrikaans;
					case "ar": return SystemLanguage.Arabic;
					case "eu": return SystemLanguage.Basque;
					case "be": return SystemLanguage.Belarusian;
					case "bg": return SystemLanguage.Bulgarian;
					case "ca": return SystemLanguage.Catalan;
					case "zh": return SystemLanguage.Chinese;
					case "cs": return SystemLanguage.Czech;
					case "da": return SystemLanguage.Danish;
					case "nl": return SystemLanguage.Dutch;
					case "en": return SystemLanguage.English;
					case "et": return SystemLanguage.Estonian;
					case "fo": return SystemLanguage.Faroese;
					case "fi": return SystemLanguage.Finnish;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "el": return SystemLanguage.Greek;
					case "he": return SystemLanguage.Hebrew;
					case "hu": return SystemLanguage.Hungarian;
					case "is": return SystemLanguage.Icelandic;
					case "id": return SystemLanguage.Indonesian;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "lv": return SystemLanguage.Latvian;
					case "lt": return SystemLanguage.Lithuanian;
					case "nb":
					case "nn":
					case "no": return SystemLanguage.Norwegian;
					case "pl": return SystemLanguage.Polish;
					case "pt": return SystemLanguage.Portuguese;
					case "ro": return SystemLanguage.Romanian;
					case "ru": return SystemLanguage.Russian;
					case "sr":
					case "hr": return SystemLanguage.SerboCroatian;
					case "sk": return SystemLanguage.Slovak;
					case "sl": return SystemLanguage.Slovenian;
					case "es": return SystemLanguage.Spanish;
					case "sv": return SystemLanguage.Swedish;
					case "th": return SystemLanguage.Thai;
					case "tr": return SystemLanguage.Turkish;
					case "uk": return SystemLanguage.Ukrainian;
					case "vi": return SystemLanguage.Vietnamese;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// ---- Paths ----

		public static string dataPath
		{
			get { return AssetPaths.Root; }
		}

		public static string streamingAssetsPath
		{
			get { return System.IO.Path.Combine(AssetPaths.Root, "StreamingAssets"); }
		}

		public static string persistentDataPath
		{
			get { return AssetPaths.PersistentData; }
		}

		public static string temporaryCachePath
		{
			get { return AssetPaths.TemporaryCache; }
		}

		// ---- Settings ----

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; }

		public static string version
		{
			// Always "1.0", where Unity returns the version set in the player settings.
			get { return "1.0"; }
		}

		public static void Quit()
		{
			// Only sets a flag for the host to read. Unity closes the running player itself.
			s_QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// Only writes a log line, where Unity opens the URL with the system's default handler.
			Debug.Log("Application.OpenURL: " + url);
		}

		// ---- Levels ----

		public static string loadedLevelName
		{
			get { return LevelLoading.s_LoadedLevelName; }
		}

		public static int loadedLevel
		{
			get { return LevelLoading.s_LoadedLevel; }
		}

		public static int levelCount
		{
			get { return LevelLoading.BuildLevels().Count; }
		}

		public static bool isLoadingLevel
		{
			get { return LevelLoading.IsLoading; }
		}

		public static void LoadLevel(string name)
		{
			LevelLoading.Queue(name, false);
		}

		public static void LoadLevel(int index)
		{
			LevelLoading.Queue(LevelLoading.NameForIndex(index), false);
		}

		public static void LoadLevelAdditive(string name)
		{
			LevelLoading.Queue(name, true);
		}

		public static void LoadLevelAdditive(int index)
		{
			LevelLoading.Queue(LevelLoading.NameForIndex(index), true);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return LevelLoading.Queue(name, false);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LevelLoading.Queue(LevelLoading.NameForIndex(index), false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return LevelLoading.Queue(name, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			return LevelLoading.Queue(LevelLoading.NameForIndex(index), true);
		}
	}
}
