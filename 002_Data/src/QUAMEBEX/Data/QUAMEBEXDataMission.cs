namespace QUAMEBEX.Data {
	public class QUAMEBEXDataMission {
		protected string m_id;												// mission id
		protected string m_name;											// mission name

		private Soomla.Levelup.Level					m_level;			// level that this mission belongs to
		private System.Collections.Generic.List<Soomla.Reward> m_rewards;	// list of mission rewards
		private Soomla.Levelup.Mission					m_mission;			// this is the actual soomla mission

		public QUAMEBEXDataMission(string id, string name, QUAMEBEXDataLevel parentLevel, System.Collections.Generic.List<QUAMEBEXDataReward> rewards) {
			m_id = id;
			m_name = name;
			m_level = parentLevel.level;
			m_rewards = new System.Collections.Generic.List<Soomla.Reward> ();
			foreach (var item in rewards) {
				m_rewards.Add (item.reward);	
			}
			m_mission = new Soomla.Levelup.WorldCompletionMission (m_id, name, m_rewards, m_level.ID); // this is the actual mission to track progress of a level
			m_level.AddMission (m_mission);					// add the mission to the level
		}

		public string id { get { return m_id; } }
		public string name { get { return m_name; } }
		public Soomla.Levelup.Level level { get { return m_level; } }
		public System.Collections.Generic.List<Soomla.Reward> rewards { get { return m_rewards; } }
		public Soomla.Levelup.Mission mission { get { return m_mission; } set { m_mission = value; } }

		public virtual void Reset(){
			Soomla.Levelup.MissionStorage.SetCompleted (m_mission, false);
		}
	}
}
