/*
 * Wraps a Soomla Score built from the id, name and ascending flag; subclasses attach it to a level
 * or world.
 */
namespace QUAMEBEX.Data {
	public class QUAMEBEXDataScore {

		protected string m_id;
		protected string m_name;
		protected bool	m_ascending;
		protected Soomla.Levelup.Score m_score;

		public QUAMEBEXDataScore(string id, string name, bool ascending) {
			m_id = id;
			m_name = name;
			m_ascending = ascending;
			m_score = new Soomla.Levelup.Score (m_id, m_name, m_ascending);
		}

		public string id { get { return m_id; } }
		public string name { get { return m_name; } }
		public bool ascending { get { return m_ascending; } }
		public Soomla.Levelup.Score score { get { return m_score; } }

		/// <summary>
		/// Writes 0.0 as the stored record for this score.
		/// </summary>
		public virtual void Reset(){
			Soomla.Levelup.ScoreStorage.SetRecordScore (m_score, 0.0);
		}
	}
}
