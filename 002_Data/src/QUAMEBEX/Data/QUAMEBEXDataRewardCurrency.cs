/*
 * Grants an amount of a currency: the Soomla VirtualItemReward is built with the currency id as
 * the item to give.
 */
namespace QUAMEBEX.Data {

	public class QUAMEBEXDataRewardCurrency : QUAMEBEXDataReward {
		private string					m_currencyId;
		private int						m_amount;

		public QUAMEBEXDataRewardCurrency(string id, 
		                             string name,
		                             string currencyId,
		                             int amount) : base(id, name) {

			m_currencyId	= currencyId;
			m_amount		= amount;
			// Relies on m_id and m_name already set by the base constructor.
			m_reward		= new Soomla.VirtualItemReward (m_id, m_name, m_currencyId, m_amount);
		}

		public string currencyId {
			get { return m_currencyId; }
		}

		public int amount {
			get { return m_amount; }
		}
	}
}
