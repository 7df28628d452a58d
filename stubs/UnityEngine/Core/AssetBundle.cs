// Stand-in for Unity's AssetBundle (UnityEngine): a bundle is a folder of assets/Resources named after the bundle;
// its assets load like Resources.Load("<bundle>/<name>").
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		string m_Folder;

		AssetBundle(string folder)
		{
			m_Folder = folder;
			name = folder;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return new AssetBundle(Path.GetFileNameWithoutExtension(path));
		}

		public static AssetBundle CreateFromFile(string path)
		{
			return LoadFromFile(path);
		}

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			Debug.LogError("AssetBundle.CreateFromMemoryImmediate: bundle data cannot be read by the stand-in");
			return null;
		}

		public Object mainAsset
		{
			get { return Load(m_Folder); }
		}

		public bool Contains(string name)
		{
			return Resources.Exists(m_Folder + "/" + name) || Load(name) != null;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			return Resources.Load(m_Folder + "/" + name, type);
		}

		public Object LoadAsset(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object LoadAsset(string name, Type type)
		{
			return Load(name, type);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return Load(name, typeof(T)) as T;
		}

		public Object[] LoadAll()
		{
			return Resources.LoadAll(m_Folder);
		}

		public Object[] LoadAll(Type type)
		{
			return Resources.LoadAll(m_Folder, type);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			// unloadAllLoadedObjects is ignored, so objects loaded from the bundle stay alive.
			// Unity destroys them when the flag is true.
			m_Destroyed = true;
		}
	}
}
