// Part of the Unity stand-in (UnityEngine): the live GameObjects of the loaded levels and live ScriptableObjects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class SceneRegistry
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();

		internal static void Reset()
		{
			s_Objects.Clear();
			s_ScriptableObjects.Clear();
		}

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static void Unregister(GameObject go)
		{
			s_Objects.Remove(go);
		}

		internal static void Register(ScriptableObject so)
		{
			s_ScriptableObjects.Add(so);
		}

		internal static void Unregister(ScriptableObject so)
		{
			s_ScriptableObjects.Remove(so);
		}

		// A snapshot of every live scene GameObject, in creation order.
		internal static List<GameObject> All()
		{
			return new List<GameObject>(s_Objects);
		}

		internal static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Transform.m_Parent == null)
					roots.Add(go);
			}
			return roots;
		}

		internal static int RootIndex(GameObject go)
		{
			return Roots().IndexOf(go);
		}

		// Live objects of a type: components and GameObjects of active objects, and ScriptableObjects.
		internal static IEnumerable<Object> LiveObjectsOfType(Type type)
		{
			foreach (GameObject go in All())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						yield return c;
				}
			}
			foreach (ScriptableObject so in new List<ScriptableObject>(s_ScriptableObjects))
			{
				if (!so.m_Destroyed && type.IsInstanceOfType(so))
					yield return so;
			}
		}
	}
}
