/*
 * Sends gameplay and purchase events to Amazon Mobile Analytics through one scene-wide instance.
 * Awake registers that instance and builds the Cognito credentials and analytics manager, so every
 * report method depends on Awake having run first. Most report methods build a CustomEvent, fill
 * in attributes and metrics, and hand it to reportEvent. reportEvent tags the build type, either
 * zeroes or refreshes the global metrics, and records the event. Monetization events skip
 * reportEvent and are recorded directly. Focus changes pause and resume the analytics session.
 */
using UnityEngine;

using Amazon.CognitoIdentity;
using Amazon.MobileAnalytics;
using Amazon.MobileAnalytics.MobileAnalyticsManager;



public class AnalyticsManager : MonoBehaviour {
	// Constants
	public static string KEY_CRYSTAL_COUNT = "crystal_count";
	public static string KEY_BUFFALO_LEVEL = "buffalo_level";
	public static string KEY_EAGLE_LEVEL = "eagle_level";
	public static string KEY_SPIDER_LEVEL = "spider_level";
	public static string KEY_PHOENIX_LEVEL = "phoenix_level";
	public static string KEY_DOLPHIN_LEVEL = "dolphin_level";
	public static string KEY_POLAR_BEAR_LEVEL = "polar_bear_level";
	public static string KEY_SHEILD_LEVEL = "sheild_level";
	public static string KEY_SUPER_START_LEVEL = "super_start_level";
	public static string KEY_COIN_MAGNET_LEVEL = "coin_magnet_level";
	public static string KEY_UUID = "user_id";
	public static string KEY_CRYSTAL_LEVEL = "global_level_number";
	
	/// <summary>
	/// Holds the crystal count and nine upgrade levels that FirstLaunch sets to zero. KEY_UUID and
	/// KEY_CRYSTAL_LEVEL are not in this list; the crystal level is zeroed separately in
	/// ClearGlobalMetrics.
	/// </summary>
	private static string[] UPGRADE_KEYS =  {
		KEY_CRYSTAL_COUNT,
		KEY_BUFFALO_LEVEL,
		KEY_EAGLE_LEVEL,
		KEY_SPIDER_LEVEL,
		KEY_PHOENIX_LEVEL,
		KEY_DOLPHIN_LEVEL,
		KEY_POLAR_BEAR_LEVEL,
		KEY_SHEILD_LEVEL,
		KEY_SUPER_START_LEVEL,
		KEY_COIN_MAGNET_LEVEL
	};

	private MobileAnalyticsManager amazonAnalyticsManager;
	public string IdentityPoolId = "YourIdentityPoolId";
	public string appId = "YourAppId";
	private CognitoAWSCredentials _credentials;

	/// <summary>
	/// Set in Awake, so GetInstance returns null until some instance has woken.
	/// </summary>
	static AnalyticsManager m_instance;

	public static AnalyticsManager GetInstance()
	{
		return m_instance;
	}

	/// <summary>
	/// Sends the same death payload as a completed run, under a different event name and without
	/// the crystal and mystery box metrics.
	/// </summary>
	public void ReportReincarnateEvent(RunResult result)
	{
		CustomEvent reincarnateEvent = new CustomEvent("reincarnate");
		populateDeathEvent(reincarnateEvent, result);
		reportEvent(reincarnateEvent);
	}

	public void ReportRunEvent(RunResult result)
	{
		CustomEvent runCompleteEvent = new CustomEvent("run_complete");
		populateDeathEvent(runCompleteEvent, result);
		// Reports 1 when MissionsHandler has a primary mission, otherwise 0.
		// GameLogic.GetInstance() must be non-null here because it is not checked.
		bool crystalAvailable = GameLogic.GetInstance().GetComponent<MissionsHandler>().GetPrimaryMission() != null;
		runCompleteEvent.AddMetric("crystal_available", crystalAvailable ? 1 : 0);
		runCompleteEvent.AddMetric("mystery_box_count", result.mysterBoxCount);
		reportEvent(runCompleteEvent);
	}

	/// <summary>
	/// Unknown ids map to an empty key, and no event is sent for them. For example, "eagle_id"
	/// reports the purchase module's current upgrade level under eagle_level.
	/// </summary>
	public void UpgradeItem(string itemId)
	{
		string key = upgradeKey(itemId);
		if (key != string.Empty)
		{
			int itemLevel = SIGManager.purchaseModule.GetObjectUpgradeLevel(itemId);
			CustomEvent upgradeItemEvent = new CustomEvent("upgrade_item");
			upgradeItemEvent.AddGlobalMetric (key, itemLevel);
			reportEvent(upgradeItemEvent);
		}
	}

	public void PurchaseVirtualItem(string id)
	{
		CustomEvent purchaseItemEvent = new CustomEvent("purchase_item");
		purchaseItemEvent.AddAttribute ("id", id);
		reportEvent(purchaseItemEvent);
	}

	/// <summary>
	/// The purchase type is cast to PurchaseWithMarket, so the product must be a market item. The
	/// event goes straight to RecordEvent, so it gets no build attribute and no global metric
	/// update. Quantity is fixed at 1, and the transaction id is attached only when it is non-null.
	/// </summary>
	public void ReportMonetization(string productId, string transactionId) {
		var purchasable = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(productId);
		var marketItem = ((Soomla.Store.PurchaseWithMarket)purchasable.PurchaseType).MarketItem;
		MonetizationEvent monetizationEvent = new MonetizationEvent();

		// Real money purchase cost.
		monetizationEvent.Quantity = (double?)1.0f;
		monetizationEvent.ProductId = productId;
		monetizationEvent.ItemPriceFormatted = marketItem.MarketPriceAndCurrency;
		monetizationEvent.Currency = marketItem.MarketCurrencyCode;
		monetizationEvent.ItemPrice = marketItem.Price;
		monetizationEvent.Store = "Google";

		// Attach the transaction id
		if (transactionId != null)
		{
			monetizationEvent.TransactionId = transactionId;
		}

		amazonAnalyticsManager.RecordEvent(monetizationEvent);
	}

	public void ReportCrystalRewardClaimed()
	{
		CustomEvent crystalClaimed = new CustomEvent("crystal_claimed");
		// Sends the player's current crystal total from GameDataManager as a global metric.
		crystalClaimed.AddGlobalMetric (KEY_CRYSTAL_COUNT, GameLogic.GetInstance().GetComponent<GameDataManager>().GetAmountCrystals());
		reportEvent(crystalClaimed);
	}

	/// <summary>
	/// Zeroes every upgrade key. reportEvent then recognises this event type and zeroes the crystal
	/// level instead of refreshing it.
	/// </summary>
	public void FirstLaunch()
	{
		CustomEvent firstLaunchEvent = new CustomEvent("first_launch_event");
		foreach (string key in UPGRADE_KEYS)
		{
			firstLaunchEvent.AddGlobalMetric(key, 0);
		}
		reportEvent(firstLaunchEvent);
	}

	public void ReportLevelUp()
	{
		CustomEvent levelUp = new CustomEvent ("level_up");
		reportEvent (levelUp);
	}

	/// <summary>
	/// The most recent Awake wins the static instance. Credentials and the analytics manager both
	/// use the US East 1 region.
	/// </summary>
	void Awake () {
		if (m_instance != null)
		{
			Destroy(m_instance);
		}
		
		m_instance = this;

		_credentials = new CognitoAWSCredentials(IdentityPoolId, Amazon.RegionEndpoint.USEast1);
		amazonAnalyticsManager = MobileAnalyticsManager.GetOrCreateInstance(_credentials, Amazon.RegionEndpoint.USEast1, appId);
	}

	void Start () {
	}

	/// <summary>
	/// Starts true, so an initial focus-gained callback does nothing.
	/// </summary>
	bool m_focus = true;

	private void OnApplicationFocus(bool focus)
	{
		// Acts only when focus actually changes, so repeated callbacks cannot pause or resume
		// twice. If the manager is null, m_focus stays unchanged.
		if (amazonAnalyticsManager != null && focus != m_focus)
		{
			if (focus)
			{
				amazonAnalyticsManager.ResumeSession();
			}
			else
			{
				amazonAnalyticsManager.PauseSession();
			}
			m_focus = focus;
		}
	}

	/// <summary>
	/// Terrain falls back to "void" when the segment has no name. segment_count adds 1 to
	/// SegmentsFinished, so 3 finished segments report 4. Segment data comes from
	/// MapManager.currentSegment as it stands at report time.
	/// </summary>
	private void populateDeathEvent(CustomEvent deathEvent, RunResult result) {
		MapManager.SegmentInfo currentSegment = MapManager.currentSegment;
		deathEvent.AddAttribute ("id", result.id.ToString ());
		deathEvent.AddAttribute ("path", UserSegmentData.PathName (result.Path ()));
		deathEvent.AddAttribute ("terrain", string.IsNullOrEmpty(currentSegment.name) ? "void" : currentSegment.name);
		deathEvent.AddMetric ("segment_count", result.playerInfo.SegmentsFinished + 1);
		deathEvent.AddMetric ("score", result.score);
		deathEvent.AddMetric ("segment_success_streak", result.segmentStreak);
		deathEvent.AddMetric ("difficulty", currentSegment.difficulty);
		deathEvent.AddMetric ("crash_x", result.deathLocation.x);
		deathEvent.AddMetric ("crash_y", result.deathLocation.y);
		// Shifts the death depth by the segment position and half its size. For example, z 130
		// with position 100 and size 40 gives 130 - 100 + 20 = 50.
		deathEvent.AddMetric ("crash_z", result.deathLocation.z - result.mapManager.currentSegmentPosition() + currentSegment.size / 2);
	}


	void reportEvent(CustomEvent e) 
	{
		if(Debug.isDebugBuild) 
		{
			e.AddAttribute("build", "Debug");
		} 
		else 
		{
			e.AddAttribute("build", "Release");
		}

		// Reset the global metrics on first launch
		if (e.EventType == "first_launch_event")
		{
			ClearGlobalMetrics (e);
		}
		else
		{
			// Update all the globalMetrics
			UpdateGlobalMetrics (e);
		}

		amazonAnalyticsManager.RecordEvent (e);
	}



	void writeEventToFile(CustomEvent e) {
		using (System.IO.StreamWriter file = new System.IO.StreamWriter("SkateEvents.txt", true)) {
			file.WriteLine("------- " + e.EventType + "------- ");
			foreach (System.Collections.Generic.KeyValuePair<string, double> entry in e.GetAllMetrics())
			{
				file.WriteLine(entry.Key + " :  " + entry.Value);
			}
			
			foreach (System.Collections.Generic.KeyValuePair<string, string> entry in e.GetAllAttributes())
			{
				file.WriteLine(entry.Key + " :  " + entry.Value);			
			}
		}
	}

    /// <summary>
    /// Translates store item ids to analytics keys. The crystal count has no item id, and any
    /// unlisted id yields an empty string.
    /// </summary>
    private string upgradeKey(string itemId)
    {
        switch (itemId)
        {
            case "buffalo_id":
                return KEY_BUFFALO_LEVEL;
            case "eagle_id":
                return KEY_EAGLE_LEVEL;
            case "spider_id":
                return KEY_SPIDER_LEVEL;
            case "phoenix_id":
                return KEY_PHOENIX_LEVEL;
            case "polarBear_id":
                return KEY_POLAR_BEAR_LEVEL;
            case "dolphin_id":
                return KEY_DOLPHIN_LEVEL;
            case "shield_id":
                return KEY_SHEILD_LEVEL;
            case "superStart_id":
                return KEY_SUPER_START_LEVEL;
            case "coinMagnet_id":
                return KEY_COIN_MAGNET_LEVEL;
        }
        return string.Empty;
    }

	private void UpdateGlobalMetrics (CustomEvent e)
	{
		int uuid = SIServer.Instance.auth.authId;

		// The user id attribute is added only for a positive auth id.
		if (uuid > 0) {
			e.AddGlobalAttribute (KEY_UUID, uuid.ToString ());
		}

		// Get all metrics
		if (GameLogic.GetInstance () != null) {
			// The crystal level is added only when both GameLogic and its ItemManager exist.
			ItemManager itemManager = GameLogic.GetInstance ().GetComponent<ItemManager> ();

			if (itemManager != null) {
				e.AddGlobalMetric (AnalyticsManager.KEY_CRYSTAL_LEVEL, itemManager.GetCurrentCrystalLevel ());
			}
		}
	}

	private void ClearGlobalMetrics(CustomEvent e)
	{
		// Only the crystal level is reset here; the user id attribute is left as it is.
		e.AddGlobalMetric (AnalyticsManager.KEY_CRYSTAL_LEVEL, 0);
	}
}
