/*
 * Keeps the player's progress in memory (versions, paid-player flag, life energy, score
 * multiplier, crystals, tutorial state, starter sale time, best distance per map type and
 * counters) and passes it to the load and save components on the same game object. Awake finds
 * those components, and Initialize must then reset every field to its default before LoadData
 * brings stored values back. Load methods set fields to given values, some with clamping, while
 * Set methods change them during play. SaveData writes only after Initialize has finished and not
 * on the web player, and sync-server XML is applied and then saved at once.
 */
using System;
using System.Xml;
using UnityEngine;

public class GameDataManager :  PSBehaviour{
	/// <summary>
	/// Used here only as the loop bound over PowerUpType values in HACK.
	/// </summary>
	public const int MAX_LIFE_FORCE=10;
	
	private bool m_initialized;
	
	private string m_bundleVersion;
	private string m_buildVersion;

	/// <summary>
	/// Three states: -1 means not yet determined (set by Initialize), 0 means no and 1 means yes;
	/// GetIsPaidPlayer is true only for 1.
	/// </summary>
	private int m_isPaidPlayer;
	
	/// <summary>
	/// Max life energy
	/// </summary>
	private int m_lifeCapacity;
	
	/// <summary>
	/// Current life energy the player has
	/// </summary>
	private int m_lifeCurrency;

	private int m_scoreMultiplier = 1;
	private int m_crystals;
	
	private int m_tutorialStep;
	private bool m_tutorialComplete;

	private bool m_synched;
	private bool m_facebookReward;

	private int m_appReviewRequest = 0;
	/// <summary>
	/// DateTime.MinValue stands for "never shown", and HasStarterSaleShown tests against it.
	/// </summary>
	private DateTime m_startSaleShown;
	private int m_tipsShown;

	//most distance for each type
	private int[] m_bestDistance;
	
	private LoadDataManager m_loadData;
	private SaveDataManager m_saveData;

	private int m_lauchCounter;

	private int m_dropInCounter;
	
	/// <summary>
	/// The Facebook, Game Center and Google Play Games cases do nothing, and any type not listed
	/// falls through the switch with no effect.
	/// </summary>
	public void SetSettingsEnable(SettingsScreen.SettingsMenuType type, bool enable)
	{
		switch (type) {
			case SettingsScreen.SettingsMenuType.TOGGLE_SOUND:
				SoundManager.GetInstance().SetSounds(enable);
				break;
			case SettingsScreen.SettingsMenuType.TOGGLE_MUSIC:
				SoundManager.GetInstance().SetMusic(enable);
				break;
			case SettingsScreen.SettingsMenuType.TOGGLE_NOTIFICATIONS:
				LocalNotificationManager.GetInstance().SetNotificationsEnabled(enable);
				break;
			case SettingsScreen.SettingsMenuType.TOGGLE_FACEBOOK:
				break;
			case SettingsScreen.SettingsMenuType.TOGGLE_GAMECENTER:
				break;
			case SettingsScreen.SettingsMenuType.TOGGLE_GOOGLEPLAYGAMES:
				break;
			case SettingsScreen.SettingsMenuType.TOOGLE_INVINCIBLE:
				GameLogic.GetInstance().alwaysInvincible = enable;				
				break;
		}
	}
	
	/// <summary>
	/// Reads live state from the owning singletons instead of a stored field; Game Center, Google
	/// Play Games, debug segments and unlisted types return false.
	/// </summary>
	public bool IsSettingsEnable(SettingsScreen.SettingsMenuType type)
	{
		switch (type) {
			case SettingsScreen.SettingsMenuType.TOGGLE_SOUND:
				return SoundManager.GetInstance().isSoundsEnabled();
			case SettingsScreen.SettingsMenuType.TOGGLE_MUSIC:
				return SoundManager.GetInstance().isMusicEnabled();
			case SettingsScreen.SettingsMenuType.TOGGLE_NOTIFICATIONS:
				return LocalNotificationManager.GetInstance().IsNotiticationsEnabled();
			case SettingsScreen.SettingsMenuType.TOGGLE_FACEBOOK:
				return (SIGManager.GetInstance().GetModule<SIAuthModule>().IsFacebookLogged());
			case SettingsScreen.SettingsMenuType.TOGGLE_GAMECENTER:
				break;
			case SettingsScreen.SettingsMenuType.TOGGLE_GOOGLEPLAYGAMES:
				break;
			case SettingsScreen.SettingsMenuType.TOOGLE_DEBUG_SEGMENTS:
				break;
			case SettingsScreen.SettingsMenuType.TOOGLE_INVINCIBLE:
				return GameLogic.GetInstance().alwaysInvincible;
		}
		return false;
	}
	#region Bundle & Build version
	
	/// <summary>
	/// Call when loading game data from save file
	/// </summary>
	/// <returns>Saved bundle version</returns>
	public string GetBundleVersion()
	{
		return m_bundleVersion;
	}

	public void LoadBundleVersion(string version)
	{
		m_bundleVersion = version;
	}

	public string GetBuildVersion()
	{
		return m_buildVersion;
	}

	public void LoadBuildVersion(string version)
	{
		m_buildVersion = version;
	}
	#endregion
	#region player purchased game from app store
	public bool GetIsPaidPlayer()
	{
		return m_isPaidPlayer == 1;
	}
	
	public void LoadIsPaidPlayer(bool paid)
	{
		m_isPaidPlayer = paid?1:0;
	}
	#endregion
	#region LifeForce
	public int GetLifeCapacity()
	{
		return m_lifeCapacity;
	}
	
	/// <summary>
	/// Can only raise the capacity: with capacity 5, an amount of 3 leaves 5 and an amount of 7
	/// gives 7. Listeners are notified either way.
	/// </summary>
	public void LoadLifeCapacity(int amount)
	{
		if (amount > m_lifeCapacity)
		{
			m_lifeCapacity = amount;
		}
		LifeForce.ReportLifeForceChanged();
	}

	public int GetLifeCurrency()
	{
		return m_lifeCurrency;
	}

	/// <summary>
	/// Clamps only from above: with capacity 5, an amount of 8 becomes 5, while a negative amount
	/// is kept as is.
	/// </summary>
	public void LoadLifeCurrency(int amount)
	{
		m_lifeCurrency = amount;

		if ( m_lifeCurrency > m_lifeCapacity )
			m_lifeCurrency = m_lifeCapacity;

		LifeForce.ReportLifeForceChanged();
	}
	
	/// <summary>
	/// Adds a delta rather than replacing the value; with 3 stored, -5 gives -2 and is clamped to
	/// 0, and with capacity 5, +4 gives 7 and is clamped to 5.
	/// </summary>
	public void SetLifeCurrency(int amount)
	{
		m_lifeCurrency += amount;
		
		// Clamp to zero.
		if (m_lifeCurrency < 0)
			m_lifeCurrency = 0;
		else if (m_lifeCurrency > m_lifeCapacity)
			m_lifeCurrency = m_lifeCapacity;
		
		LifeForce.ReportLifeForceChanged();
	}

	public int GetScoreMultiplier()
	{
		return m_scoreMultiplier;
	}

	public void LoadScoreMultiplier(int amount)
	{
		m_scoreMultiplier = amount;
	}
	
	public void SetScoreMultiplier()
	{
		m_scoreMultiplier++;
	}
	#endregion

	#region Tutorial
	public void LoadTutorialStep(int step)
	{
		m_tutorialStep = step;
	}

	public int GetTutorialStep()
	{
		return m_tutorialStep;
	}

	public void LoadTutorialComplete(bool isComplete)
	{
		m_tutorialComplete = isComplete;
	}

	public void SetTutorialComplete(bool complete = true)
	{
		m_tutorialComplete = complete;
	}

	public bool GetTutorialComplete()
	{
		return m_tutorialComplete;
	}
	#endregion

	public void SetSynched(bool inSync = true)
	{
		m_synched = inSync;
	}

	public bool GetSynched()
	{
		return m_synched;
	}
	
	public void SetFacebookReward(bool rewarded = true)
	{
		m_facebookReward = rewarded;
	}

	public bool GetFacebookReward()
	{
		return m_facebookReward;
	}

	#region AppReviewRequest
		public void LoadAppReviewRequest(int request)
		{
			m_appReviewRequest = request;
		}

		/// <summary>
		/// Only raises the stored value (stored 3 and request 2 leaves 3), whereas
		/// LoadAppReviewRequest overwrites it unconditionally.
		/// </summary>
		public void SetAppReviewRequest(int request)
		{
			if (request > m_appReviewRequest)
			{
				m_appReviewRequest = request;
			}
		}

		public int GetAppReviewRequest()
		{
			return m_appReviewRequest;
		}
	#endregion

	#region Starter Sale
		/// <summary>
		/// Expects the decimal text of a DateTime binary value as produced by DateTime.ToBinary.
		/// Null or empty input leaves the field unchanged, and an ArgumentException from FromBinary
		/// resets it to MinValue, which reads as not shown.
		/// </summary>
		public void LoadStarterSaleShown(string dateTimeFormat)
		{
			if (dateTimeFormat != null && dateTimeFormat.Length > 0)
			{
				try
				{
					long tempFormat = Convert.ToInt64(dateTimeFormat);
					m_startSaleShown = DateTime.FromBinary (tempFormat);
				}
				catch (System.ArgumentException)
				{
					m_startSaleShown = DateTime.MinValue;
				}
			}
		}

		public bool HasStarterSaleShown()
		{
			return m_startSaleShown != DateTime.MinValue;
		}

		public DateTime GetStarterSaleShownTime()
		{
			return m_startSaleShown;
		}

		public void SetStarterSaleShownTime()
		{
			// Stores local time, so comparisons against this value should use DateTime.Now as
			// well.
			m_startSaleShown = DateTime.Now;
		}
		#endregion
		
	public int GetAmountCrystals()
	{
		return m_crystals;
	}
	
	public SIAchievementsData GetAchievementsData() {
		return SISocialManager.Instance.GetAchievementsData();
	}
	
	public void setAchievementsData(SIAchievementsData data) {
		SISocialManager.Instance.SetAchievementsData(data);
	}
	
	public void LoadAmountCrystals(int amount)
	{
		m_crystals = amount;
	}
	
	public void SetAmountCrystals()
	{
		m_crystals++;
	}

	public void LoadBestDistanceForPath(int amount, MapType type, bool force=false)
	{
		// Keeps the highest distance per map type unless force is set: with 120 stored, 90 is
		// ignored unless force is true. The enum's int value indexes the three-slot array created
		// by Initialize, so this must run after Initialize with type values 0 to 2.
		if (amount > m_bestDistance[(int)type] || force)
		{
			m_bestDistance[(int)type] = amount;
		}
	}
	
	public int GetBestDistanceForPath(MapType type)
	{
		// Returns 0 before Initialize has created the array.
		if (m_bestDistance != null)
		{
			return m_bestDistance[(int)type];
		}
		else
		{
			return 0;
		}
	}

	public int GetNumberOfTipsShow()
	{
		return m_tipsShown;
	}
	
	public void SetNumberOfTipsShown(int tips)
	{
		m_tipsShown = tips;
	}

	public int GetLaunchCounter()
	{
		return m_lauchCounter;
	}

	public void LoadLaunchCounter(int count)
	{
		m_lauchCounter = count;
	}

	public void SetLaunchCounter()
	{
		m_lauchCounter++;
	}

	public int GetDropInCounter()
	{
		return m_dropInCounter;
	}
	
	public void LoadDropInCounter(int count)
	{
		m_dropInCounter = count;
	}

	public void SetDropInCounter()
	{
		m_dropInCounter++;
	}

	#region saving 
	/// <summary>
	/// Saves the current game data if the game is not for webplayer.
	/// </summary>
	public void SaveData()
	{
		if (Application.isWebPlayer)
		{
			return;
		}

		// Initialize sets this flag only after LoadData returns, so any save triggered while
		// loading is skipped and cannot write half-loaded data.
		if (m_initialized)
		{
			m_saveData.SaveGameData();
		}
	}
	#endregion

	#region HACK
	/// <summary>
	/// Hack to develop game.
  	/// </summary>
	public void HACK()
	{
		// Forces store balances to fixed values: the four currency types to 5000, available
		// power-ups to 0 with upgrades removed, map types 1 and 2 to 0, nine item types to 0,
		// animal spirits that have an ID to 1 with upgrades removed, character types 1 to 19 to 0,
		// then ROCCO to 1, and equips ROCCO and SKATEBOARD_DEFAULT.
		var store = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
		var count = 5000;
		for(int i = 0;i <= 3; i++)
		{
			var id = GlobalFunctions.ConvertGameCurrencyToCurrencyID((CurrenciesType)i);
		
			var x = store.GetBalance(id);
			
			// Each loop moves the balance to the target count: a balance of 1200 against 5000
			// gives 3800, and a balance of 7000 takes away 2000.
			if(count >= x)
				store.GiveProduct(id,count - x);
	        else
				store.TakeProduct(id,x - count);
		}
		
		count = 0;
		for(int i = 0;i < MAX_LIFE_FORCE; i++)
		{
			if(!GlobalFunctions.isIDAvailable((PowerUpType)i))
				continue;
			var id = GlobalFunctions.ConvertPowerUpToPowerUpID((PowerUpType)i);
			
			var x = store.GetBalance(id);
			
			if(count >= x)
				store.GiveProduct(id,count - x);
			else
				store.TakeProduct(id,x - count);
			
			store.RemoveObjectUpgrades(id);
		}
		
		count = 0;
		for(int i = 1;i < 3; i++)
		{
			var id = GlobalFunctions.ConvertMapTypeToMapID((MapType)i);
					
			var x = store.GetBalance(id);
			
			if(count >= x)
				store.GiveProduct(id,count - x);
			else
				store.TakeProduct(id,x - count);
		}
		
		count = 0;
		for(int i = 0;i < 9; i++)
		{
			var id = GlobalFunctions.ConvertItemTypeToItemID((ItemType)i);
			
			var x = store.GetBalance(id);
			
			if(count >= x)
				store.GiveProduct(id,count - x);
			else
				store.TakeProduct(id,x - count);
		}
		
		count = 1;
		for(int i = 0;i < 7; i++)
		{
			var id = GlobalFunctions.ConvertAnimalSpiritToAnimalID((AnimalSpirit)i);
			if(id == null)
				continue;
					
			var x = store.GetBalance(id);
			
			if(count >= x)
				store.GiveProduct(id,count - x);
			else
				store.TakeProduct(id,x - count);
			store.RemoveObjectUpgrades(id);
		}
		
		count = 0;
		for(int i = 1;i < 20; i++)
		{
			var id = GlobalFunctions.ConvertCharacterTypeToCharacterID((CharacterType)i);
			
			var x = store.GetBalance(id);
			
			if(count >= x)
				store.GiveProduct(id,count - x);
			else
			{
				// Characters that are taken away are unequipped first, so none stays equipped
				// while its balance is lowered.
				store.UnEquipObject(id);
				store.TakeProduct(id,x - count);
			}
		}
		
		var id2 = GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.ROCCO);
		
		var x2 = store.GetBalance(id2);
		
		if(1 >= x2)
			store.GiveProduct(id2,1 - x2);
		else
		{
			store.UnEquipObject(id2);
			store.TakeProduct(id2,x2 - 1);
		}
		
		store.EquipObject(GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.ROCCO));
		store.EquipObject(GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_DEFAULT));
		
	}
	#endregion

	public void LoadGameDataXmlFromSyncServer(string gameDataXml, string missionsDataXml)
	{
		// Each XML part is parsed on its own: malformed XML raises XmlException, which skips only
		// that part, and the sync flag and save below still run.
		if (!String.IsNullOrEmpty(gameDataXml))
		{
			try
			{
				var xmlGameDoc = new XmlDocument();
				xmlGameDoc.LoadXml(gameDataXml);
				m_loadData.LoadGameData(xmlGameDoc, false);	
				// These item checks run after LoadGameData so that they see the values just
				// loaded.
				GameLogic.GetInstance().ItemManager.CheckLevel();
				//We need to execute these functions when changing to another device and the user have all the rewards unlocked
				GameLogic.GetInstance().ItemManager.CheckTotalPercentage();
				GameLogic.GetInstance().ItemManager.CheckLevelsRewards();
			} 
			catch (XmlException)
			{
			}
		}
				
		if (!String.IsNullOrEmpty(missionsDataXml))
		{
			try
			{
				var xmlMissionsDoc = new XmlDocument();
				xmlMissionsDoc.LoadXml(missionsDataXml);
				m_loadData.LoadMissionsFromXml(xmlMissionsDoc);	
				// Missions are reloaded only after the seed is removed and the new mission XML is
				// in place.
				GameLogic.GetInstance().GetComponent<ObjectsCollector>().RemoveSeed();
				GameLogic.GetInstance().GetComponent<MissionsHandler>().ReloadMissions();
			} 
			catch (XmlException)
			{
			}
		}
		
		SetSynched(true);
		// Saves directly through the save component, without SaveData's web-player and initialized
		// checks.
		m_saveData.SaveGameData();		
	}
	
	#region Unity events
	void Awake()
	{
		// Both components must sit on this same game object; Initialize, SaveData and the sync
		// load rely on them.
		m_loadData = gameObject.GetComponent<LoadDataManager>();
		m_saveData = gameObject.GetComponent<SaveDataManager>();
	}
	#endregion

	public void Initialize()
	{
		// Defaults are set before LoadData so that stored values overwrite them, and -1 for the
		// paid flag lets IdentifyPaidPlayer tell whether the save held that value.
		m_bundleVersion = null;
		m_buildVersion = null;
		m_isPaidPlayer = -1;
		m_scoreMultiplier = 1;
		m_crystals = 0;
		m_bestDistance = new int[3];
		m_tutorialStep = 0;
		m_tutorialComplete = false;
		m_synched = false;
		m_facebookReward = false;
		m_appReviewRequest = 0;
		m_startSaleShown = DateTime.MinValue;
		// Life capacity and energy both start at the LifeForce start amount, and LoadLifeCapacity
		// can only raise the capacity from there.
		m_lifeCapacity = LifeForce.GetInstance().StartAmount;
		m_lifeCurrency = LifeForce.GetInstance().StartAmount;
		m_lauchCounter = 0;
		m_dropInCounter = 0;
		var loadedxml = LoadData();
		// Set before IdentifyPaidPlayer so that its SaveData call actually writes.
		m_initialized = true;
		IdentifyPaidPlayer(loadedxml);
	}

	/// <summary>
	/// With no data loaded the flag becomes 0; if data loaded but the flag is still -1 it becomes
	/// 1; otherwise the loaded value is kept. Each change is saved at once.
	/// </summary>
	public void IdentifyPaidPlayer(bool loadedxml)
	{
		if (!loadedxml)
		{
			m_isPaidPlayer = 0;
			SaveData();
		}
		else if (loadedxml && m_isPaidPlayer == -1)
		{
			m_isPaidPlayer = 1;
			SaveData();
		}
	}

	private bool LoadData()
	{
		// On the web player nothing is loaded and false is returned, which IdentifyPaidPlayer
		// treats as no saved data.
		if (!Application.isWebPlayer)
		{
			return m_loadData.LoadGameData();
		}
		return false;
	}

  	private void OnEnable()
	{
		// Hooks SaveData to the exit event so progress is written when the application exits.
		EventServer.ExitApplicationEvent += SaveData;
	}

}
