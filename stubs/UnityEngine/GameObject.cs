// Stand-in for the Unity engine's GameObject, written for this game's headless build: active state, tag, layer,
// components, and the scene lookups (Find, FindWithTag).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_inScene;         // false for a prefab asset: its scripts don't run
		string m_tag = "Untagged";

		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity accepts only layers 0 to 31 and
		/// logs an error for any other value.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Engine.AttachComponent(this, new Transform());
			if (inScene)
				Engine.AddToScene(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf)
						return false;
				return true;
			}
		}
		public void SetActive(bool value) { Engine.SetActive(this, value); }

		/// <summary>
		/// Any string becomes the tag here, and CompareTag only compares strings; Unity throws when
		/// the tag is not defined in the project's tag list, and its CompareTag logs an error for
		/// an undefined tag.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string tag) { return m_tag == tag; }

		/// <summary>
		/// In this stub the object gets only its name and a Transform, while Unity's primitive also
		/// gets a mesh filter, a mesh renderer and a collider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		// self first, then the children depth first; inactive objects only when asked
		void CollectInChildren<T>(List<T> results, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_components)
				if (c is T)
				{
					results.Add((T)(object)c);
					if (firstOnly)
						return;
				}
			foreach (Transform child in transform.m_children.ToArray())
			{
				child.gameObject.CollectInChildren(results, includeInactive, firstOnly);
				if (firstOnly && results.Count > 0)
					return;
			}
		}
		public T GetComponentInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectInChildren(list, false, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive, false);
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Array.FindAll(GetComponentsInChildren<Component>(includeInactive), c => type.IsInstanceOfType(c));
		}
		// self first, then up the parents; active objects only
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_parent)
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.m_components)
						if (c is T)
							return (T)(object)c;
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// active scene objects by name, or by a path of names ("Parent/Child"; "/Root/Child" from a root)
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && path[i].Length > 0 && t != null && t.gameObject.name == path[i])
				{
					t = t.m_parent;
					i--;
				}
				if (i < 0 || (path[i].Length == 0 && i == 0 && (!fromRoot || t == null)))
					return go;
			}
			return null;
		}
	}
}
