// Stand-in for Unity's Animator, written for this game's headless build. No animation is played: the Animator keeps
// the parameters set on it (bools, ints, and triggers, which stay set until reset) and answers them back. The animation
// events of the clips a parameter starts are kept as the clip data a scene held (AddClipEvent, stand-in only): setting
// the parameter (or playing the state) sends each event's function to the Animator's object after its time, as Unity
// does while the clip plays.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

		[SerializeField] float m_Speed = 1f;

		[Serializable]
		class ClipEvent
		{
			public string parameter, function;
			public float time;
			public int intParameter;
			public string stringParameter;
		}
		[SerializeField] List<ClipEvent> m_clipEvents = new List<ClipEvent>();

		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		// stand-in only: the clip that the parameter or state starts raises the function (an animation event) at the time,
		// with the event's string, else its int, for a function that takes one
		public void AddClipEvent(string parameter, float time, string function, int intParameter = 0, string stringParameter = null)
		{
			m_clipEvents.Add(new ClipEvent { parameter = parameter, time = time, function = function, intParameter = intParameter,
				stringParameter = stringParameter });
		}

		void StartClip(string parameter)
		{
			MonoBehaviour runner = GetComponent<MonoBehaviour>();
			foreach (ClipEvent e in m_clipEvents)
				if (e.parameter == parameter && runner != null && runner.isActiveAndEnabled)
					runner.StartCoroutine(RaiseEvent(e));
		}

		IEnumerator RaiseEvent(ClipEvent e)
		{
			yield return new WaitForSeconds(e.time);
			if (this != null && isActiveAndEnabled)
				gameObject.SendMessage(e.function, string.IsNullOrEmpty(e.stringParameter) ? (object)e.intParameter : e.stringParameter,
					SendMessageOptions.DontRequireReceiver);
		}

		public void SetBool(string name, bool value)
		{
			m_parameters[name] = value;
			if (value)
				StartClip(name);
		}
		public bool GetBool(string name)
		{
			object value;
			return m_parameters.TryGetValue(name, out value) && value is bool && (bool)value;
		}
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		// a trigger is a bool that a transition would clear; no transition runs here, so it stays set until reset
		public void SetTrigger(string name) { m_parameters[name] = true; StartClip(name); }
		public void ResetTrigger(string name) { m_parameters[name] = false; }

		// no states are played here; the state's clip events are raised
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { StartClip(stateName); }

		// back to the start: every parameter at its default
		public void Rebind() { m_parameters.Clear(); }
	}
}
