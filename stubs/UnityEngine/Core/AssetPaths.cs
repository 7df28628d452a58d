// Part of the Unity stand-in (UnityEngine): where the game's data files (assets/) and saved data live.
using System;
using System.IO;

namespace UnityEngine
{
	internal static class AssetPaths
	{
		static string s_Root;

		// The assets folder: $GAME_ASSETS, else the first "assets" folder found walking up from the program or the current directory.
		internal static string Root
		{
			get
			{
				if (s_Root != null)
					return s_Root;
				string env = Environment.GetEnvironmentVariable("GAME_ASSETS");
				if (!string.IsNullOrEmpty(env))
					return s_Root = Path.GetFullPath(env);
				foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				{
					for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
					{
						string candidate = Path.Combine(dir.FullName, "assets");
						if (Directory.Exists(candidate))
							return s_Root = candidate;
					}
				}
				return s_Root = Path.Combine(Directory.GetCurrentDirectory(), "assets");
			}
		}

		internal static void Reset()
		{
			s_Root = null;
		}

		internal static string Level(string name)
		{
			return Path.Combine(Root, "Levels", name + ".json");
		}

		internal static string Resource(string path)
		{
			return Path.Combine(Root, "Resources", path.Replace('\\', '/').TrimStart('/'));
		}

		// $GAME_DATA_DIR, else ~/.config/unity3d/DefaultCompany/Game (Unity's Linux location); created.
		internal static string PersistentData
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DefaultCompany", "Game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		internal static string TemporaryCache
		{
			get
			{
				string dir = Path.Combine(Path.GetTempPath(), "unity3d", "DefaultCompany", "Game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}
}
