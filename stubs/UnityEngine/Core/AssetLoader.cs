// Part of the Unity stand-in (UnityEngine): builds levels, prefabs and asset objects from the JSON files under assets/
// (format: notes ASSETS.md) and fills serialized fields by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetLoader
	{
		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// One level/prefab/asset being built: its root objects and the references resolved once all objects exist.
		sealed class Context
		{
			internal string Source;
			internal readonly List<GameObject> Roots = new List<GameObject>();
			internal readonly List<Action> Deferred = new List<Action>();
		}

		// ---- Entry points ----

		// Builds a level's objects as scene objects (not yet activated: the caller runs Awake/OnEnable).
		internal static List<GameObject> LoadLevel(string path)
		{
			Context ctx = new Context();
			ctx.Source = path;
			using (JsonDocument doc = ParseFile(path))
			{
				if (doc == null)
					return ctx.Roots;
				JsonElement objects;
				if (doc.RootElement.TryGetProperty("objects", out objects))
				{
					foreach (JsonElement e in objects.EnumerateArray())
						ctx.Roots.Add(BuildGameObject(e, null, ctx));
				}
			}
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in ctx.Roots)
			{
				foreach (Transform t in root.m_Transform.GetComponentsInChildrenTransforms(true))
					all.Add(t.m_GameObject);
			}
			foreach (GameObject go in all)
			{
				go.m_InScene = true;
				SceneRegistry.Register(go);
			}
			RunDeferred(ctx);
			return ctx.Roots;
		}

		// Reads a Resources .json file: a prefab GameObject (kept out of the scene), an asset object, or null.
		internal static Object LoadResourceJson(string path, string assetName)
		{
			Context ctx = new Context();
			ctx.Source = path;
			Object result = null;
			ScriptableObject so = null;
			using (JsonDocument doc = ParseFile(path))
			{
				if (doc == null)
					return null;
				JsonElement root = doc.RootElement;
				JsonElement go;
				JsonElement typeName;
				if (root.ValueKind != JsonValueKind.Object)
					return null;
				if (root.TryGetProperty("gameObject", out go))
				{
					GameObject prefab = BuildGameObject(go, null, ctx);
					ctx.Roots.Add(prefab);
					result = prefab;
				}
				else if (root.TryGetProperty("type", out typeName))
				{
					Type type = TypeFinder.Find(typeName.GetString());
					if (type == null)
					{
						Debug.LogError(path + ": type '" + typeName.GetString() + "' not found");
						return null;
					}
					if (typeof(ScriptableObject).IsAssignableFrom(type))
						result = so = ScriptableObject.Construct(type);
					else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
						result = CreateEngineAsset(type);
					if (result == null)
						return null;
					result.name = assetName;
					JsonElement fields;
					if (root.TryGetProperty("fields", out fields))
						FillFields(result, fields, ctx);
				}
				else
				{
					return null;
				}
			}
			RunDeferred(ctx);
			if (so != null)
				so.Activate();
			return result;
		}

		// An engine asset object (Material, Texture2D, AudioClip ...) made without its constructor's arguments.
		internal static Object CreateEngineAsset(Type type)
		{
			object o = ObjectCloner.CreatePlain(type);
			Object obj = (Object)o;
			if (obj.GetInstanceID() == 0)
				obj.AssignNewInstanceID();
			return obj;
		}

		static JsonDocument ParseFile(string path)
		{
			try
			{
				return JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
			}
			catch (JsonException e)
			{
				Debug.LogError(path + ": " + e.Message);
				return null;
			}
		}

		static void RunDeferred(Context ctx)
		{
			foreach (Action a in ctx.Deferred)
				a();
		}

		// ---- GameObjects ----

		static GameObject BuildGameObject(JsonElement e, Transform parent, Context ctx)
		{
			GameObject go = new GameObject(GetString(e, "name") ?? "GameObject", false);
			string tag = GetString(e, "tag");
			if (tag != null)
				go.tag = tag;
			JsonElement v;
			if (e.TryGetProperty("layer", out v))
				go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
			if (e.TryGetProperty("active", out v))
				go.m_ActiveSelf = v.GetBoolean();
			if (parent != null)
			{
				go.m_Transform.m_Parent = parent;
				parent.m_Children.Add(go.m_Transform);
			}
			if (e.TryGetProperty("position", out v))
				go.m_Transform.localPosition = (Vector3)ConvertValue(v, typeof(Vector3), ctx, null);
			if (e.TryGetProperty("rotation", out v))
				go.m_Transform.localRotation = (Quaternion)ConvertValue(v, typeof(Quaternion), ctx, null);
			if (e.TryGetProperty("scale", out v))
				go.m_Transform.localScale = (Vector3)ConvertValue(v, typeof(Vector3), ctx, null);

			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement ce in v.EnumerateArray())
					BuildComponent(go, ce, ctx);
				foreach (Component c in go.m_Components.ToArray())
				{
					foreach (Type required in Lifecycle.RequiredTypes(c.GetType()))
					{
						if (go.GetComponent(required) == null && !required.IsAbstract)
							Lifecycle.CreateComponent(go, required, false);
					}
				}
			}
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement child in v.EnumerateArray())
					BuildGameObject(child, go.m_Transform, ctx);
			}
			return go;
		}

		static void BuildComponent(GameObject go, JsonElement ce, Context ctx)
		{
			string typeName = GetString(ce, "type");
			Type type = TypeFinder.Find(typeName);
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError(ctx.Source + ": component type '" + typeName + "' not found (on " + go.name + ")");
				return;
			}
			Component c = type == typeof(Transform) ? go.m_Transform : Lifecycle.CreateComponent(go, type, false);
			if (c == null)
				return;
			JsonElement v;
			if (ce.TryGetProperty("enabled", out v) && !v.GetBoolean())
			{
				Behaviour b = c as Behaviour;
				if (b != null)
					b.m_Enabled = false;
				else
				{
					PropertyInfo p = type.GetProperty("enabled", InstanceMembers);
					if (p != null && p.CanWrite)
						p.SetValue(c, false);
				}
			}
			if (ce.TryGetProperty("fields", out v))
				FillFields(c, v, ctx);
		}

		// ---- Fields ----

		static void FillFields(object target, JsonElement fields, Context ctx)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = FindField(type, p.Name);
				if (f != null)
				{
					object value = ConvertValue(p.Value, f.FieldType, ctx, resolved => f.SetValue(target, resolved));
					if (!(value is DeferredValue))
						f.SetValue(target, value);
					continue;
				}
				PropertyInfo prop = FindProperty(type, p.Name);
				if (prop != null)
				{
					object value = ConvertValue(p.Value, prop.PropertyType, ctx, resolved => prop.SetValue(target, resolved));
					if (!(value is DeferredValue))
						prop.SetValue(target, value);
					continue;
				}
				Debug.LogWarning(ctx.Source + ": no field '" + p.Name + "' on " + type.FullName);
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, InstanceMembers | BindingFlags.DeclaredOnly);
				if (f != null)
					return f;
			}
			return null;
		}

		static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, InstanceMembers | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
					return p;
			}
			return null;
		}

		// Marks a value that is assigned later, once the referenced object exists.
		sealed class DeferredValue
		{
			internal static readonly DeferredValue Instance = new DeferredValue();
		}

		static object ConvertValue(JsonElement v, Type t, Context ctx, Action<object> assignLater)
		{
			if (v.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;

			if (v.ValueKind == JsonValueKind.Object)
			{
				JsonElement r;
				if (v.TryGetProperty("ref", out r))
				{
					string path = r.GetString();
					string component = GetString(v, "component");
					ctx.Deferred.Add(() => assignLater(ResolveRef(path, component, t, ctx)));
					return DeferredValue.Instance;
				}
				if (v.TryGetProperty("asset", out r))
					return LoadAssetRef(r.GetString(), t, ctx);
			}

			if (t == typeof(string))
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool))
				return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsEnum)
			{
				if (v.ValueKind == JsonValueKind.Number)
					return Enum.ToObject(t, v.GetInt64());
				return Enum.Parse(t, v.GetString(), true);
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
				return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(object))
				return PlainValue(v);

			if (v.ValueKind == JsonValueKind.Array)
			{
				if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion)
					|| t == typeof(Color) || t == typeof(Color32) || t == typeof(Rect))
					return ConvertNumbers(Floats(v), t);
				if (t.IsArray)
				{
					Type element = t.GetElementType();
					Array array = Array.CreateInstance(element, v.GetArrayLength());
					int i = 0;
					foreach (JsonElement item in v.EnumerateArray())
					{
						int index = i++;
						object value = ConvertValue(item, element, ctx, resolved => array.SetValue(resolved, index));
						if (!(value is DeferredValue))
							array.SetValue(value, index);
					}
					return array;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					Type element = t.GetGenericArguments()[0];
					IList list = (IList)Activator.CreateInstance(t);
					foreach (JsonElement item in v.EnumerateArray())
					{
						int index = list.Count;
						list.Add(element.IsValueType ? Activator.CreateInstance(element) : null);
						object value = ConvertValue(item, element, ctx, resolved => list[index] = resolved);
						if (!(value is DeferredValue))
							list[index] = value;
					}
					return list;
				}
			}

			if (v.ValueKind == JsonValueKind.Number)
			{
				// Types built from a number, like LayerMask.
				MethodInfo implicitOp = t.GetMethod("op_Implicit", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(int) }, null);
				if (implicitOp != null)
					return implicitOp.Invoke(null, new object[] { v.GetInt32() });
			}

			if (v.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t))
			{
				// [Serializable] class or struct.
				object instance = t.IsValueType ? Activator.CreateInstance(t) : ObjectCloner.CreatePlain(t);
				FillFields(instance, v, ctx);
				return instance;
			}

			if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t))
				return LoadAssetRef(v.GetString(), t, ctx);

			Debug.LogWarning(ctx.Source + ": cannot read " + v.GetRawText() + " as " + t.FullName);
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}

		static object PlainValue(JsonElement v)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.String: return v.GetString();
				case JsonValueKind.Number: return v.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		static float[] Floats(JsonElement v)
		{
			float[] values = new float[v.GetArrayLength()];
			int i = 0;
			foreach (JsonElement e in v.EnumerateArray())
				values[i++] = e.GetSingle();
			return values;
		}

		static float At(float[] a, int i, float fallback)
		{
			return i < a.Length ? a[i] : fallback;
		}

		static object ConvertNumbers(float[] a, Type t)
		{
			if (t == typeof(Vector2))
				return new Vector2(At(a, 0, 0f), At(a, 1, 0f));
			if (t == typeof(Vector3))
				return new Vector3(At(a, 0, 0f), At(a, 1, 0f), At(a, 2, 0f));
			if (t == typeof(Vector4))
				return new Vector4(At(a, 0, 0f), At(a, 1, 0f), At(a, 2, 0f), At(a, 3, 0f));
			if (t == typeof(Quaternion))
				return a.Length >= 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(At(a, 0, 0f), At(a, 1, 0f), At(a, 2, 0f));
			if (t == typeof(Color))
				return new Color(At(a, 0, 0f), At(a, 1, 0f), At(a, 2, 0f), At(a, 3, 1f));
			if (t == typeof(Color32))
				return new Color32((byte)At(a, 0, 0f), (byte)At(a, 1, 0f), (byte)At(a, 2, 0f), (byte)At(a, 3, 255f));
			return new Rect(At(a, 0, 0f), At(a, 1, 0f), At(a, 2, 0f), At(a, 3, 0f));
		}

		// ---- References ----

		// { "asset": "Resources/Path" } (the "Resources/" prefix optional): loaded like Resources.Load.
		static object LoadAssetRef(string path, Type t, Context ctx)
		{
			string p = path.Replace('\\', '/');
			if (p.StartsWith("Resources/") && !Resources.Exists(p))
				p = p.Substring("Resources/".Length);
			Type loadType = typeof(Component).IsAssignableFrom(t) ? typeof(GameObject) : t;
			Object asset = Resources.Load(p, loadType);
			if (asset == null)
			{
				Debug.LogError(ctx.Source + ": asset '" + path + "' not found");
				return null;
			}
			return Adapt(asset, t);
		}

		// A GameObject where a component (or Transform) is wanted gives its component of that type.
		static object Adapt(Object o, Type t)
		{
			GameObject go = o as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(t))
				return go.GetComponent(t);
			if (o != null && !t.IsInstanceOfType(o))
				return null;
			return o;
		}

		static object ResolveRef(string path, string component, Type t, Context ctx)
		{
			GameObject go = FindByPath(path, ctx.Roots) ?? FindByPath(path, SceneRegistry.Roots());
			if (go == null)
			{
				Debug.LogError(ctx.Source + ": reference '" + path + "' not found");
				return null;
			}
			if (!string.IsNullOrEmpty(component))
			{
				Component c = go.GetComponent(component);
				if (c == null)
					Debug.LogError(ctx.Source + ": no component '" + component + "' on '" + path + "'");
				return c != null && t.IsInstanceOfType(c) ? c : Adapt(c, t);
			}
			return Adapt(go, t);
		}

		// "Root/Child/Grandchild" from one of the roots (or, failing that, relative to a root).
		static GameObject FindByPath(string path, List<GameObject> roots)
		{
			string p = path.Trim('/');
			int slash = p.IndexOf('/');
			string first = slash < 0 ? p : p.Substring(0, slash);
			foreach (GameObject root in roots)
			{
				if (root.name != first)
					continue;
				if (slash < 0)
					return root;
				Transform found = root.m_Transform.Find(p.Substring(slash + 1));
				if (found != null)
					return found.m_GameObject;
			}
			foreach (GameObject root in roots)
			{
				Transform found = root.m_Transform.Find(p);
				if (found != null)
					return found.m_GameObject;
			}
			return null;
		}

		static string GetString(JsonElement e, string name)
		{
			JsonElement v;
			if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String)
				return v.GetString();
			return null;
		}
	}
}
