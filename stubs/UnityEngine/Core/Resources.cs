// Stand-in for Unity's Resources (UnityEngine): Load reads assets/Resources/<path>.json (prefab or asset object) or a
// text file (.txt/.bytes/.xml/.csv/.json) as a TextAsset; art with no file is a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".xml", ".csv", ".json" };

		internal static void ResetCache()
		{
			foreach (Object o in s_Cache.Values)
			{
				if (!ReferenceEquals(o, null))
					o.m_Destroyed = true;
			}
			s_Cache.Clear();
		}

		internal static bool Exists(string path)
		{
			string basePath = AssetPaths.Resource(path);
			foreach (string ext in s_TextExtensions)
			{
				if (File.Exists(basePath + ext))
					return true;
			}
			return false;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type type = systemTypeInstance ?? typeof(Object);
			bool wantsText = typeof(TextAsset).IsAssignableFrom(type) && type != typeof(Object);
			string key = (wantsText ? "text:" : "") + path;
			Object asset;
			if (!s_Cache.TryGetValue(key, out asset) || asset == null)
			{
				asset = Read(path, type, wantsText);
				if (asset != null)
					s_Cache[key] = asset;
			}
			if (asset == null)
				return null;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Read(string path, Type type, bool wantsText)
		{
			string basePath = AssetPaths.Resource(path);
			string assetName = Path.GetFileName(path);
			if (!wantsText && File.Exists(basePath + ".json"))
			{
				Object loaded = AssetLoader.LoadResourceJson(basePath + ".json", assetName);
				if (loaded != null)
					return loaded;
			}
			foreach (string ext in s_TextExtensions)
			{
				if (File.Exists(basePath + ext))
					return new TextAsset(assetName, File.ReadAllBytes(basePath + ext));
			}
			if (IsArtType(type))
			{
				// No art ships with the game: a blank object of the asked type stands in for it.
				Object placeholder = AssetLoader.CreateEngineAsset(type);
				placeholder.name = assetName;
				return placeholder;
			}
			return null;
		}

		// Textures, sounds, materials, fonts, meshes ... : engine asset types that are not scene objects or data.
		static bool IsArtType(Type type)
		{
			if (type.IsAbstract || type == typeof(Object) || type.Assembly != typeof(Object).Assembly)
				return false;
			return !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
				&& !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(TextAsset) && type != typeof(AssetBundle);
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = AssetPaths.Resource(path);
			if (!Directory.Exists(dir))
				return list.ToArray();
			HashSet<string> seen = new HashSet<string>();
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				string name = Path.GetFileNameWithoutExtension(file);
				if (!seen.Add(name))
					continue;
				Object o = Load(path.TrimEnd('/') + "/" + name, systemTypeInstance);
				if (o != null)
					list.Add(o);
			}
			return list.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		// Loaded assets stay cached (the game may still hold them); the operation completes at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_IsDone = true;
			return op;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			// This only drops the object from the cache, so the next Load builds a new one while
			// the old one stays usable. Unity unloads the asset and rejects GameObjects and
			// components.
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_Cache))
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
					s_Cache.Remove(pair.Key);
			}
		}
	}
}
