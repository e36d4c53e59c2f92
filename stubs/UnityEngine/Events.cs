// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction), written for this game's headless build.
// Listeners added with AddListener run on Invoke, in the order they were added. A scene's inspector-wired
// (persistent) listeners don't exist here: the start wires those with AddListener.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// runtime listeners are not serialized: an Instantiate()d copy starts without them, as in Unity
		[NonSerialized] List<Delegate> m_calls;

		List<Delegate> Calls { get { return m_calls ?? (m_calls = new List<Delegate>()); } }
		protected void AddCall(Delegate call) { if (call != null) Calls.Add(call); }
		protected void RemoveCall(Delegate call) { Calls.Remove(call); }
		// a listener added or removed while invoking takes effect from the next Invoke
		protected Delegate[] CurrentCalls() { return Calls.ToArray(); }
		public void RemoveAllListeners() { Calls.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke()
		{
			foreach (Delegate call in CurrentCalls())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in CurrentCalls())
				((UnityAction<T0>)call)(arg0);
		}
	}
}
