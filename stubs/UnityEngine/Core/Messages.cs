// Part of the Unity stand-in (UnityEngine): finds script messages (Awake, Update, SendMessage targets ...) by reflection, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The most derived instance method of that name taking at most maxParams parameters (a zero-parameter one preferred).
		internal static MethodInfo FindMethod(Type type, string name, int maxParams)
		{
			(Type, string, int) key = (type, name, maxParams);
			MethodInfo found;
			if (s_Cache.TryGetValue(key, out found))
				return found;
			found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo withParam = null;
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int count = m.GetParameters().Length;
					if (count == 0)
					{
						found = m;
						break;
					}
					if (count == 1 && maxParams >= 1 && withParam == null)
						withParam = m;
				}
				if (found == null)
					found = withParam;
				if (found != null)
					break;
			}
			s_Cache[key] = found;
			return found;
		}

		// Calls a script method; exceptions are logged like Unity does. A returned IEnumerator runs as a coroutine.
		internal static object Call(Component target, MethodInfo method, object arg)
		{
			object[] args = null;
			ParameterInfo[] ps = method.GetParameters();
			if (ps.Length == 1)
				args = new object[] { arg != null || !ps[0].ParameterType.IsValueType ? arg : Activator.CreateInstance(ps[0].ParameterType) };
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null && mb.m_GameObject.activeInHierarchy)
				CoroutineScheduler.Start(mb, routine, method.Name);
			return result;
		}

		// Calls a message on a single script if it defines it (0 or 1 parameter).
		internal static bool CallIfDefined(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m == null)
				return false;
			Call(mb, m, arg);
			return true;
		}

		// SendMessage on one GameObject: every script having the method receives it.
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				received |= CallIfDefined(mb, name, arg);
			}
			return received;
		}

		// Sends a message to every live script of every active GameObject (OnLevelWasLoaded, OnApplicationQuit, network events ...).
		internal static void SendToAll(string name, object arg)
		{
			foreach (GameObject go in SceneRegistry.All())
			{
				if (go.activeInHierarchy)
					Send(go, name, arg);
			}
		}
	}
}
