namespace QUAMEBEX.Data {
	// QUAMEBEXDataLevel represent an SOOMLA Level
	public class QUAMEBEXDataLevel : QUAMEBEXDataLevelUp {
		private Soomla.Levelup.Level          m_level;						// this is the SOOMLA the level
		private Soomla.Levelup.World          m_world;						// this is the SOOMLA the parent world

		public QUAMEBEXDataLevel(string id, string name, string description, QUAMEBEXDataWorld parentWorld, string dependId, string dependItemId) : base(id, name, description, dependId, dependItemId) {
			m_level = new Soomla.Levelup.Level (m_id);
			m_world = parentWorld.world;
			m_world.AddInnerWorld(m_level);                             // add current level as inner world

			if (m_gate != null) {
				m_level.Gate = m_gate;
			}
		}

		public Soomla.Levelup.Level level {
			get { return m_level; }
		}

		public Soomla.Levelup.World world {
			get { return m_level; }
		}

		public override void CheckCompletionGate() {
			if (!m_level.IsCompleted ()) {
				if (m_completionGate != null && m_completionGate.IsOpen ()) {
					m_level.SetCompleted (true);
				}
			}
		}

		public override void Reset(){
			base.Reset ();
			m_level.SetCompleted (false);
		}
	}
}
