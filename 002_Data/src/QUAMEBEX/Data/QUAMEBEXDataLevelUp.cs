/*
 * Holds the id, texts and dependencies shared by worlds and levels, and turns the dependencies
 * into Soomla gates in the constructor, so derived constructors can attach m_gate to their Soomla
 * object. CompleteWihMissions later builds the completion gate from missions; derived
 * CheckCompletionGate overrides read it to mark completion, and Reset closes the unlock gate.
 */
using System.Collections.Generic;

namespace QUAMEBEX.Data {
	public abstract class QUAMEBEXDataLevelUp {
		protected string							m_id;
		protected string							m_name;
		protected string							m_description;


		protected string							m_dependId;
		protected string							m_dependItemId;


		// gates for blocking the unlock of a level or world
		protected Soomla.Levelup.Gate				m_gate;

		// all missions within a level or world must be completed to unlock world or level
		protected Soomla.Levelup.Gate				m_completionGate;

		public QUAMEBEXDataLevelUp(string id, string name, string description, string dependId, string dependItemId) {
			m_id = id;
			m_name = name;
			m_description = description;


			m_dependId = dependId;
			m_dependItemId = dependItemId;

			// Example: id "w2", dependId "w1" and dependItemId "key" give a WorldCompletionGate
			// "w2_w1_gate" and a BalanceGate "w2_key_gate" needing 1 "key", joined into a
			// GatesListAND "w2_gates"; a single gate is used alone, and none leaves m_gate null.
			List<Soomla.Levelup.Gate> gates = new List<Soomla.Levelup.Gate> ();
			if(!string.IsNullOrEmpty(m_dependId))
				gates.Add (new Soomla.Levelup.WorldCompletionGate (m_id + "_" + m_dependId + "_gate", m_dependId));
			if (!string.IsNullOrEmpty (m_dependItemId))
				gates.Add (new Soomla.Levelup.BalanceGate (m_id + "_" + m_dependItemId + "_gate", m_dependItemId, 1));
			
			if (gates.Count == 1)
				m_gate = gates [0];
			else if (gates.Count > 1)
				m_gate = new Soomla.Levelup.GatesListAND (m_id + "_gates", gates);
			else
				m_gate = null;
		}

		public string id {
			get { return m_id; }
		}

		public string name {
			get { return m_name; }
		}

		public string description {
			get { return m_description; }
		}

		public string dependId {
			get { return m_dependId; }
		}

		public string dependItemId {
			get {
				return m_dependItemId;
			}
		}

		public Soomla.Levelup.Gate gate {
			get { return m_gate; }
		}

		public Soomla.Levelup.Gate completionGate {
			get { return m_completionGate; }
		}

		/// <summary>
		/// m_completionGate stays null until this is called, so derived CheckCompletionGate
		/// overrides do nothing before it.
		/// </summary>
		public void CompleteWihMissions(List<QUAMEBEXDataMission> missions){
			List<Soomla.Levelup.Gate> gates = new List<Soomla.Levelup.Gate> ();
			foreach (var item in missions) {
				gates.Add (item.mission.Gate);
			}
			m_completionGate = new Soomla.Levelup.GatesListAND (m_id + "_completion_gates", gates);	// a world is complete when all missions in the world are complete
		}

		public virtual void CheckCompletionGate(){
		}

		public virtual void Reset(){
			if(m_gate != null)
				m_gate.ForceOpen (false);
		}
	}
}
