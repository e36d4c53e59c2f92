/*
 * Creates a score and registers it on the given level's Soomla Level.
 */
namespace QUAMEBEX.Data {

	public class QUAMEBEXDataScoreLevel : QUAMEBEXDataScore {

		public QUAMEBEXDataScoreLevel(string id, string name, bool ascending, QUAMEBEXDataLevel level) : base(id, name, ascending) {
			level.level.AddScore (m_score);
		}
	}
}
