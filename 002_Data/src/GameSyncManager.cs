/*
 * Connects the game's save data to the SIG sync module. OnEnable registers the callbacks that the
 * module invokes. These callbacks permit syncing only in menus, report whether a first sync is
 * still pending, upload the two XML save files as custom data, pass downloaded files back to the
 * game data manager, and report per-map best distances plus the crystal level as scores. While
 * server data is being applied, a store equip listener is attached so that equipped goods switch
 * the player's character or skateboard. When loading finishes and data is to be saved, the synched
 * flag is stored and the merged state is pushed back to the server.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Soomla.Store;
using Soomla.Profile;
using SIG;
using QUAMEBEX.Data;
using Soomla;

public class GameSyncManager : MonoBehaviour
{
    /// <summary>
    /// Resolved through the GameLogic singleton on every access rather than cached, so it always
    /// refers to the manager GameLogic currently holds.
    /// </summary>
    private GameDataManager m_gameData { get { return GameLogic.GetInstance().gameDataManager; } }

    /// <summary>
    /// Only inventory, currencies and custom data are synced; levels, scores and automatic Soomla
    /// sync are switched off. The server-sync delay is set to 5, in whatever unit the sync module
    /// uses. A single world is registered in the levels options, with null for its last three
    /// arguments.
    /// </summary>
    public void InitializeSIGUnitySyncOptions(SIDataOptions options)
    {
        options.syncOptions.versionedDataKey = "skate";
        options.syncOptions.syncToServerDelay = 5;
        options.syncOptions.syncLevels = false;
        options.syncOptions.syncScores = false;
        options.syncOptions.syncInventory = true;
        options.syncOptions.syncCurrencies = true;
        options.syncOptions.syncCustomData = true;
        options.syncOptions.autoSoomlaSync = false;

        var initialWorld = new QUAMEBEXDataWorld("InitialWorld", "InitialWorld", "Initial World", null, null, null);
        options.levelsOptions.AddWorld(initialWorld);
    }

    /// <summary>
    /// Subscriptions made here are mirrored one for one in OnDisable.
    /// </summary>
    void OnEnable()
    {
        ProfileEvents.OnLoginFinished += onLoginFinished;

        SIGManager.syncModule.CanSyncDelegate += CanSync;
        SIGManager.syncModule.IsFirstSyncDelegate += IsFirstSync;
        SIGManager.syncModule.SyncToServerGetDataDelegate += SyncToServerGetData;
        SIGManager.syncModule.SyncFromServerSetDataDelegate += SyncFromServerSetData;
        SIGManager.syncModule.SyncLeaderboardsGetDataDelegate += SyncLeaderboardsGetData;
        SIGManager.syncModule.OnFirstSync += OnFirstSync;
        SIGManager.syncModule.OnSyncConflict += OnSyncConflict;
        SIGManager.syncModule.OnSyncOk += OnSyncOk;
        SIGManager.syncModule.OnSyncFromServerStarted += OnSyncFromServerStarted;
        SIGManager.syncModule.OnSyncFromServerFinished += OnSyncFromServerFinished;
        SIServer.DebugLogDelegate += DebugLog;
    }

    void OnDisable()
    {
        ProfileEvents.OnLoginFinished -= onLoginFinished;

        SIGManager.syncModule.CanSyncDelegate -= CanSync;
        SIGManager.syncModule.IsFirstSyncDelegate -= IsFirstSync;
        SIGManager.syncModule.SyncToServerGetDataDelegate -= SyncToServerGetData;
        SIGManager.syncModule.SyncFromServerSetDataDelegate -= SyncFromServerSetData;
        SIGManager.syncModule.SyncLeaderboardsGetDataDelegate -= SyncLeaderboardsGetData;
        SIGManager.syncModule.OnFirstSync -= OnFirstSync;
        SIGManager.syncModule.OnSyncConflict -= OnSyncConflict;
        SIGManager.syncModule.OnSyncOk -= OnSyncOk;
        SIGManager.syncModule.OnSyncFromServerStarted -= OnSyncFromServerStarted;
        SIGManager.syncModule.OnSyncFromServerFinished -= OnSyncFromServerFinished;
        SIServer.DebugLogDelegate -= DebugLog;
        // The equip listener is only attached in OnSyncFromServerStarted, but it is also removed
        // here so that it does not stay attached if the component is disabled in the middle of a
        // server load.
        StoreEvents.OnGoodEquipped -= OnGoodEquipped;
    }
    
    /// <summary>
    /// Receives the server's debug messages and discards them.
    /// </summary>
    void DebugLog(System.Object message)
    {
    }

    void onLoginFinished(UserProfile userProfileJson, bool autoLogin, string payload)
    {
    }

    /// <summary>
    /// Only opens the conflict screen; choosing which data wins is left to that screen.
    /// </summary>
    void OnSyncConflict()
    {
        newUIManager.GetInstance().OpenPanel<SyncConflictScreen>();
    }

    /// <summary>
    /// The equip listener lives only between this call and OnSyncFromServerFinished, so goods
    /// equipped while server data is being applied update the player's look.
    /// </summary>
    void OnSyncFromServerStarted(bool login)
    {
        StoreEvents.OnGoodEquipped += OnGoodEquipped;
    }

    /// <summary>
    /// The listener is detached before anything else, so the save and re-sync below cannot trigger
    /// it. When saveData is false, nothing is saved and no upload follows.
    /// </summary>
    void OnSyncFromServerFinished(bool saveData)
    {
        StoreEvents.OnGoodEquipped -= OnGoodEquipped;

        if (saveData)
        {
            m_gameData.SetSynched(true);
            m_gameData.SaveData();
            // Pushes the state that was just loaded and saved back to the server.
            SIGManager.syncModule.SyncToServer();   //synchronize after loading            
        }
    }

    /// <summary>
    /// Finds the CharacterType whose store ID equals the equipped good's ID by converting every
    /// enum value. Values below SKATEBOARD_DEFAULT are characters and the rest are skateboards. For
    /// example, a good with ID "Ricci_grp" matches RICCI and calls ChangeCharacter, while
    /// "Skateboard_fire_id" calls ChangeSkateboard. The loop stops at the first match, and an
    /// unmatched ID changes nothing.
    /// </summary>
    void OnGoodEquipped(EquippableVG good)
    {
        foreach (CharacterType character in Enum.GetValues(typeof(CharacterType)))
        {
            string characterId = GlobalFunctions.ConvertCharacterTypeToCharacterID(character);
            if (good.ID == characterId)
            {
                if ((int)character < (int)CharacterType.SKATEBOARD_DEFAULT)    //Character. 
                {
                    GameLogic.GetInstance().playerInfo.ChangeCharacter(character);
                }
                else    //Skateboard.
                {
                    GameLogic.GetInstance().playerInfo.ChangeSkateboard(character);
                }
                break;
            }
        }
    }

    void OnFirstSync()
    {
    }

    void OnSyncOk()
    {
    }

    /// <summary>
    /// Syncing is allowed only while GameLogic is in the MENUS state, so no sync runs during
    /// gameplay.
    /// </summary>
    public bool CanSync()
    {
        return (GameLogic.GetInstance().gameState == GameLogic.GameState.MENUS);
    }

    /// <summary>
    /// The synched flag is set in SyncToServerGetData and in OnSyncFromServerFinished, so this
    /// stays true only until the first successful round trip.
    /// </summary>
    public bool IsFirstSync()
    {
        return !m_gameData.GetSynched();
    }

    /// <summary>
    /// Runs the Facebook reward check first, then sets the synched flag and saves. Saving before
    /// reading ensures the uploaded files already contain the reward and the flag. Each file is
    /// keyed by its file name, and a file that does not exist is simply left out of the dictionary.
    /// </summary>
    public void SyncToServerGetData(out Dictionary<string, string> customData)
    {
        GiveFacebookReward();

        m_gameData.SetSynched(true);
        m_gameData.SaveData();

        customData = new Dictionary<string, string>();
        string path = GlobalFunctions.GetFilePath("data.xml");
        if (File.Exists(path))
        {
            customData.Add("data.xml", File.ReadAllText(path));
        }
        path = GlobalFunctions.GetFilePath("missions.xml");
        if (File.Exists(path))
        {
            customData.Add("missions.xml", File.ReadAllText(path));
        }
    }

    /// <summary>
    /// A key missing from the server data is passed on as null, so LoadGameDataXmlFromSyncServer
    /// receives null for that file.
    /// </summary>
    public void SyncFromServerSetData(Dictionary<string, string> customData)
    {
        string dataXmlString = null;
        string missionsXmlString = null;

        if (customData.ContainsKey("data.xml"))
        {
            dataXmlString = customData["data.xml"];
        }

        if (customData.ContainsKey("missions.xml"))
        {
            missionsXmlString = customData["missions.xml"];
        }

        m_gameData.LoadGameDataXmlFromSyncServer(dataXmlString, missionsXmlString);
    }

    /// <summary>
    /// Adds one score per map, from WARRIOR up to COUNT (excluded), under the key from
    /// Leaderboards.GetScoreKey. It then adds a fixed "level" entry holding the current crystal
    /// level. All values are sent as strings.
    /// </summary>
    public void SyncLeaderboardsGetData(out Dictionary<string, string> scores)
    {
        scores = new Dictionary<string, string>();

        for (MapType mt = MapType.WARRIOR; mt < MapType.COUNT; mt++)
        {
            scores.Add(Leaderboards.GetScoreKey(mt), GameLogic.GetInstance().gameDataManager.GetBestDistanceForPath(mt).ToString());
        }

        int level = GameLogic.GetInstance().gameObject.GetComponent<ItemManager>().GetCurrentCrystalLevel();
        scores.Add("level", level.ToString());
    }

    /// <summary>
    /// This method runs on every upload from SyncToServerGetData. First it closes the social reward
    /// screen if that screen is open. If the reward was already given, it returns false. Otherwise
    /// it grants 3 SUPER_START and 3 SHIELD power-ups, opens the reward panel, and sets and saves
    /// the flag, so the grant happens once per save.
    /// </summary>
    bool GiveFacebookReward()
    {
        SocialRewardScreen socialReward = newUIManager.GetInstance().GetmainUI().GetMenu<SocialRewardScreen>();
        if (socialReward != null && socialReward.IsActive())
        {
            socialReward.OnBackButton();
        }

        if (m_gameData.GetFacebookReward())
        {
            return false;
        }

        SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START), 3);
        SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD), 3);

        socialReward = newUIManager.GetInstance().OpenPanel<SocialRewardScreen>();
        socialReward.DisplayRewardedItems();
        // The flag is saved right away, so a later sync cannot grant the reward a second time.
        m_gameData.SetFacebookReward(true);
        m_gameData.SaveData();
        return true;
    }

    /// <summary>
    /// Grants the bundle only to paid players whose SKATEBOARD_ORIGIN balance is 0. Owning that
    /// skateboard therefore marks the reward as already given, and a second call returns false. The
    /// bundle is 1 skateboard, 2000 ICOSA, 200 TETRA, 10 PREMIUM and 8 reincarnation tokens.
    /// </summary>
    public bool GivePaidPlayerReward()
    {
        if (m_gameData.GetIsPaidPlayer())
        {
            string skateboardId = GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_ORIGIN);

            if (SIGManager.purchaseModule.GetBalance(skateboardId) == 0)
            {
                SIGManager.purchaseModule.GiveProduct(skateboardId, 1);

                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.ICOSA), 2000);
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.TETRA), 200);
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM), 10);
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertItemTypeToItemID(ItemType.REINCARNATETOKEN), 8);

                newUIManager.GetInstance().OpenPanel<PaidPlayerRewardScreen>();

                return true;
            }
        }

        return false;
    }
}
