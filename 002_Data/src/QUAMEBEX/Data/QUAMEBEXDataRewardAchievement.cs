/*
 * Wraps a Soomla BadgeReward built from the id and name kept by the base constructor.
 */
namespace QUAMEBEX.Data {

	public class QUAMEBEXDataRewardAchievement : QUAMEBEXDataReward {
		
		public QUAMEBEXDataRewardAchievement(string id,
		                                string name) : base(id, name) {
			
			m_reward	= new Soomla.BadgeReward (m_id, m_name);
		}
	}
}
