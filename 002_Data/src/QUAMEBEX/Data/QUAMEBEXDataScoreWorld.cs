/*
 * Creates a score and registers it on the given world's Soomla World.
 */
namespace QUAMEBEX.Data {

	public class QUAMEBEXDataScoreWorld : QUAMEBEXDataScore {

		public QUAMEBEXDataScoreWorld(string id, string name, bool ascending, QUAMEBEXDataWorld world) : base(id, name, ascending) {
			world.world.AddScore (m_score);
		}
	}
}
