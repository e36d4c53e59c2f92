/*
 * Grants amount copies of a store item, one unless given, through a Soomla VirtualItemReward built
 * from the item id; itemId and amount expose the values it was built with.
 */
namespace QUAMEBEX.Data {

	public class QUAMEBEXDataRewardStoreItem : QUAMEBEXDataReward {
		private string					m_itemId;
		private int						m_amount;

		public QUAMEBEXDataRewardStoreItem(string id,
		                              string name,
		                              string itemId,
		                              int amount = 1) : base(id, name) {

			m_itemId	= itemId;
			m_amount	= amount;
			m_reward	= new Soomla.VirtualItemReward (m_id, m_name, m_itemId, m_amount);
		}

		public string itemId {
			get { return m_itemId; }
		}

		public int amount {
			get { return m_amount; }
		}
	}
}
