// Stand-in for Unity's Object (UnityEngine): identity, destroyed-equals-null, Destroy, Instantiate, FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gives each object an ID from a static counter and treats destroyed objects as equal to null
	/// in ==, != and the bool conversion. Destroy goes through EngineLoop's queue, and
	/// DestroyImmediate runs DestroyNow at once.
	/// </summary>
	public class Object
	{
		static int s_NextInstanceID = 1;

		string m_Name = "";
		int m_InstanceID;
		internal bool m_Destroyed;
		internal bool m_DestroyQueued;
		internal bool m_DontDestroyOnLoad;

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		// A memberwise copy made by Instantiate gets its own identity.
		internal void AssignNewInstanceID()
		{
			m_InstanceID = s_NextInstanceID++;
			m_Destroyed = false;
			m_DestroyQueued = false;
			m_DontDestroyOnLoad = false;
		}

		internal object ShallowCopy()
		{
			return MemberwiseClone();
		}

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value ?? ""; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		// Alive: not destroyed (a destroyed object compares equal to null).
		internal virtual bool IsAlive
		{
			get { return !m_Destroyed; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || !o.IsAlive;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj))
				return;
			// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset
			// unless it is true.
			obj.DestroyNow();
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		// Performs the destruction (callbacks, detaching); overridden by GameObject and Component.
		internal virtual void DestroyNow()
		{
			m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
				return;
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
				go = c.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
			else
				target.m_DontDestroyOnLoad = true;
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return ObjectCloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCloner.Clone(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, true, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)ObjectCloner.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		// ---- Find ----

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in SceneRegistry.LiveObjectsOfType(type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(SceneRegistry.LiveObjectsOfType(type)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in SceneRegistry.LiveObjectsOfType(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}
	}
}
