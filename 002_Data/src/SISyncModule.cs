/*
 * Keeps game progress in step with a backend through SIServer. When automatic sync is enabled,
 * level and store events schedule a debounced upload: a JSON object of uuid, custom data,
 * completed levels, scores, currency balances and inventory, sent under versionedDataKey.
 * OnSynchedFromServer compares the stored uuid with the local one and either raises conflict or
 * first-sync events or writes server values into the levels and purchase modules. _serverInSync
 * gates every upload: it turns on after a processed download or a conflict resolution and off on
 * Facebook logout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Soomla.Profile;
using Soomla.Store;
using SIG;

using Soomla.Levelup;

using QUAMEBEX.Data;

public class SISyncModule : SIModule
{
	#region Event declarations

    public event Action OnFirstSync;
    public event Action OnSyncConflict;
	public event Action OnSyncOk;
    /// <summary>
    /// The argument is the login flag passed to OnSynchedFromServer.
    /// </summary>
    public event Action<bool> OnSyncFromServerStarted;
    /// <summary>
    /// The argument is true only when a non-login download ran to the end with an existing server
    /// record; first sync and login pass false.
    /// </summary>
    public event Action<bool> OnSyncFromServerFinished;

    #endregion


    #region Consts

    /// <summary>
    /// Minimum seconds between checks while haltSync is set; the coroutine waits the larger of this
    /// and its own delay, so delay 2 polls every 5 s and delay 8 every 8 s.
    /// </summary>
    const float HaltSyncBlockDelay = 5.0f;

    #endregion

    #region Local vars

	/// <summary>
	/// False until a download has been processed or a conflict resolved, and cleared on Facebook
	/// logout; while false, SyncToServer drops every upload request.
	/// </summary>
	private bool 			_serverInSync;
	/// <summary>
	/// uuid from the server's versioned record in the latest download; it stays null when no record
	/// with a uuid arrived, which OnSynchedFromServer treats as a first sync.
	/// </summary>
	private string 			_serverUUID;
	/// <summary>
	/// Handle to the pending upload, kept so a newer request can stop it; cleared once the upload
	/// has been handed to SIServer.
	/// </summary>
	private IEnumerator 	_syncToServerCoroutine;
	private bool _haltSync;
	#endregion

    #region Optional Interface Delegates

    /// <summary>
    /// Optional game hooks. CanSync holds Facebook authentication until it returns true,
    /// IsFirstSync forces a conflict on login, the get/set data delegates carry custom key/value
    /// pairs up and down, and the leaderboard delegate supplies scores; any left null is skipped.
    /// </summary>
    public delegate bool 	_CanSyncDelegate(); 											public _CanSyncDelegate CanSyncDelegate;
    public delegate bool 	_IsFirstSyncDelegate();											public _IsFirstSyncDelegate IsFirstSyncDelegate;
    public delegate void 	_SyncToServerGetDataDelegate(out Dictionary<string, string> customData);		public _SyncToServerGetDataDelegate SyncToServerGetDataDelegate;
    public delegate void 	_SyncFromServerSetDataDelegate(Dictionary<string, string> customData);			public _SyncFromServerSetDataDelegate SyncFromServerSetDataDelegate;
    public delegate void 	_SyncLeaderboardsGetDataDelegate(out Dictionary<string, string> scores);		public _SyncLeaderboardsGetDataDelegate SyncLeaderboardsGetDataDelegate;

	#endregion

	#region Properties

	public bool haltSync{ set{ _haltSync = value;} get{ return _haltSync;}} 
    
	#endregion

	#region Init

    public void Init(SISyncOptions options, int version)
	{
        base.Init(options);
    
        SIServer.DebugLog(">>> SISyncModule: Init");
   }

	public SISyncOptions GetOptions()
	{
		// Direct cast, so options of another type would throw InvalidCastException here, and every
		// sync switch below reads through this call.
		return (SISyncOptions)m_options;
	}

	#endregion 

    #region Monobehaviour's

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so a disabled module stops
    /// reacting to Soomla and SIServer callbacks.
    /// </summary>
    void OnEnable()
    {
        ProfileEvents.OnLoginFinished += OnLoginFinished;
        ProfileEvents.OnLoginCancelled += OnLoginCancelled;
		ProfileEvents.OnLoginFailed += OnLoginFailed;
        ProfileEvents.OnLogoutFinished += OnLogoutFinished;

        LevelUpEvents.OnWorldCompleted += OnWorldCompleted;
        LevelUpEvents.OnScoreRecordChanged += OnScoreRecordChanged;

        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;

    	SIServer.OnSynchedFromServerEvent += OnSynchedFromServer;
		SIServer.OnLeaderboardsPublished += OnLeaderboardsPublished;
	}
		
    void OnDisable()
    {
        ProfileEvents.OnLoginFinished -= OnLoginFinished;
        ProfileEvents.OnLoginCancelled -= OnLoginCancelled;
        ProfileEvents.OnLoginFailed -= OnLoginFailed;
        ProfileEvents.OnLogoutFinished -= OnLogoutFinished;

        LevelUpEvents.OnWorldCompleted -= OnWorldCompleted;
        LevelUpEvents.OnScoreRecordChanged -= OnScoreRecordChanged;

        StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;

		SIServer.OnSynchedFromServerEvent -= OnSynchedFromServer;
		SIServer.OnLeaderboardsPublished -= OnLeaderboardsPublished;
    }

    #endregion

    #region SOOMLA Profile events

    /// <summary>
    /// Only a Facebook login leads to backend authentication; full screen is restored first, as in
    /// the cancel, fail and logout handlers.
    /// </summary>
    void OnLoginFinished(UserProfile userProfile, bool autoLogin, string payload)
    {
    	if (userProfile.Provider == Provider.FACEBOOK)
    	{
            RestoreFullScreen();
    		AuthenticateWithFacebook();
    	}
    }

    public void OnLoginCancelled(Provider provider, bool autoLogin, string payload)
    {
        if (provider == Provider.FACEBOOK)
        {
            RestoreFullScreen();
            SIServer.DebugLog(">>> SISyncModule Login CANCELED [" + provider + "]");
        }

    }

    public void OnLoginFailed(Provider provider, string message, bool autoLogin, string payload)
    {
        if (provider == Provider.FACEBOOK)
        {
            RestoreFullScreen();
            SIServer.DebugLog(">>> SISyncModule Login FAILED [" + provider + "] error [" + message + "]");
        }
    }

    /// <summary>
    /// Clearing _serverInSync blocks uploads after a Facebook logout until the next processed
    /// download or conflict resolution.
    /// </summary>
    void OnLogoutFinished(Provider provider)
    {
        if (provider == Provider.FACEBOOK)
        {
            RestoreFullScreen();
            _serverInSync = false;
        }
    }

    #endregion

    #region SOOMLA Levelup events

	void OnWorldCompleted(World world)
  	{
        // Level and score events upload only when both autoSoomlaSync and the matching section
        // switch are on; the world must also report itself completed.
        if (GetOptions().autoSoomlaSync && GetOptions().syncLevels)
        {
            if (world.IsCompleted())
                SyncToServer();
        }
  	}

	void OnScoreRecordChanged(Score score)
   	{
        if (GetOptions().autoSoomlaSync && GetOptions().syncScores)
        {
   		    SyncToServer();
        }
	}
   
	#endregion
     
    #region SOOMLA Store events

	void onCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amount)
	{
     // Each balance change restarts the delayed upload, so a burst of purchases ends in one upload
     // after the last change.
     if (GetOptions().autoSoomlaSync && GetOptions().syncCurrencies)
     {
        		SyncToServer();
     }	
	}

    void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
	{
     if (GetOptions().autoSoomlaSync && GetOptions().syncInventory)
     {
        		SyncToServer();
     }
	}

 
   #endregion

   #region Internal

    void RestoreFullScreen()
    {
        if (!Screen.fullScreen) Screen.fullScreen = true;
    }

	#endregion
    
    #region Authenticate with SI (Backend needed)

	/// <summary>
	/// Does nothing unless Soomla reports a Facebook login, so no token is read when logged out.
	/// </summary>
	public void AuthenticateWithFacebook()
	{
		if (SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
			StartCoroutine(AuthenticateWithFacebookCoroutine());
	} 

	/// <summary>
	/// Checks CanSyncDelegate once per frame until it returns true; with no delegate set, the
	/// current Facebook access token goes to SIServer.Authenticate at once.
	/// </summary>
	IEnumerator AuthenticateWithFacebookCoroutine()
	{
		if (CanSyncDelegate != null)
			while (!CanSyncDelegate())
				yield return 0;

		string token = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
		SIServer.DebugLog(">>> SISyncModule Login with FACEBOOK token");

		SIServer.Instance.Authenticate(token);
	} 

    #endregion 

    #region Sync Data

 	/// <summary>
 	/// Uses the configured syncToServerDelay, while SyncToServerNow passes 0 for uploads that
 	/// should not wait.
 	/// </summary>
 	public void SyncToServer()
	{
        SyncToServer(GetOptions().syncToServerDelay);
	}

    public void SyncToServerNow()
    {
        SyncToServer(0.0f);
    }

    void SyncToServer(float delay)
	{
        // Uploads before the first processed download are refused, so local data cannot overwrite
        // a server record that was never compared.
        if (!_serverInSync)
        {
            SIServer.DebugLog(">>> SISyncModule: SyncToServer() Not in sync with server, will not sync");
            return;           
        }

		// Debounces: a pending upload is stopped and replaced. With syncToServerDelay 3 and
		// changes at 0 s, 1 s and 2 s, one upload goes out at about 5 s.
		if (_syncToServerCoroutine != null)
			StopCoroutine(_syncToServerCoroutine);
		
		_syncToServerCoroutine = SyncToServerCoroutine(delay);
		StartCoroutine(_syncToServerCoroutine);
	}

	private IEnumerator SyncToServerCoroutine(float delay)
	{
		// haltSync is checked again after each wait, so clearing it lets the upload continue
		// within one wait period.
		while (_haltSync)
		{
			yield return new WaitForSeconds(Mathf.Max(HaltSyncBlockDelay,delay));
		}

        if (delay > 0.0f)
            yield return new WaitForSeconds(delay);

		SIServer.DebugLog(">>> SISyncModule: SyncToServer...");

		// Each section is an array of single-key objects, for example
		// "levels":[{"L1":{"completed":true}}], the shape OpenDataArray reads back on download.
		JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
		j.AddField("uuid", SIServerBundleInfo.uuid);

		// custom

		if (GetOptions().syncCustomData && SyncToServerGetDataDelegate != null)
		{
			JSONObject jCustom = new JSONObject(JSONObject.Type.ARRAY);
			Dictionary<string, string> customData;
			SyncToServerGetDataDelegate (out customData);
			if (customData != null)
			{
				
				foreach (KeyValuePair<string, string> pair in customData)
				{
					JSONObject jItem = new JSONObject(JSONObject.Type.OBJECT);
					jItem.AddField(pair.Key, pair.Value);
					jCustom.Add(jItem);

					SIServer.DebugLog (">>> SISyncModule: Sync custom [" + pair.Key + "] = [" + pair.Value + "]");
				}

				// Empty sections are left out, and on download a missing section yields an empty
				// dictionary and changes nothing.
				if (jCustom.list.Count > 0)
					j.AddField("custom", jCustom);
			}
		}


		// levels

		if (GetOptions().syncLevels)
		{
			JSONObject jLevels = new JSONObject(JSONObject.Type.ARRAY);
			foreach (QUAMEBEXDataLevel level in SIGManager.levelsModule.GetOptions().GetLevels())
			{
				string levelId = level.id;

				// Only completed levels are sent, and the download side only ever completes
				// levels.
				if (SIGManager.levelsModule.LevelIsCompleted(levelId))
				{
					JSONObject jLevel = new JSONObject(JSONObject.Type.OBJECT);
					JSONObject jLevelInfo = new JSONObject(JSONObject.Type.OBJECT);
					jLevelInfo.AddField("completed", true);
					jLevel.AddField(levelId, jLevelInfo);
					jLevels.Add(jLevel);

					SIServer.DebugLog (">>> SISyncModule: Sync completed level [" + levelId + "] completed");
				}
			}

			if (jLevels.list.Count > 0)
				j.AddField("levels", jLevels);
		}

		// scores

		if (GetOptions().syncScores)
		{
			JSONObject jScores = new JSONObject(JSONObject.Type.ARRAY);
			foreach (QUAMEBEXDataScore score in SIGManager.levelsModule.GetOptions().GetScores())
			{
				string scoreId = score.id;
				float scoredPoints = SIGManager.levelsModule.GetScore(scoreId);
                // A score of 0 or less is skipped when ascending and sent when not: ascending 0 is
                // omitted, descending 0 is uploaded.
                if (scoredPoints > 0 || !score.ascending)
				{
					JSONObject jScore = new JSONObject(JSONObject.Type.OBJECT);
					JSONObject jScoreInfo = new JSONObject(JSONObject.Type.OBJECT);
					jScoreInfo.AddField("score", scoredPoints);
					jScore.AddField(scoreId, jScoreInfo);
					jScores.Add(jScore);

					SIServer.DebugLog (">>> SISyncModule: Sync score [" + scoreId + "] = " + scoredPoints);
				}
			}

			if (jScores.list.Count > 0)
				j.AddField("scores", jScores);
		}

		// currencies

		if (GetOptions().syncCurrencies)
		{
			JSONObject jCurrencies = new JSONObject(JSONObject.Type.ARRAY);
 
            // Every configured currency is sent, a zero balance included, so the server can
            // overwrite a local balance with 0.
            foreach (QUAMEBEXCurrencies currency in SIGManager.purchaseModule.GetOptions().GetCurrencies())
			{
				string currencyId = currency.itemId;
				int balance = SIGManager.purchaseModule.GetBalance(currencyId);
				JSONObject jCurrency = new JSONObject(JSONObject.Type.OBJECT);
				JSONObject jCurrencyInfo = new JSONObject(JSONObject.Type.OBJECT);
				jCurrencyInfo.AddField("balance", balance);
				jCurrency.AddField(currencyId, jCurrencyInfo);
				jCurrencies.Add(jCurrency);

				SIServer.DebugLog (">>> SISyncModule: Sync currency [" + currencyId + "] = [" + balance + "]");
			}

			if (jCurrencies.list.Count > 0)
				j.AddField("currencies", jCurrencies);
		}

		// inventory

		if (GetOptions().syncInventory)
		{
			JSONObject jInventory = new JSONObject(JSONObject.Type.ARRAY);
	
			foreach(QUAMEBEXStoreItem item in SIGManager.purchaseModule.GetOptions().GetPurchasableItems())
			{
				string itemId = item.itemId;
				int balance = SIGManager.purchaseModule.GetBalance(itemId);
				JSONObject jItem = new JSONObject(JSONObject.Type.OBJECT);

				JSONObject jItemInfo = new JSONObject(JSONObject.Type.OBJECT);
				jItemInfo.AddField("balance", balance);

				// An unequipped item carries no "equipped" key, and the download leaves equip
				// state alone when that key is absent.
				if (SIGManager.purchaseModule.IsObjectEquipped(itemId))
					jItemInfo.AddField("equipped", true);
				
				jItem.AddField(itemId, jItemInfo);

				jInventory.Add(jItem);

				SIServer.DebugLog (">>> SISyncModule: Sync inventory [" + itemId + "] = [" + balance + "]");
			}

			if (jInventory.list.Count > 0)
				j.AddField("inventory", jInventory);
		}

        SIServer.DebugLog("SISyncModule data = " + j.ToString());

        // Stored under versionedDataKey, the same name OnSynchedFromServer matches when it reads
        // records back.
        SIServerDataVersioned data = new SIServerDataVersioned(GetOptions().versionedDataKey, j, null);

		SIServer.Instance.SyncToServer(data);

		// Marks that no upload is pending, so the next request has nothing to stop.
		_syncToServerCoroutine = null;
	}
	
	/// <summary>
	/// Handles each SIServer download. On login, only the uuid checks run and local data is kept
	/// and then uploaded. Otherwise server values overwrite levels, scores, balances, equip state
	/// and custom data. A conflict returns early without setting _serverInSync.
	/// </summary>
	public void OnSynchedFromServer(List<SIServerData> dataList, bool login)
	{
        ReportSyncFromServerStarted(login);

        // Reset so that a download with no matching versioned record leaves it null, which counts
        // as a first sync below.
        _serverUUID = null;

		foreach (SIServerData sdata in dataList)
		{
			// Check UUID and CustomData

			if(sdata.name == GetOptions().versionedDataKey && sdata.type == SIServerData.Type.Versioned)
			{
				// get UUID

				JSONObject jUUIDValue = sdata.data["uuid"];
				// A matching record without a uuid is skipped and leaves _serverUUID unchanged.
				if (jUUIDValue == null) continue; 

				_serverUUID = jUUIDValue.str;
				string localUUID = SIServerBundleInfo.uuid;

                // check first sync
                if (login && IsFirstSyncDelegate != null && IsFirstSyncDelegate())
                {
                    SIServer.DebugLog(">>> SISyncModule: CONFLICT First Sync");
                    ReportSyncFromServerFinished(false);
                    ReportSyncConflict();
                    return;
                }

				// check UUID

				if (_serverUUID != localUUID)
				{
                    // A uuid mismatch is a conflict only while not yet in sync; once in sync, for
                    // example after ResolveConflictKeepServerData, server values are applied.
                    if (!_serverInSync)
                    {
                        SIServer.DebugLog(">>> SISyncModule: CONFLICT UUID local [" + localUUID + "] server [" + _serverUUID + "]");
                        ReportSyncFromServerFinished(false);
                        ReportSyncConflict();
                        return;
                    }
                    else
                    {
                        SIServer.DebugLog(">>> SISyncModule: CONFLICT solved by loading data from server...");
                    }
				}
				else
				{
					SIServer.DebugLog(">>> SISyncModule: UUID ok [" + _serverUUID + "]");
				}

				// check login 
				if (login) continue;

				// update levels
		    	if (GetOptions().syncLevels)
		    	{
					Dictionary<string, JSONObject> jLevels = OpenDataArray (sdata.data, "levels");

					foreach (KeyValuePair<string, JSONObject> item in jLevels)
					{
						string levelId = item.Key;
						JSONObject jLevel = item.Value;

						for (int i=0; i<jLevel.list.Count; i++)
						{
							string key = jLevel.keys[i];
							JSONObject val = jLevel.list[i];

							// Only true "completed" flags are applied; false or other keys are
							// ignored.
							if (key == "completed" && val.b == true)
							{
								SIServer.DebugLog (">>> SISyncModule: UPDATE Level Completed [" + levelId + "]");
								SIGManager.levelsModule.CompleteLevel(levelId, true);
							}
						}
					}
				}

				// update scores
				if (GetOptions().syncScores)
				{
					Dictionary<string, JSONObject> jScores = OpenDataArray (sdata.data, "scores");
					foreach (KeyValuePair<string, JSONObject> item in jScores)
					{
						string scoreId = item.Key;
						JSONObject jScore = item.Value;

						for (int i = 0; i < jScore.list.Count; i++)
						{
							string key = jScore.keys [i];
							JSONObject val = jScore.list [i];

							if (key == "score")
							{
								SIServer.DebugLog (">>> SISyncModule: UPDATE Score [" + scoreId + "] = [" + val.n + "]");
								// Server scores overwrite local scores without comparison, after
								// conversion to float.
								SIGManager.levelsModule.SetScore (scoreId, (float)val.n);
							}
						}
					}
				}

				// update currencies
				if (GetOptions().syncCurrencies)
				{

					Dictionary<string, JSONObject> jCurrencies = OpenDataArray(sdata.data, "currencies");

					foreach (KeyValuePair<string, JSONObject> item in jCurrencies)
					{
						string currencyId = item.Key;
						// Ids unknown to the purchase module are skipped, so stale server entries
						// cannot create balances.
						if (!SIGManager.purchaseModule.ProductExists(currencyId))
						{
							SIServer.DebugLog(">>> SISyncModule: Currency does not exist [" + currencyId + "]");
							continue;
						}
						JSONObject jCurrency = item.Value;
		
						for (int i=0; i < jCurrency.list.Count; i++)
						{
							string key = jCurrency.keys[i];
							JSONObject val = jCurrency.list[i];
							
							if (key == "balance")
							{	
								// The cast truncates any fractional value, and the balance is
								// reset only when it differs from the local one.
								int newBalance = (int)val.n;
								int oldBalance = SIGManager.purchaseModule.GetBalance(currencyId);
								if (newBalance != oldBalance)
								{
									SIGManager.purchaseModule.ResetBalance(currencyId, newBalance);
									SIServer.DebugLog (">>> SISyncModule: UPDATE Currency [" + currencyId + "] = [" + oldBalance + "] > [" +newBalance + "]");
								}
							}
						}
					}
				}

				// update inventory
				if (GetOptions().syncInventory)
				{
					Dictionary<string, JSONObject> jInventory = OpenDataArray (sdata.data, "inventory");
					foreach (KeyValuePair<string, JSONObject> item in jInventory)
					{
						string invId = item.Key;
						if (!SIGManager.purchaseModule.ProductExists(invId))
						{
							SIServer.DebugLog(">>> SISyncModule: Product does not exist [" + invId + "]");
							continue;
						}
						bool equipChanged = false;
						bool equipped = false;
						JSONObject jObject = item.Value;

						for (int i = 0; i < jObject.list.Count; i++)
						{
							string key = jObject.keys [i];
							JSONObject val = jObject.list [i];

							if (key == "balance")
							{
								int newBalance = (int)val.n;
								int oldBalance = SIGManager.purchaseModule.GetBalance (invId);
								if (newBalance != oldBalance) 
								{
									SIGManager.purchaseModule.ResetBalance (invId, newBalance);
									SIServer.DebugLog (">>> SISyncModule: UPDATE Inventory [" + invId + "] = [" + oldBalance + "] > [" + newBalance + "]");
								}
							}

							if (key == "equipped")
							{
								equipChanged = true;
								equipped = val.b;

								SIServer.DebugLog (">>> SISyncModule: UPDATE Inventory [" + invId + "] = EQUIPPED [" + equipped + "]");
							}
						}

						// Equip state changes only when the server sent the key and it differs
						// from the current state.
						if (equipChanged)
						{
							if (equipped && !SIGManager.purchaseModule.IsObjectEquipped (invId))
								SIGManager.purchaseModule.EquipObject (invId);
							else if (!equipped && SIGManager.purchaseModule.IsObjectEquipped (invId))
								SIGManager.purchaseModule.UnEquipObject (invId);
						}
					}
				}

				// update custom

				if (GetOptions().syncCustomData)
				{
					// Keys come from OpenDataArray's dictionary, so they are already unique and
					// Add cannot collide.
					Dictionary<string, string> customData = new Dictionary<string, string>();

					Dictionary<string, JSONObject> jCustoms = OpenDataArray (sdata.data, "custom");
					foreach (KeyValuePair<string, JSONObject> item in jCustoms)
					{
						customData.Add(item.Key, item.Value.str);

						SIServer.DebugLog (">>> SISyncModule: UPDATE Custom [" + item.Key + "] = [" + item.Value.str + "]");			
					}

					// The game's set-data hook is called only when the record had at least one
					// custom entry.
					if (customData.Count > 0 && SyncFromServerSetDataDelegate != null)
						SyncFromServerSetDataDelegate(customData);
				}
			}
		}


		// Reached only without a conflict, so from here uploads are allowed even for a first sync.
		_serverInSync = true;

		// No uuid in any record means the server has no save yet. The code reports first sync,
		// uploads local data at once and publishes leaderboards.
		if (_serverUUID == null)
		{
			// first sync!

			SIServer.DebugLog (">>> SISyncModule: First sync with cloud!");
			ReportSyncFromServerFinished(false);
			ReportFirstSync();
			SyncToServerNow();

			PublishLeaderboards();
		}
		else
		{
			if (login)
			{
				// if a login just happened - tell user 

				ReportSyncFromServerFinished(false);
				ReportSynchOk();
				SyncToServerNow();

				// refresh leaderboards after save
				PublishLeaderboards();
			}
			else
			{
                // Server data was applied, so listeners are told to save, and leaderboards are
                // refreshed with saving on.
                ReportSyncFromServerFinished(true);

				// refresh leaderboards
				RefreshLeaderboards(true);
			}
		}
	}

	/// <summary>
	/// Turns an array of single-key objects into a dictionary keyed by each element's first key;
	/// for example [{"c":{"balance":5}}] becomes {"c": {"balance":5}}. A missing or non-array field
	/// gives an empty dictionary, and a repeated id makes Dictionary.Add throw ArgumentException.
	/// </summary>
	private Dictionary<string, JSONObject> OpenDataArray(JSONObject data, string arrayName)
	{
		Dictionary<string, JSONObject> dictionary = new Dictionary<string, JSONObject>();

		JSONObject jArray = data[arrayName];
		if (jArray == null) return dictionary;
		if (jArray.type != JSONObject.Type.ARRAY)
		{
			SIServer.DebugLog(">>> SISyncModule: Data array [" + arrayName + "] is not an array [" + jArray.type +"]");
			return dictionary;
		}

		// data values

		for (int j=0; j<jArray.list.Count; j++)
		{
			JSONObject valuePair = jArray.list[j];
			string valueId = valuePair.keys[0];
			JSONObject valueInfo = valuePair.list[0];
			dictionary.Add(valueId, valueInfo);
		}

		return dictionary;
	}

	#endregion

	#region Leaderboards sync

    public void PublishLeaderboards()
    {
        Dictionary<string,string> data;
        // Without a leaderboard delegate nothing is published, and no refresh follows.
        if (SyncLeaderboardsGetDataDelegate == null) return;
        SyncLeaderboardsGetDataDelegate(out data);

        SIServer.Instance.PublishLeaderboards(data);
    }

	private void OnLeaderboardsPublished()
	{
		// A refresh after publishing passes false, while a plain non-login download refreshes with
		// true.
		RefreshLeaderboards(false);
	}

	public void RefreshLeaderboards(bool saveData = false)
	{
		// Without an initialized auth module there are no contacts to query, so nothing is
		// requested.
		if (!SIGManager.authModule.initialized)
			return;
	
		List<QUAMEBEXDataContact> contacts = SIGManager.authModule.GetOptions().GetFacebookContacts();
		string ids = string.Empty;
		// Joins contact ids with commas, for example "12,34,56"; with no contacts the string stays
		// empty and no request is made.
		for (int i = 0; i < contacts.Count; i++)
		{
			if (i > 0) ids += ",";
			ids += contacts[i].id;
		}

		if (!string.IsNullOrEmpty(ids))
		{
			SIServer.DebugLog(">>> SIAuthModule: Refresh leaderboards ids [" + ids + "]");
			SIServer.Instance.RefreshLeaderboardsFromFacebookContacts(ids, saveData);
		}
	}

	#endregion

	#region Report functions

    void ReportFirstSync()
    {
        // Each Report function logs, then raises its event only when it has subscribers, so
        // raising with none attached is a no-op.
        SIServer.DebugLog(">>> SISyncModule: ReportFirstSync()");

        if (OnFirstSync != null)
            OnFirstSync();
    }

    void ReportSyncConflict()
    {
        SIServer.DebugLog(">>> SISyncModule: ReportSyncConflict()");

        if (OnSyncConflict != null)
            OnSyncConflict();
    }

	void ReportSynchOk()
	{
		SIServer.DebugLog(">>> SISyncModule: ReportSynchOk()");

		if (OnSyncOk != null)
			OnSyncOk();
	}

    void ReportSyncFromServerStarted(bool login)
    {
        SIServer.DebugLog(">>> SISyncModule: ReportSyncFromServerStarted(" + login + ")");

        if (OnSyncFromServerStarted != null)
            OnSyncFromServerStarted(login);
    }

    void ReportSyncFromServerFinished(bool saveData)
    {
        SIServer.DebugLog(">>> SISyncModule: ReportSyncFromServerFinished(saveData=" + saveData +")");

        if (OnSyncFromServerFinished != null)
            OnSyncFromServerFinished(saveData);
    }
	 
	#endregion

    #region Conflict resolution

    /// <summary>
    /// Keeps the device data: it allows syncing, overwrites the server record with an immediate
    /// upload, then publishes leaderboards.
    /// </summary>
    public void ResolveConflictKeepDeviceData()
    { 
        _serverInSync = true;     // allow for syncs

        SyncToServerNow();

        PublishLeaderboards();
    }

    /// <summary>
    /// Keeps the server data: with _serverInSync now true, the next download treats the uuid
    /// mismatch as solved and applies the server values.
    /// </summary>
    public void ResolveConflictKeepServerData()
    {
        _serverInSync = true;     // allow for syncs

        SIServer.Instance.SyncFromServer();
    }

    #endregion
	

}
