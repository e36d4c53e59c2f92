// Stand-in for Unity's Animator, written for this game's headless build. No animation is played: the Animator keeps
// the parameters set on it (bools, ints, and triggers, which stay set until reset) and answers them back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

		[SerializeField] float m_Speed = 1f;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public bool GetBool(string name)
		{
			object value;
			return m_parameters.TryGetValue(name, out value) && value is bool && (bool)value;
		}
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		// a trigger is a bool that a transition would clear; no transition runs here, so it stays set until reset
		public void SetTrigger(string name) { m_parameters[name] = true; }
		public void ResetTrigger(string name) { m_parameters[name] = false; }

		// no states are played here
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }

		// back to the start: every parameter at its default
		public void Rebind() { m_parameters.Clear(); }
	}
}
