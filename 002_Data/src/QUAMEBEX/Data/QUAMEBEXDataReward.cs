namespace QUAMEBEX.Data {
	public abstract class QUAMEBEXDataReward {

		// ID of the reward
		protected string m_id;

		// name of the reward
		protected string m_name;

		// whether this can be claimed many times or just once
		protected bool m_unlimited;

		// The Soomla reward
		protected Soomla.Reward m_reward;

		public QUAMEBEXDataReward(string id, string name) {
			m_id = id;
			m_name = name;
		}

		public string	id   { get { return m_id; } }
		public string	name { get { return m_name; } }
		public bool		unlimited   { get { return m_unlimited; } }
		public Soomla.Reward  reward { get { return m_reward; } }

		public virtual void Reset(){
			if (m_reward.Owned) {
				m_reward.Take ();
			}
		}

		public virtual void SetUnlimited(bool u) {
			m_unlimited = u;
			if (m_unlimited) {
				m_reward.Schedule = Soomla.Schedule.AnyTimeUnLimited ();
			}

		}

		public virtual bool IsRandomReward() {
			return false;
		}
	}
}
