// Part of the Unity stand-in (UnityEngine): Instantiate — clones a GameObject hierarchy (or another Object) the way
// Unity's serialization does: serialized fields copied, references into the cloned hierarchy remapped to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Clones a GameObject hierarchy in two passes: it first creates every object and component and
	/// maps originals to clones, then copies fields with references remapped through that map, and
	/// finally registers and activates the clones. ScriptableObjects get their fields copied, and
	/// other Objects get a memberwise copy.
	/// </summary>
	internal static class ObjectCloner
	{
		const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent, bool placeInWorld, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				Debug.LogError("Instantiate: the Object you want to instantiate is null.");
				return null;
			}
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (component != null)
				go = component.m_GameObject;
			if (go != null)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				GameObject clone = CloneHierarchy(go, parent, placeInWorld, position, rotation, map);
				return component != null ? (Object)map[component] : clone;
			}
			ScriptableObject so = original as ScriptableObject;
			if (so != null)
			{
				ScriptableObject copy = ScriptableObject.Construct(so.GetType());
				CopyFields(so, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
				copy.name = so.name + "(Clone)";
				copy.Activate();
				return copy;
			}
			// Engine assets (materials, textures ...): a memberwise copy with its own identity.
			Object other = (Object)original.ShallowCopy();
			other.AssignNewInstanceID();
			other.name = original.name + "(Clone)";
			return other;
		}

		static GameObject CloneHierarchy(GameObject original, Transform parent, bool placeInWorld, Vector3 position, Quaternion rotation, Dictionary<Object, Object> map)
		{
			GameObject root = CloneObjects(original, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			}
			root.name = original.name + "(Clone)";

			Transform t = root.m_Transform;
			Transform ot = original.m_Transform;
			if (ot.m_Parent != null)
			{
				// A non-root original: the clone starts with its world placement.
				t.localPosition = ot.position;
				t.localRotation = ot.rotation;
				t.localScale = ot.lossyScale;
			}
			if (placeInWorld)
			{
				if (parent != null)
					t.SetParent(parent, false);
				t.position = position;
				t.rotation = rotation;
			}
			else if (parent != null)
			{
				t.SetParent(parent, false);
			}

			List<GameObject> created = new List<GameObject>();
			foreach (Object o in map.Keys)
			{
				if (o is GameObject)
					created.Add((GameObject)map[o]);
			}
			foreach (GameObject g in created)
			{
				g.m_InScene = true;
				SceneRegistry.Register(g);
			}
			Lifecycle.ActivateNewObjects(new List<GameObject> { root });
			return root;
		}

		// Creates the clone objects and components (no lifecycle yet), filling the map original -> clone.
		static GameObject CloneObjects(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(original.name, false);
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.isStatic = original.isStatic;
			clone.m_ActiveSelf = original.m_ActiveSelf;
			map[original] = clone;
			map[original.m_Transform] = clone.m_Transform;

			Transform ot = original.m_Transform;
			clone.m_Transform.localPosition = ot.localPosition;
			clone.m_Transform.localRotation = ot.localRotation;
			clone.m_Transform.localScale = ot.localScale;

			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component cc = Lifecycle.CreateComponent(clone, c.GetType(), false);
				if (cc != null)
					map[c] = cc;
			}
			foreach (Transform child in ot.m_Children)
			{
				GameObject childClone = CloneObjects(child.m_GameObject, map);
				childClone.m_Transform.m_Parent = clone.m_Transform;
				clone.m_Transform.m_Children.Add(childClone.m_Transform);
			}
			return clone;
		}

		// Fields set up by the engine itself, never copied.
		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject) || t == typeof(object);
		}

		internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour && to is Behaviour)
				((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
			for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
			{
				bool engineType = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(DeclaredFields))
				{
					if (engineType)
						f.SetValue(to, CopyEngineValue(f.GetValue(from), map));
					else if (IsSerialized(f) && IsSerializableType(f.FieldType, 0))
						f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
				}
			}
		}

		// Stand-in code (this engine, and the plug-ins' stand-ins) keeps its state in plain fields: all of them are copied.
		static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
		}

		// Unity's rule: public or [SerializeField], not static/readonly/[NonSerialized].
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			if (f.IsPublic)
				return true;
			foreach (object attr in f.GetCustomAttributes(false))
			{
				if (attr.GetType().Name == "SerializeField")
					return true;
			}
			return false;
		}

		static bool IsSerializableType(Type t, int depth)
		{
			if (depth > 8)
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
			// A list or one-dimensional array whose elements are themselves lists or arrays passes
			// here and is copied, while Unity's serializer skips such nested containers.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType)
				return true;
			if (t.IsAbstract || t.IsInterface || t.IsGenericType)
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null string, array, list or [Serializable] class value stays null in the clone,
			// while Unity's serializer turns such a field into an empty string, an empty array or
			// list, or a new instance.
			if (value == null)
				return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || t.Assembly == typeof(Object).Assembly && t.IsValueType)
				return value;
			if (t.IsArray)
			{
				Array source = (Array)value;
				Type element = t.GetElementType();
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), element, map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = t.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, element, map, depth + 1));
				return copy;
			}
			if (depth > 8)
				return null;
			// [Serializable] class or struct: a new instance with its serialized fields copied.
			object result = t.IsValueType ? Activator.CreateInstance(t) : CreatePlain(t);
			if (result == null)
				return value;
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(DeclaredFields))
				{
					if (IsSerialized(f) && IsSerializableType(f.FieldType, depth + 1))
						f.SetValue(result, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
				}
			}
			return result;
		}

		internal static object CreatePlain(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
				return ctor.Invoke(null);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// Stand-in components keep all their state: references remapped, arrays and collections copied.
		static object CopyEngineValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null)
				return array.Clone();
			Type t = value != null ? value.GetType() : null;
			if (t != null && t.IsGenericType && t.Namespace == "System.Collections.Generic" && !t.IsValueType)
				return Activator.CreateInstance(t, value);
			return value;
		}
	}
}
