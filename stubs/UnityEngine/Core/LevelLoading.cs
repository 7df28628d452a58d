// Part of the Unity stand-in (UnityEngine): Application.LoadLevel* — levels are assets/Levels/<name>.json, loaded at
// the end of the frame; a non-additive load destroys every object not marked DontDestroyOnLoad.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	internal static class LevelLoading
	{
		sealed class Pending
		{
			internal string Name;
			internal bool Additive;
			internal AsyncOperation Operation;
		}

		static readonly List<Pending> s_Pending = new List<Pending>();
		static List<string> s_BuildLevels;
		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel = -1;

		internal static void Reset()
		{
			s_Pending.Clear();
			s_BuildLevels = null;
			s_LoadedLevelName = "";
			s_LoadedLevel = -1;
		}

		internal static bool IsLoading
		{
			get { return s_Pending.Count > 0; }
		}

		// The ordered level names of assets/Levels/BuildSettings.json ({"levels": [..]}), if present.
		internal static List<string> BuildLevels()
		{
			if (s_BuildLevels != null)
				return s_BuildLevels;
			s_BuildLevels = new List<string>();
			string path = Path.Combine(AssetPaths.Root, "Levels", "BuildSettings.json");
			if (File.Exists(path))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					JsonElement levels;
					if (doc.RootElement.TryGetProperty("levels", out levels))
					{
						foreach (JsonElement e in levels.EnumerateArray())
							s_BuildLevels.Add(e.GetString());
					}
				}
			}
			return s_BuildLevels;
		}

		internal static string NameForIndex(int index)
		{
			List<string> levels = BuildLevels();
			if (index < 0 || index >= levels.Count)
			{
				Debug.LogError("Level index " + index + " is not in assets/Levels/BuildSettings.json");
				return null;
			}
			return levels[index];
		}

		// Queues a load for the end of the frame; a missing level logs an error and loads nothing (returns null).
		internal static AsyncOperation Queue(string name, bool additive)
		{
			if (name == null)
				return null;
			if (!File.Exists(AssetPaths.Level(name)))
			{
				Debug.LogError("Level '" + name + "' (" + AssetPaths.Level(name) + ") couldn't be loaded because it is not in the assets.");
				return null;
			}
			Pending p = new Pending();
			p.Name = name;
			p.Additive = additive;
			p.Operation = new AsyncOperation();
			s_Pending.Add(p);
			return p.Operation;
		}

		// End of frame: performs the queued loads in order (an async one waits while allowSceneActivation is false).
		internal static void RunPending()
		{
			while (s_Pending.Count > 0)
			{
				Pending p = s_Pending[0];
				if (!p.Operation.allowSceneActivation)
					return;
				s_Pending.RemoveAt(0);
				LoadNow(p.Name, p.Additive);
				p.Operation.m_IsDone = true;
			}
		}

		internal static bool LoadNow(string name, bool additive)
		{
			string path = AssetPaths.Level(name);
			if (!File.Exists(path))
			{
				Debug.LogError("Level '" + name + "' (" + path + ") couldn't be loaded because it is not in the assets.");
				return false;
			}
			if (!additive)
			{
				foreach (GameObject root in SceneRegistry.Roots())
				{
					if (!root.m_DontDestroyOnLoad && !root.m_Destroyed)
						root.DestroyNow();
				}
			}
			List<GameObject> roots = AssetLoader.LoadLevel(path);
			// A level absent from BuildSettings.json still loads here, with index -1; Unity
			// refuses to load a level that is not in the build settings.
			int index = BuildLevels().IndexOf(name);
			if (!additive)
			{
				s_LoadedLevelName = name;
				s_LoadedLevel = index;
				Time.s_LevelLoadTime = Time.s_Time;
			}
			Lifecycle.ActivateNewObjects(roots);
			Messages.SendToAll("OnLevelWasLoaded", index);
			return true;
		}
	}
}
