// Part of the Unity stand-in (UnityEngine): Awake/OnEnable/Start/OnDisable/OnDestroy sequencing as Unity does it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		// Awoken scripts in creation order (the order of Update calls).
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();

		internal static void Reset()
		{
			s_Behaviours.Clear();
			s_PendingStart.Clear();
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			return new List<MonoBehaviour>(s_Behaviours);
		}

		static readonly HashSet<KeyValuePair<GameObject, Type>> s_Adding = new HashSet<KeyValuePair<GameObject, Type>>();

		// Creates the component with its gameObject already set (so its constructor sees it), like Unity.
		internal static Component CreateComponent(GameObject go, Type type, bool addRequired)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add a component of type " + type);
				return null;
			}
			if (addRequired)
			{
				// Two components may require each other: the one being added is not added again for the other.
				s_Adding.Add(new KeyValuePair<GameObject, Type>(go, type));
				try
				{
					foreach (Type required in RequiredTypes(type))
					{
						if (go.GetComponent(required) == null && !required.IsAbstract && !s_Adding.Contains(new KeyValuePair<GameObject, Type>(go, required)))
							AddComponent(go, required, go.m_InScene);
					}
				}
				finally
				{
					s_Adding.Remove(new KeyValuePair<GameObject, Type>(go, type));
				}
			}
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null)
			{
				Debug.LogError("AddComponent: " + type + " has no parameterless constructor");
				return null;
			}
			Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			c.m_GameObject = go;
			try
			{
				ctor.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			go.m_Components.Add(c);
			return c;
		}

		// Types named by [RequireComponent] attributes (read by reflection from the attribute's Type members).
		internal static IEnumerable<Type> RequiredTypes(Type type)
		{
			foreach (object attr in type.GetCustomAttributes(true))
			{
				Type attrType = attr.GetType();
				if (attrType.Name != "RequireComponent" && attrType.Name != "RequireComponentAttribute")
					continue;
				foreach (FieldInfo f in attrType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.FieldType == typeof(Type) && f.GetValue(attr) is Type t)
						yield return t;
				}
			}
		}

		internal static Component AddComponent(GameObject go, Type type, bool runLifecycle)
		{
			Component c = CreateComponent(go, type, true);
			if (c != null && runLifecycle && go.activeInHierarchy)
				Activate(c);
			return c;
		}

		// Awake, then OnEnable when enabled.
		internal static void Activate(Component c)
		{
			Awake(c);
			if (!c.m_Destroyed && c.IsEnabledFlag && c.m_GameObject.activeInHierarchy)
				Enable(c);
		}

		static void Awake(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed)
				return;
			c.m_Awoken = true;
			c.OnEngineAwake();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_Behaviours.Add(mb);
				CallMessage(mb, "Awake");
			}
		}

		static void Enable(Component c)
		{
			if (c.m_EnabledState || c.m_Destroyed)
				return;
			c.m_EnabledState = true;
			c.OnEngineEnable();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (!mb.m_Started && !mb.m_StartQueued)
				{
					mb.m_StartQueued = true;
					s_PendingStart.Add(mb);
				}
				CallMessage(mb, "OnEnable");
			}
		}

		static void Disable(Component c)
		{
			if (!c.m_EnabledState)
				return;
			c.m_EnabledState = false;
			c.OnEngineDisable();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				CallMessage(mb, "OnDisable");
		}

		internal static void CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = Messages.FindMethod(mb.GetType(), name, 0);
			if (m != null && m.GetParameters().Length == 0)
				Messages.Call(mb, m, null);
		}

		// A component's enabled flag changed.
		internal static void EnabledChanged(Component c)
		{
			if (c.m_Destroyed || c.m_GameObject == null || !c.m_GameObject.activeInHierarchy)
				return;
			if (c.IsEnabledFlag)
				Activate(c);
			else
				Disable(c);
		}

		// The object (and so its active subtree) became active or inactive in the hierarchy.
		internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
		{
			if (nowActive)
			{
				foreach (Transform t in go.m_Transform.GetComponentsInChildrenTransforms(false))
				{
					foreach (Component c in t.m_GameObject.m_Components.ToArray())
					{
						if (t.m_GameObject.activeInHierarchy)
							Activate(c);
					}
				}
			}
			else
			{
				List<Transform> subtree = new List<Transform>();
				CollectActiveSelf(go.m_Transform, subtree);
				foreach (Transform t in subtree)
				{
					foreach (Component c in t.m_GameObject.m_Components.ToArray())
					{
						Disable(c);
						if (c is MonoBehaviour mb)
							CoroutineScheduler.StopAll(mb);
					}
				}
			}
		}

		static void CollectActiveSelf(Transform t, List<Transform> list)
		{
			list.Add(t);
			foreach (Transform child in t.m_Children)
			{
				if (child.m_GameObject.m_ActiveSelf)
					CollectActiveSelf(child, list);
			}
		}

		// Scene objects built inactive-free (level load, Instantiate): activate them after all exist.
		internal static void ActivateNewObjects(List<GameObject> roots)
		{
			foreach (GameObject root in roots)
			{
				if (!root.m_Destroyed && root.activeInHierarchy)
					HierarchyActivationChanged(root, true);
			}
		}

		// ---- Start / per-frame ----

		internal static void RunPendingStarts()
		{
			while (s_PendingStart.Count > 0)
			{
				List<MonoBehaviour> batch = new List<MonoBehaviour>(s_PendingStart);
				s_PendingStart.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.m_StartQueued = false;
					if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledState)
						continue;
					mb.m_Started = true;
					CallMessage(mb, "Start");
				}
			}
		}

		internal static void RunUpdatePhase(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState)
					continue;
				MethodInfo m = Messages.FindMethod(mb.GetType(), message, 0);
				if (m != null && m.GetParameters().Length == 0)
					Messages.Call(mb, m, null);
			}
		}

		// ---- Destruction ----

		internal static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
				return;
			}
			if (c.m_Destroyed)
				return;
			Disable(c);
			if (c.m_Awoken)
			{
				if (c is MonoBehaviour mb)
					CallMessage(mb, "OnDestroy");
				c.OnEngineDestroy();
			}
			Forget(c);
			if (c.m_GameObject != null)
				c.m_GameObject.m_Components.Remove(c);
		}

		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb)
			{
				CoroutineScheduler.StopAll(mb);
				InvokeScheduler.Cancel(mb, null);
				s_Behaviours.Remove(mb);
				s_PendingStart.Remove(mb);
			}
		}

		internal static void DestroyGameObject(GameObject go)
		{
			List<Transform> subtree = go.m_Transform.GetComponentsInChildrenTransforms(true);
			foreach (Transform t in subtree)
			{
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
					Disable(c);
			}
			foreach (Transform t in subtree)
			{
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					if (c.m_Awoken && !c.m_Destroyed)
					{
						if (c is MonoBehaviour mb)
							CallMessage(mb, "OnDestroy");
						c.OnEngineDestroy();
					}
				}
			}
			Transform parent = go.m_Transform.m_Parent;
			if (parent != null)
				parent.m_Children.Remove(go.m_Transform);
			go.m_Transform.m_Parent = null;
			foreach (Transform t in subtree)
			{
				foreach (Component c in t.m_GameObject.m_Components)
					Forget(c);
				t.m_GameObject.m_Destroyed = true;
				SceneRegistry.Unregister(t.m_GameObject);
			}
		}
	}
}
