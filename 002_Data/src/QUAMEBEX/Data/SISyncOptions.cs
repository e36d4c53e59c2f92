namespace QUAMEBEX.Data {
	public class SISyncOptions : SIModuleOptions {
		private string m_versionedDataKey;					// the key of the database.
		private float m_syncToServerDelay = 5.0f;			// how long to wait to sync after any change on the data is done.
		private bool m_syncLevels = false;					// wheteher to synchronize the level data or not
		private bool m_syncScores = false;					// whether to synchronize the user scores or not
		private bool m_syncCurrencies = false;				// whether to synchronize the currencies or not
		private bool m_syncInventory = false;				// whether to synchronize the user inventory or not
		private bool m_syncCustomData = false;				// whether to synchronize the custom data or not
		private bool m_autoSoomlaSync = false;				// whether to allow for automatic synchronization at soomla level after each change of data

		public SISyncOptions() {}

		public string versionedDataKey { 
			get { return m_versionedDataKey; }
			set { m_versionedDataKey = value; }
		}

		public float syncToServerDelay { 
			get { return m_syncToServerDelay; }
			set { m_syncToServerDelay = value; } 
		}

		public bool syncLevels {
			get { return m_syncLevels; }
			set { m_syncLevels = value; }
		}

		public bool syncScores {
			get { return m_syncScores; }
			set { m_syncScores = value; }
		}

		public bool syncCurrencies {
			get { return m_syncCurrencies; }
			set { m_syncCurrencies = value; }
		}

		public bool syncInventory {
			get { return m_syncInventory; }
			set { m_syncInventory = value; }
		}

		public bool syncCustomData {
			get { return m_syncCustomData; }
			set { m_syncCustomData = value; }
		}

		public bool autoSoomlaSync {
			get { return m_autoSoomlaSync; }
			set { m_autoSoomlaSync = value; }
		}
	}
}
