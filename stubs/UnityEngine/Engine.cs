// Stand-in for the Unity engine's player loop, written for this game's headless build. Not a Unity type: the start and
// the tests call Engine.RunFrame(deltaTime) to run one frame and Engine.Reset() to clear everything. It sends the messages
// Unity sends (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationPause), found
// by name as Unity does, runs coroutines, clones objects for Instantiate and destroys them for Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_scene = new List<GameObject>();             // every GameObject in the scene
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();  // awake scripts, in creation order
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_destroyTimed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static float s_fixedTime;

		#region Frames
		// one frame of deltaTime seconds (unscaled): Start of the new scripts, FixedUpdate and the trigger contacts for each
		// fixed step that fits, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, Destroy, and the input's
		// one-frame flags
		public static void RunFrame(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			StartPending();
			s_fixedTime += Time.deltaTime;
			while (s_fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_fixedTime -= Time.fixedDeltaTime;
				Time.s_inFixedUpdate = true;
				CallAll("FixedUpdate");
				Physics.Contacts();
				Time.s_inFixedUpdate = false;
			}
			CallAll("Update");
			ResumeCoroutines(Coroutine.Wait.Frame);
			CallAll("LateUpdate");
			GUI.BeginFrame();
			CallAll("OnGUI");
			GUI.EndFrame();
			ResumeCoroutines(Coroutine.Wait.EndOfFrame);
			FlushDestroyed();
			Input.EndFrame();
		}

		// destroys every object (scene and DontDestroyOnLoad), clears coroutines, Time, Input, the GUI drawn,
		// the registered and loaded resources, and the PlayerPrefs read (read again from the file when next used)
		public static void Reset()
		{
			for (int pass = 0; pass < 3 && s_scene.Count > 0; pass++)
				foreach (GameObject go in s_scene.ToArray())
					if (go.transform.m_parent == null)
						DestroyNow(go);
			foreach (GameObject go in s_scene)
				go.m_destroyed = true;
			s_scene.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_destroyTimed.Clear();
			s_fixedTime = 0f;
			Time.Reset();
			Input.Reset();
			GUI.BeginFrame();
			GUI.EndFrame();
			PlayerPrefs.Unload();
			Resources.Reset();
			Physics.Reset();
		}

		// the app going to (true) or coming back from (false) the background: Unity sends OnApplicationFocus(false) and
		// OnApplicationPause(true) to the scripts of the active objects, and the reverse on the way back
		public static void ApplicationPause(bool paused)
		{
			foreach (string message in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
						Call(mb, message, message == "OnApplicationPause" ? paused : !paused);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_started && Runs(mb))
				{
					mb.m_started = true;
					Call(mb, "Start");
				}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.activeInHierarchy; }

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_started && Runs(mb))
					Call(mb, message);
		}
		#endregion

		#region Messages
		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
			s_methods[key] = found;
			return found;
		}

		// calls the script's method of that name taking no argument (or one, then given arg); for SendMessage (anyArity)
		// either. A method returning IEnumerator runs as a coroutine, as Unity does for Start. Exceptions are logged.
		static bool Call(MonoBehaviour mb, string name, object arg = null, bool anyArity = false)
		{
			MethodInfo m = arg == null ? FindMethod(mb.GetType(), name, 0) : FindMethod(mb.GetType(), name, 1);
			if (m == null && anyArity)
				m = arg == null ? FindMethod(mb.GetType(), name, 1) : FindMethod(mb.GetType(), name, 0);
			if (m == null)
				return false;
			try
			{
				object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
				object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
					StartCoroutine(mb, (IEnumerator)result, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		// for StartCoroutine(string): the return value of the method taking no argument
		internal static object CallByName(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null)
				return null;
			return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// SendMessage: every script of the object that has the method, enabled or not; none on an inactive object
		internal static bool SendMessage(GameObject go, string name, object arg)
		{
			bool received = false;
			if (!go.activeInHierarchy)
				return false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed)
					received |= Call(mb, name, arg, true);
			}
			return received;
		}
		#endregion

		#region Objects
		internal static IEnumerable<GameObject> SceneObjects() { return s_scene.ToArray(); }

		internal static void AddToScene(GameObject go)
		{
			go.m_inScene = true;
			s_scene.Add(go);
		}

		// a prefab asset: out of the scene, its scripts don't run (Resources.Register)
		internal static void MakeAsset(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.m_inScene = false;
				s_scene.Remove(t.gameObject);
				foreach (Component c in t.gameObject.m_components)
					if (c is MonoBehaviour)
						s_behaviours.Remove((MonoBehaviour)c);
			}
		}

		internal static void AttachComponent(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(required.m_Type0) == null)
					AddComponent(go, required.m_Type0);
			Component c;
			if (typeof(Transform).IsAssignableFrom(type))
				c = ReplaceTransform(go, type);
			else
			{
				c = (Component)Activator.CreateInstance(type, true);
				Serialization.FillFields(c);
				AttachComponent(go, c);
			}
			if (c is MonoBehaviour && go.m_inScene && go.activeInHierarchy)
				Wake((MonoBehaviour)c);
			return c;
		}

		// AddComponent<RectTransform>() puts a RectTransform in the Transform's place, as Unity does
		static Component ReplaceTransform(GameObject go, Type type)
		{
			Transform old = go.transform;
			if (type.IsInstanceOfType(old))
				return old;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.m_gameObject = go;
			t.m_localPosition = old.m_localPosition;
			t.m_localRotation = old.m_localRotation;
			t.m_localScale = old.m_localScale;
			t.m_parent = old.m_parent;
			if (old.m_parent != null)
				old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
			t.m_children.AddRange(old.m_children);
			foreach (Transform child in t.m_children)
				child.m_parent = t;
			go.m_components[0] = t;
			old.m_destroyed = true;
			return t;
		}

		// Awake, then OnEnable if enabled; Start comes before its first Update
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				s_behaviours.Add(mb);
				Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
			{
				mb.m_onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled)
				return;
			mb.m_onEnabled = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_awoken || !mb.m_gameObject.m_inScene || !mb.m_gameObject.activeInHierarchy)
				return;
			if (mb.m_enabled)
				Wake(mb);
			else
				Disable(mb);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value)
				return;
			bool was = go.activeInHierarchy;
			go.m_activeSelf = value;
			if (was != go.activeInHierarchy && go.m_inScene)
			{
				if (value)
					Activated(go);
				else
					Deactivated(go);
			}
		}

		// the object and its active children have just become active in the hierarchy
		static void Activated(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && go.activeInHierarchy)
					Wake((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf && go.activeInHierarchy)
					Activated(child.gameObject);
		}

		// deactivating stops the scripts' coroutines, as Unity does
		static void Deactivated(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour)
				{
					Disable((MonoBehaviour)c);
					StopCoroutines((MonoBehaviour)c, r => true);
				}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf)
					Deactivated(child.gameObject);
		}

		internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
		{
			if (parent == t.m_parent)
				return;
			for (Transform p = parent; p != null; p = p.m_parent)
				if (p == t)
				{
					Debug.LogError("SetParent: a transform can't be its own ancestor");
					return;
				}
			GameObject go = t.gameObject;
			bool was = go.activeInHierarchy;
			Vector3 position = t.position;
			Quaternion rotation = t.rotation;
			Vector3 scale = t.lossyScale;
			if (t.m_parent != null)
				t.m_parent.m_children.Remove(t);
			t.m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(t);
				if (!parent.gameObject.m_inScene && go.m_inScene)
					MakeAsset(go);
			}
			if (worldPositionStays)
			{
				t.position = position;
				t.rotation = rotation;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				t.m_localScale = new Vector3(ps.x != 0f ? scale.x / ps.x : 0f, ps.y != 0f ? scale.y / ps.y : 0f, ps.z != 0f ? scale.z / ps.z : 0f);
			}
			if (go.m_inScene && was != go.activeInHierarchy)
			{
				if (was)
					Deactivated(go);
				else
					Activated(go);
			}
		}

		static GameObject GameObjectOf(Object o)
		{
			GameObject go = o as GameObject;
			if ((object)go == null && o is Component)
				go = ((Component)o).m_gameObject;
			return go;
		}

		// Instantiate: a GameObject (or a component's GameObject) is cloned with its children and components; serialized
		// fields are copied, references into the copied hierarchy pointing at the copies. The clone wakes if active.
		internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = GameObjectOf(original);
			if ((object)source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyHierarchy(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					Serialization.CopyFields(pair.Key, pair.Value, map);
			Transform rt = root.transform;
			if (setPose)
			{
				rt.position = position;
				rt.rotation = rotation;
			}
			else if (source.transform.m_parent != null)
			{
				rt.m_localPosition = source.transform.position;
				rt.m_localRotation = source.transform.rotation;
			}
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				AddToScene(t.gameObject);
			if (root.activeInHierarchy)
				Activated(root);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, false);
			map[source] = go;
			go.m_activeSelf = source.m_activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			go.hideFlags = source.hideFlags;
			Transform st = source.transform;
			if (st.GetType() != typeof(Transform))
				ReplaceTransform(go, st.GetType());
			Transform t = go.transform;
			map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				AttachComponent(go, copy);
				if (c is Behaviour)
					((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
				map[c] = copy;
			}
			foreach (Transform child in st.m_children)
			{
				Transform ct = CopyHierarchy(child.gameObject, map).transform;
				ct.m_parent = t;
				t.m_children.Add(ct);
			}
			return go;
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			if (obj == null)
				return;
			if (delay > 0f)
				s_destroyTimed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			else if (!s_destroyQueue.Contains(obj))
				s_destroyQueue.Add(obj);
		}

		static void FlushDestroyed()
		{
			for (int i = 0; i < s_destroyTimed.Count; i++)
				if (s_destroyTimed[i].Value <= Time.time)
				{
					DestroyLater(s_destroyTimed[i].Key, 0f);
					s_destroyTimed.RemoveAt(i--);
				}
			while (s_destroyQueue.Count > 0)
			{
				Object obj = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		// OnDisable, then OnDestroy on the scripts that woke; the object equals null afterwards
		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				if (go.m_inScene && go.activeInHierarchy)
					Deactivated(go);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
					foreach (Component c in t.gameObject.m_components.ToArray())
						if (c is MonoBehaviour)
							Destroyed((MonoBehaviour)c);
				if (go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.m_destroyed = true;
					s_scene.Remove(t.gameObject);
					foreach (Component c in t.gameObject.m_components)
						c.m_destroyed = true;
				}
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			if (obj is MonoBehaviour)
			{
				MonoBehaviour mb = (MonoBehaviour)obj;
				if (mb.m_gameObject.activeInHierarchy)
					Disable(mb);
				Destroyed(mb);
			}
			if (obj is Component)
				((Component)obj).m_gameObject.m_components.Remove((Component)obj);
			obj.m_destroyed = true;
		}

		static void Destroyed(MonoBehaviour mb)
		{
			StopCoroutines(mb, r => true);
			if (mb.m_awoken)
			{
				Call(mb, "OnDestroy");
				s_behaviours.Remove(mb);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.m_owner == owner && which(c))
				{
					c.Stop();
					s_coroutines.Remove(c);
				}
		}

		static void ResumeCoroutines(Coroutine.Wait phase)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && c.Ready(phase))
					c.Step();
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// a coroutine waiting for one that has just finished goes on at once
		internal static void ResumeWaitingOn(Coroutine finished)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && c.IsWaitingOn(finished))
					c.Step();
		}
		#endregion
	}

	// copies and fills serialized fields as Unity's serialization does: public or [SerializeField] fields (every field of
	// the engine's own types) of a serializable type: primitives, enums, strings, engine objects (by reference), arrays
	// and lists of those, and [Serializable] plain classes and structs (by value)
	static class Serialization
	{
		const int MaxDepth = 7;
		static readonly Assembly s_engine = typeof(Object).Assembly;

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == s_engine)
						&& IsSerializable(f.FieldType, true))
						yield return f;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializable(Type t, bool container)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return container && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (IsList(t))
				return container && IsSerializable(t.GetGenericArguments()[0], false);
			return IsPlain(t);
		}

		static bool IsPlain(Type t)
		{
			if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System"))
				return false;
			return t.IsSerializable || (t.IsValueType && t.Assembly == s_engine);
		}

		static object NewPlain(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// a new component or plain object: null arrays and lists get empty ones, null strings "", null plain classes a new one
		internal static void FillFields(object obj, int depth = 0)
		{
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				Type t = f.FieldType;
				if (f.DeclaringType.Assembly == s_engine || t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t))
					continue;
				object value = f.GetValue(obj);
				if (value == null)
				{
					if (t == typeof(string))
						value = "";
					else if (t.IsArray)
						value = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t))
						value = Activator.CreateInstance(t);
					else if (depth < MaxDepth)
						value = NewPlain(t);
				}
				if (value != null && IsPlain(t) && depth < MaxDepth)
					FillFields(value, depth + 1);
				f.SetValue(obj, value);
			}
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
			if (depth == 0)
				FillFields(target);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			Type t = value.GetType();
			if (t.IsValueType && t.Assembly == s_engine)
				return value;
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					array.SetValue(CopyValue(source.GetValue(i), map, depth), i);
				return array;
			}
			if (IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth));
				return list;
			}
			if (depth >= MaxDepth)
				return null;
			object plain = NewPlain(t);
			CopyFields(value, plain, map, depth + 1);
			return plain;
		}
	}
}

namespace UnityEngine
{
	public class YieldInstruction { }

	// a running coroutine; a yielded IEnumerator runs nested inside it, a yielded Coroutine is waited for
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, EndOfFrame }

		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_methodName;
		internal bool m_done;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		Wait m_wait;
		int m_frame;
		float m_until;
		Coroutine m_waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_routine = routine;
			m_methodName = methodName;
			m_stack.Push(routine);
		}

		internal void Stop()
		{
			m_done = true;
			m_stack.Clear();
		}

		internal bool IsWaitingOn(Coroutine other) { return m_waitFor == other; }

		internal bool Ready(Wait phase)
		{
			if (phase != m_wait)
				return false;
			if (m_waitFor != null)
				return m_waitFor.m_done;
			if (phase == Wait.Frame && Time.frameCount <= m_frame)
				return false;
			return m_until < 0f || Time.time >= m_until;
		}

		// runs the routine up to its next yield
		internal void Step()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_done)
					return;
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0)
					{
						m_done = true;
						Engine.ResumeWaitingOn(this);
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					m_stack.Push((IEnumerator)y);
					continue;
				}
				m_wait = Wait.Frame;
				m_frame = Time.frameCount;
				m_until = -1f;
				m_waitFor = y as Coroutine;
				if (y is WaitForSeconds)
					m_until = Time.time + ((WaitForSeconds)y).m_seconds;
				else if (y is WaitForEndOfFrame)
					m_wait = Wait.EndOfFrame;
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// waits while keepWaiting is true (the coroutine runs it as a nested IEnumerator)
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
}
