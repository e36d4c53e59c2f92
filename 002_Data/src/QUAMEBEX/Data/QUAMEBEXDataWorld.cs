/*
 * Wraps a Soomla World, nesting it inside the parent's World when a parent is given and attaching
 * any unlock gate built by the base constructor.
 */
namespace QUAMEBEX.Data {
	public class QUAMEBEXDataWorld : QUAMEBEXDataLevelUp {

		protected Soomla.Levelup.World m_world;					// this is the SOOMLA world
		protected Soomla.Levelup.World m_parentWorld;			// parent world

		public QUAMEBEXDataWorld(string id, string name, string description, QUAMEBEXDataWorld parentWorld, string dependId, string dependItemId) : base(id, name, description, dependId, dependItemId) {
			m_world = new Soomla.Levelup.World (m_id);
			if (parentWorld != null) {
				m_parentWorld = parentWorld.world;
				m_parentWorld.AddInnerWorld (m_world);
			}

			if (m_gate != null) {
				m_world.Gate = m_gate;
			}
		}

		public Soomla.Levelup.World world {
			get { return m_world; }
		}

		public Soomla.Levelup.World parentworld {
			get { return m_parentWorld; }
		}

		/// <summary>
		/// Marks the world completed once the completion gate is open; a world already completed is
		/// skipped.
		/// </summary>
		public override void CheckCompletionGate() {
			if (!m_world.IsCompleted ()) {
				if (m_completionGate != null && m_completionGate.IsOpen ()) {
					m_world.SetCompleted (true);
				}
			}
		}

		/// <summary>
		/// Closes the unlock gate through the base, then clears completion.
		/// </summary>
		public override void Reset(){
			base.Reset ();
			m_world.SetCompleted (false);
		}
	}
}
