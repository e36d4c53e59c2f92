/*
 * Wraps a Soomla RandomReward over the inner Soomla rewards taken from the given wrappers;
 * IsRandomReward returns true to mark it.
 */
namespace QUAMEBEX.Data {

	public class QUAMEBEXDataRewardRandom : QUAMEBEXDataReward {
		private System.Collections.Generic.List<Soomla.Reward>	m_list;		// list of virtual items in the reward

		public QUAMEBEXDataRewardRandom(string id,
		                           string name,
		                           System.Collections.Generic.List<QUAMEBEXDataReward> randomList) : base(id, name) {
			m_list = new System.Collections.Generic.List<Soomla.Reward> ();
			foreach (var item in randomList) {
				m_list.Add (item.reward);
			}
			m_reward	= new Soomla.RandomReward(m_id, m_name, m_list);
		}

		public System.Collections.Generic.List<Soomla.Reward> list {
			get { return m_list; }
		}

		public Soomla.RandomReward randomReward {
			get { return m_reward as Soomla.RandomReward; }
		}

		/// <summary>
		/// Makes the outer reward unlimited through the base, then gives each inner reward an
		/// unlimited schedule too, though the inner wrappers' own unlimited flags stay unchanged.
		/// </summary>
		public override void SetUnlimited(bool u) {
			base.SetUnlimited (u);
			foreach (var item in m_list) {
				item.Schedule = Soomla.Schedule.AnyTimeUnLimited ();
			}
		}

		public override bool IsRandomReward() {
			return true;
		}
	}
}
