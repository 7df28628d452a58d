// Stand-in for Unity's PlayerPrefs (UnityEngine): typed key/values kept in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// key -> value (int, float or string)
		static Dictionary<string, object> s_Values;

		static string FilePath
		{
			get { return Path.Combine(AssetPaths.PersistentData, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
					s_Values = Read();
				return s_Values;
			}
		}

		// File format: { "key": { "int": 3 } | { "float": 1.5 } | { "string": "x" }, ... }
		static Dictionary<string, object> Read()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return values;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					foreach (JsonProperty typed in p.Value.EnumerateObject())
					{
						if (typed.Name == "int")
							values[p.Name] = typed.Value.GetInt32();
						else if (typed.Name == "float")
							values[p.Name] = typed.Value.GetSingle();
						else
							values[p.Name] = typed.Value.GetString();
					}
				}
			}
			return values;
		}

		public static void Save()
		{
			using (FileStream stream = File.Create(FilePath))
			using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> pair in Values)
				{
					w.WriteStartObject(pair.Key);
					if (pair.Value is int)
						w.WriteNumber("int", (int)pair.Value);
					else if (pair.Value is float)
						w.WriteNumber("float", (float)pair.Value);
					else
						w.WriteString("string", (string)pair.Value);
					w.WriteEndObject();
				}
				w.WriteEndObject();
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Each Set writes the whole file straight away, and DeleteKey and DeleteAll do too;
			// Unity keeps changes in memory and writes them to disk only on Save or when the
			// application quits.
			Save();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		// Forgets the in-memory copy so the next access re-reads the file (tests pointing GAME_DATA_DIR elsewhere).
		internal static void Unload()
		{
			s_Values = null;
		}
	}
}
