// Stand-in for Unity's ScriptableObject (UnityEngine): data assets created by CreateInstance or read from assets/.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = Construct(type);
			if (so != null)
				so.Activate();
			return so;
		}

		public static ScriptableObject CreateInstance(string className)
		{
			return CreateInstance(TypeFinder.Find(className));
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		// Builds the instance without running Awake/OnEnable (the asset loader fills fields first).
		internal static ScriptableObject Construct(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("ScriptableObject.CreateInstance: cannot create " + type);
				return null;
			}
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			return so;
		}

		// Registers the instance as live and runs Awake then OnEnable.
		internal void Activate()
		{
			SceneRegistry.Register(this);
			CallMessage("Awake");
			CallMessage("OnEnable");
		}

		void CallMessage(string message)
		{
			for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null)
					continue;
				try
				{
					m.Invoke(this, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
				return;
			}
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			CallMessage("OnDisable");
			CallMessage("OnDestroy");
			m_Destroyed = true;
			SceneRegistry.Unregister(this);
		}
	}
}
