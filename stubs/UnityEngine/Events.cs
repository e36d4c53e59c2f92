// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction), written for this game's headless build.
// Invoke runs the persistent listeners (a target's method by name, as a scene or prefab wires them in the inspector)
// and then the runtime ones added with AddListener, in the order they were added. The persistent ones are
// serialized, so an Instantiate()d copy keeps them, pointing at the copies of targets inside the copied object.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

	// one inspector-wired call: the target's method, with the event's arguments or one stored argument
	[Serializable]
	sealed class PersistentCall
	{
		[SerializeField] Object m_Target;
		[SerializeField] string m_MethodName;
		[SerializeField] PersistentListenerMode m_Mode;
		[SerializeField] Object m_ObjectArgument;
		[SerializeField] int m_IntArgument;
		[SerializeField] float m_FloatArgument;
		[SerializeField] string m_StringArgument;
		[SerializeField] bool m_BoolArgument;

		internal PersistentCall(Object target, string methodName, object[] args)
		{
			m_Target = target;
			m_MethodName = methodName;
			if (args.Length == 0)
				m_Mode = PersistentListenerMode.EventDefined;
			else if (args.Length > 1)
				throw new ArgumentException("A persistent listener takes at most one argument.");
			else if (args[0] is Object || args[0] == null)
			{
				m_Mode = PersistentListenerMode.Object;
				m_ObjectArgument = (Object)args[0];
			}
			else if (args[0] is int || args[0] is Enum)
			{
				m_Mode = PersistentListenerMode.Int;
				m_IntArgument = Convert.ToInt32(args[0]);
			}
			else if (args[0] is float)
			{
				m_Mode = PersistentListenerMode.Float;
				m_FloatArgument = (float)args[0];
			}
			else if (args[0] is string)
			{
				m_Mode = PersistentListenerMode.String;
				m_StringArgument = (string)args[0];
			}
			else if (args[0] is bool)
			{
				m_Mode = PersistentListenerMode.Bool;
				m_BoolArgument = (bool)args[0];
			}
			else
				throw new ArgumentException("A persistent listener can't take a " + args[0].GetType().Name + " argument.");
		}

		object[] StoredArguments()
		{
			switch (m_Mode)
			{
				case PersistentListenerMode.Object: return new object[] { m_ObjectArgument };
				case PersistentListenerMode.Int: return new object[] { m_IntArgument };
				case PersistentListenerMode.Float: return new object[] { m_FloatArgument };
				case PersistentListenerMode.String: return new object[] { m_StringArgument };
				case PersistentListenerMode.Bool: return new object[] { m_BoolArgument };
				default: return new object[0];
			}
		}

		// the method of that name taking these arguments (an int stands for an enum), public or not, on the type or a base
		static MethodInfo Find(Type type, string name, object[] args)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != args.Length)
						continue;
					bool fits = true;
					for (int i = 0; i < ps.Length && fits; i++)
					{
						Type p = ps[i].ParameterType;
						fits = args[i] == null ? !p.IsValueType : p.IsInstanceOfType(args[i]) || (p.IsEnum && args[i] is int);
					}
					if (fits)
						return m;
				}
			return null;
		}

		// the arguments for a call made with the event's arguments: those, or none for a method that takes none
		object[] Arguments(object[] eventArgs)
		{
			if (m_Mode != PersistentListenerMode.EventDefined)
				return StoredArguments();
			return m_Target != null && Find(m_Target.GetType(), m_MethodName, eventArgs) == null ? new object[0] : eventArgs;
		}

		internal bool Fits(object[] sampleEventArgs)
		{
			return Find(m_Target.GetType(), m_MethodName, Arguments(sampleEventArgs)) != null;
		}

		// a call whose target was destroyed is skipped, as in Unity
		internal void Invoke(object[] eventArgs)
		{
			if (m_Target == null)
				return;
			object[] args = Arguments(eventArgs);
			MethodInfo m = Find(m_Target.GetType(), m_MethodName, args);
			if (m == null)
			{
				Debug.LogError("Persistent listener: " + m_Target.GetType().Name + " has no method " + m_MethodName + " for these arguments.");
				return;
			}
			ParameterInfo[] ps = m.GetParameters();
			for (int i = 0; i < args.Length; i++)
				if (ps[i].ParameterType.IsEnum && args[i] is int)
					args[i] = Enum.ToObject(ps[i].ParameterType, args[i]);
			m.Invoke(m_Target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		// runtime listeners are not serialized: an Instantiate()d copy starts without them, as in Unity
		[NonSerialized] List<Delegate> m_calls;

		List<PersistentCall> Persistent { get { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); } }
		List<Delegate> Calls { get { return m_calls ?? (m_calls = new List<Delegate>()); } }
		protected void AddCall(Delegate call) { if (call != null) Calls.Add(call); }
		// a listener added or removed while invoking takes effect from the next Invoke
		protected Delegate[] CurrentCalls() { return Calls.ToArray(); }
		public void RemoveAllListeners() { Calls.Clear(); }

		// values of the event's argument types, to check a persistent method against
		protected abstract object[] SampleArguments();

		// stand-in only: wires a persistent listener as the inspector does (the target's method by name, with the
		// event's arguments, or with none, or with one stored Object, int, enum, float, string or bool)
		public void AddPersistentListener(Object target, string methodName, params object[] args)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			PersistentCall call = new PersistentCall(target, methodName, args ?? new object[0]);
			if (!call.Fits(SampleArguments()))
				throw new ArgumentException(target.GetType().Name + " has no method " + methodName + " that this event can call with these arguments.");
			Persistent.Add(call);
		}
		public int GetPersistentEventCount() { return Persistent.Count; }
		// stand-in only: the persistent and runtime listeners together
		public int ListenerCount { get { return Persistent.Count + Calls.Count; } }

		protected void InvokePersistent(object[] eventArgs)
		{
			foreach (PersistentCall call in Persistent.ToArray())
				call.Invoke(eventArgs);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		protected override object[] SampleArguments() { return new object[0]; }
		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (Delegate call in CurrentCalls())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		protected override object[] SampleArguments() { return new object[] { default(T0) }; }
		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (Delegate call in CurrentCalls())
				((UnityAction<T0>)call)(arg0);
		}
	}
}
