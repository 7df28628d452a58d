// Stand-in for Unity's GameObject (UnityEngine): components, tags, layers, active flags, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		/// <summary>
		/// Keeps each object's components in one list with its Transform first, registers objects
		/// made through the public constructors with SceneRegistry, and leaves activation,
		/// component creation and destruction to Lifecycle. Lookups skip destroyed components, and
		/// the Find methods only return registered objects that are active in the hierarchy.
		/// </summary>
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// False for prefab/asset objects (not part of any loaded level: no lifecycle, not found by Find).
		internal bool m_InScene;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene)
			{
				m_InScene = true;
				SceneRegistry.Register(this);
			}
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted and null becomes Untagged, while Unity throws a
			// UnityException when a tag is not defined in the Tags and Layers settings.
			set { m_Tag = value ?? "Untagged"; }
		}

		public int layer
		{
			get { return m_Layer; }
			// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
			// otherwise.
			set { m_Layer = value; }
		}

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_InScene || m_Destroyed)
					return false;
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		// Active flags of this object and all its parents (true for an active prefab too).
		internal bool ActiveInTree
		{
			get
			{
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				}
				return !m_Destroyed;
			}
		}

		// Unity 4 name of activeSelf/SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive)
				Lifecycle.HierarchyActivationChanged(this, isActive);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_Transform.GetComponentsInChildrenTransforms(true))
				t.m_GameObject.SetActive(state);
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		// ---- Components ----

		public Component AddComponent(Type componentType)
		{
			return Lifecycle.AddComponent(this, componentType, m_InScene);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type t = TypeFinder.Find(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: type '" + className + "' not found");
				return null;
			}
			return AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.m_Destroyed)
					continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type || t.FullName == type)
						return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			}
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
					results.Add((T)(object)c);
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (Transform t in m_Transform.GetComponentsInChildrenTransforms(includeInactive))
			{
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (Transform t in m_Transform.GetComponentsInChildrenTransforms(includeInactive))
			{
				T c = t.m_GameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (Transform t in m_Transform.GetComponentsInChildrenTransforms(includeInactive))
				list.AddRange(t.m_GameObject.GetComponents(type));
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Transform t in m_Transform.GetComponentsInChildrenTransforms(includeInactive))
				list.AddRange(t.m_GameObject.GetComponents<T>());
			return list.ToArray();
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (!t.m_GameObject.ActiveInTree)
					continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (!t.m_GameObject.ActiveInTree)
					continue;
				T c = t.m_GameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (includeInactive || t.m_GameObject.ActiveInTree)
					list.AddRange(t.m_GameObject.GetComponents<T>());
			}
			return list.ToArray();
		}

		// ---- Messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void SendMessageUpwards(string methodName)
		{
			SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
				received |= Messages.Send(t.m_GameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in m_Transform.GetComponentsInChildrenTransforms(false))
				received |= Messages.Send(t.m_GameObject, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// ---- Find ----

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in SceneRegistry.Roots())
				{
					if (root.name != rootName || !root.activeInHierarchy)
						continue;
					if (slash < 0)
						return root;
					Transform found = root.m_Transform.Find(path.Substring(slash + 1));
					if (found != null && found.m_GameObject.activeInHierarchy)
						return found.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in SceneRegistry.All())
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in SceneRegistry.All())
			{
				// An undefined tag finds nothing here, and the same holds in
				// FindGameObjectsWithTag, while Unity throws a UnityException for it.
				if (go.m_Tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in SceneRegistry.All())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
					list.Add(go);
			}
			return list.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// Cylinder gets a MeshCollider here, while Unity gives its cylinder primitive a
			// CapsuleCollider.
			string collider = type == PrimitiveType.Sphere ? "SphereCollider"
				: type == PrimitiveType.Capsule ? "CapsuleCollider"
				: type == PrimitiveType.Cube ? "BoxCollider" : "MeshCollider";
			foreach (string typeName in new string[] { "MeshFilter", "MeshRenderer", collider })
			{
				Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
				if (t != null)
					go.AddComponent(t);
			}
			return go;
		}

		// ---- Destruction ----

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			Lifecycle.DestroyGameObject(this);
		}
	}
}
