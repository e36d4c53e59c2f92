/**
    The game's brains. Manages the states of the game and other parts of it.
*/
using UnityEngine;
using System.Collections;
using Soomla;
using Soomla.Store;

/// <summary>
/// Unity adds a MissionsHandler when this component is added, so the ThisMissionHandler lookup can
/// find one. The other components fetched with GetComponent are not enforced here and must already
/// be on the object: GameDataManager, ItemManager, AdsManager, InputManager, ObjectsCollector,
/// SegmentLoaderInGame and TouchGestures.
/// </summary>
[RequireComponent(typeof(MissionsHandler))]
public class GameLogic : MonoBehaviour {

    /// <summary>
    /// Current phase of play. ChangeState is the only writer and broadcasts every change through
    /// EventServer.GameStateChanged. SetTap, StartMissionsWindow, isMenuActive and
    /// OnApplicationPause all branch on it.
    /// </summary>
    public enum GameState {
        MENUS,
        GAME,
        PAUSE,
        IN_GAME_MENUS,
        DEATH
    }

    #region Properties
    public GameState gameState { get { return m_gameState; } }
    public GameDataManager gameDataManager { get { return m_gameDataManager; } }
    public ItemManager ItemManager { get { return m_ItemManager; } }

    public GameSyncManager gameSyncManager { get { return m_gameSyncManager; } }
    public FTEManager fte { get { return m_fte; } }
    public Leaderboards leaderboards { get { return m_leaderboards; } }
    public MapManager mapManager { get { return m_mapManager; } }
    public StateMachine stateMachine { get { return m_stateMachine; } }
    public PlayerInfo playerInfo { get { return m_playerInfo; } }
    public AdsManager adsManager { get { return m_adsManager; } }
    public bool isPauseAvailable { get { return m_pauseAvailable; }
                                   set { m_pauseAvailable = value; } }

    public bool isInGameMenuAvailable
    {
        // Reads true only when the flag is set and the player owns at least one shield power-up.
        // Setting it to true still reads false on a zero shield balance, which keeps SetTap from
        // firing a shield the player doesn't have.
        get { return m_inGameMenuAvailable && SIGManager.GetInstance().GetModule<SIInapPurchaseModule>().GetBalance(GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD)) > 0; }
        set { m_inGameMenuAvailable = value; }
    }

    public bool alwaysInvincible { get; set; }

    /// <summary>
    /// One cooldown shared by every power-up type. Update counts it down, and EndRun and FinishRun
    /// zero it.
    /// </summary>
    float m_powerUpCooldown;

    public float initialFloorLength { get; set; }

    public Vector3 initialFloorStartPosition { get; set; }

    #endregion

    #region Singleton
    /// <summary>
    /// Returns the instance registered by the most recent Awake, or null before any Awake has run.
    /// </summary>
    public static GameLogic GetInstance() {
        return m_instance;
    }
    #endregion

    #region Private Variables
    private GameState m_gameState;
    private GameDataManager m_gameDataManager;
    private ItemManager m_ItemManager;
    private GameSyncManager m_gameSyncManager;
    private FTEManager m_fte;
    private Leaderboards m_leaderboards;
    private MapManager m_mapManager;
    private StateMachine m_stateMachine;
    private PlayerInfo m_playerInfo;
    private AdsManager m_adsManager;
    private bool m_pauseAvailable;
    private bool m_inGameMenuAvailable;
    private bool m_newBestDistance;

    private static GameLogic m_instance = null;

    private GameObject thisGameObject;
    private MissionsHandler thisMissionHandler;
    private InputManager thisInputManager;

    public GameObject player;

    /// <summary>
    /// Whether saved data existed at launch. When false, Startup grants starting items and
    /// PostStartup opens character selection. EndRun sets it to true once a run finishes.
    /// </summary>
    private bool m_existXML;
    private bool m_forceEagleDropIn;
    /// <summary>
    /// Taken from the UI manager in PostStartup. Every method that queues or clears modals
    /// dereferences it, so they need start-up to have completed.
    /// </summary>
    private ModalQueue m_ModalQueue;

    public GameObject gameObjectsContainer;
    public InitialFloor initialFloor;
    #endregion

    #region Getters & Setters
    /// <summary>
    /// Caches the component's GameObject on first access; the two getters below cache their
    /// components the same way.
    /// </summary>
    private GameObject ThisGameObject
    {
        get
        {
            if (thisGameObject == null)
                thisGameObject = gameObject;
            return thisGameObject;
        }
    }

    public MissionsHandler ThisMissionHandler {
        get {
            if (thisMissionHandler == null)
                thisMissionHandler = GetComponent<MissionsHandler>();
            return thisMissionHandler;
        }
    }

    private InputManager ThisInputManager {
        get {
            if (thisInputManager == null)
                thisInputManager = GetComponent<InputManager>();
            return thisInputManager;
        }
    }

    public bool existXML {
        get { return m_existXML; }
    }

    public bool forceEagleDropIn
    {
        get { return m_forceEagleDropIn; }
        set { m_forceEagleDropIn = value; }
    }
    #endregion

    void Awake()
    {
        // Destroy clones of this object (Singleton pattern)
        if (m_instance != null)
        {
            // Destroys the earlier GameLogic component rather than its GameObject, so the newest
            // instance becomes the one GetInstance returns.
            Object.Destroy(m_instance);
        }

        m_instance = this;
    }

    // Use this for initialization
    void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PreStartup();
    }

    /// <summary>
    /// GameDataManager, ItemManager and AdsManager must already be attached, while GameSyncManager,
    /// Leaderboards and MapManager are created here. A second call would therefore add duplicate
    /// components. The Startup coroutine is started by its string name.
    /// </summary>
    void PreStartup()
    {
        m_gameDataManager = ThisGameObject.GetComponent<GameDataManager>();
        m_ItemManager = ThisGameObject.GetComponent<ItemManager>();
        m_adsManager = ThisGameObject.GetComponent<AdsManager>();

        m_gameSyncManager = ThisGameObject.AddComponent<GameSyncManager>();
        m_leaderboards = ThisGameObject.AddComponent<Leaderboards>();
        m_mapManager = ThisGameObject.AddComponent<MapManager>();

        m_playerInfo = new PlayerInfo();

        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY);

        StartCoroutine("Startup");
    }

    IEnumerator Startup()
    {
        // Read before anything else in the coroutine touches game data, so it reflects the state
        // at launch.
        m_existXML = m_gameDataManager.GetComponent<LoadDataManager>().XMLisCreated();

        m_gameDataManager.Initialize();

        // Each WaitForEndOfFrame spreads start-up over separate frames. The order loads data
        // before missions, collectables and items are initialized, and opens the store session
        // before any item balances are changed below.
        yield return new WaitForEndOfFrame();

        ThisMissionHandler.Initialize();
        GetComponent<ObjectsCollector>().Initialize();

        yield return new WaitForEndOfFrame();

        m_ItemManager.Initialize();

        yield return new WaitForEndOfFrame();

        StorePrices storePrices = StorePrices.GetInstance();
        var options = storePrices.GetSIOptions();
        // The same options object configures the sync manager and opens the store session.
        m_gameSyncManager.InitializeSIGUnitySyncOptions(options);
        var sigManager = SIGManager.GetInstance();
        sigManager.StartSession(options, StorePrices.StoreVersion);
		
		// First-launch grants: premium currency balance set to 10, both starting characters and
		// the default skateboard set to 1, then one character and the skateboard equipped.
		if (!m_existXML)
		{
			// Soomla fix...
			var premiumId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM);
            var item = StoreInfo.GetItemByItemId(premiumId);
			item.ResetBalance(10);
			
			// Give skins for free to start
			string characterRocco = (GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.ROCCO));
			string characterRicci = (GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.RICCI));
			string skateboardDefault = (GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_DEFAULT));
			
			var itemRocco = StoreInfo.GetItemByItemId(characterRocco);
			var itemRicci = StoreInfo.GetItemByItemId(characterRicci);
			var itemSkateboard = StoreInfo.GetItemByItemId(skateboardDefault);

			itemRocco.ResetBalance(1);
			itemRicci.ResetBalance(1);
			itemSkateboard.ResetBalance(1);

            SIGManager.purchaseModule.EquipObject(characterRocco);
            SIGManager.purchaseModule.EquipObject(skateboardDefault);
		}

		string mysterybox = GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX);
	
		var mb = StoreInfo.GetItemByItemId(mysterybox);
		// Runs on every launch, so mystery boxes start each session at zero. The balance read in
		// ShowEndGameMenus therefore counts only boxes gained since start-up.
		mb.ResetBalance(0);
		
		yield return new WaitForEndOfFrame();

		// The FTEManager exists only from this point; SendComeBackNotification checks for it being
		// null.
		m_fte = ThisGameObject.AddComponent<FTEManager>();

		yield return new WaitForEndOfFrame();

		// The pool initialization is started but not awaited, whereas the segment loader and the
		// UI start-up are awaited in turn. PostStartup runs only after the UI finishes, because it
		// uses the UI manager and its modal queue.
		StartCoroutine(ObjectsPoolManager.GetInstance().Init());

        yield return StartCoroutine(GetComponent<SegmentLoaderInGame>().Init());

        yield return StartCoroutine(newUIManager.GetInstance().Startup());
        PostStartup();
        
        yield return null;
    }

    void PostStartup()
    {
        EventServer.StartupComplete();
        newUIManager.GetInstance().Initialize();
        m_ModalQueue =  newUIManager.GetInstance().GetComponent<ModalQueue>();
        GetComponent<InputManager>().enabled = true;

        // Player info receives the container and player object before Init resets the player.
        m_playerInfo.Init(gameObjectsContainer, player);
        
        // Late to avoid skateboard loading time > 0
        Init();
        EventServer.OnEnterApplication();
        EventServer.SetCamerPosition(CameraPositionType.MAIN_MENU);
        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_MENUS);

        m_gameDataManager.SetLaunchCounter();

        // Runs on a first launch or when the FTE requests character selection. It grants one
        // reincarnate token, queues the choose-character modal with priority 1 and reports the
        // first launch.
        if (!m_existXML || m_fte.ShouldSelectCharacter())
        {
            ItemManager.GiveReincarnateTokens(1);
			ModalView modal = ModalViewGUIPrefab.LoadModalView<ChooseCharacterScreen>(1);
            m_ModalQueue.EnqueueModal(modal);
            AnalyticsManager.GetInstance().FirstLaunch();
        }

        GetInstance().adsManager.RequestRewardedVideo();
        GetInstance().adsManager.RequestInterstitialAd();

        AdjustGestureCalibration();
    }

    /// <summary>
    /// Restores the menu baseline: resets the player, clears the eagle drop-in flag, disables pause
    /// and the in-game menu, and sets MENUS. PostStartup and BackToMainMenu both call it.
    /// </summary>
    void Init()
    {
        m_playerInfo.ResetPlayer();
        m_forceEagleDropIn = false;
        isInGameMenuAvailable = false;
        isPauseAvailable = false;
        ChangeState(GameState.MENUS);
		EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_MENUS);
    }

    /// <summary>
    /// Returns before creating anything when life force can't be paid, leaving the state unchanged.
    /// The eagle drop-in flag is cleared only after play has started.
    /// </summary>
    public void StartGame(MapType mapType)
    {
        if (!DrainLifeForce(mapType))
        {
            return;
        }
        fte.StartInGameAssistant(true);
        CreateObjectsForGame(mapType);
        StartPlaying();
        m_forceEagleDropIn = false;
    }

	public void StartSegment()
	{
		// Finishes the current map and builds a new warrior map without charging life force.
		m_mapManager.Finish();
		CreateObjectsForGame(MapType.WARRIOR);
		StartPlaying();
	}

    /// <summary>
    /// Returns false with nothing changed when life force can't be paid. Otherwise it finishes the
    /// map and resets the player, then takes one of two paths. With the eagle drop-in flag set, it
    /// empties the state machine and shows the drop-in intro panel instead of calling StartPlaying.
    /// Without it, the map is reset in place and play restarts.
    /// </summary>
    public bool Restart()
    {
        if (!DrainLifeForce(m_mapManager.GetMapType()))
        {
            return false;
        }

        m_mapManager.Finish();
        playerInfo.ResetPlayer();

        if (m_forceEagleDropIn)
        {
            EnableGameWorld();
            m_stateMachine.RemoveAllStates();
            EventServer.SetCamerPosition(CameraPositionType.MAIN_MENU);
            EventServer.FTEIntro();
			
			newUIManager.GetInstance().DisableBackground();

			newUIManager.GetInstance().GetmainUI().Finish();

			newUIManager.GetInstance ().GetmainUI ().GetMenu<EagleDropInPanel> ().Init ();
        }
        else
        {
            fte.StartInGameAssistant(true);

            // As in InitMapManager and IsSpiritRun, a spirit run is decided by the primary mission
            // for the current map type.
            bool isSpiriRun = ThisMissionHandler.CheckPrimaryMission(m_mapManager.GetMapType());
            m_mapManager.ResetGame(isSpiriRun);
            StartPlaying();
            EventServer.RestartGame();
            EventServer.SetCamerPosition(CameraPositionType.MAIN_MENU);
        }

        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_MENUS);

        return true;
    }

    public void StartWisdomCrystalScreen(System.Action cb)
    {
        // Pushes the crystal screen with priority 1 and registers cb with ShowOnEmpty.
        ModalView modal = ModalViewGUIPrefab.LoadModalView<WisdomCrystalScreen>(1);
        m_ModalQueue.PushModal(modal);
        m_ModalQueue.ShowOnEmpty(cb);
    }
    
    public void BackToMainMenu()
    {
        // Dereferences m_stateMachine, so CreateObjectsForGame must have run at least once. Time
        // is restored to normal speed before Init sets MENUS and the UI re-initializes.
        DestroyObjectsForGame();
        ResetTime();
		
		Init();
        newUIManager.GetInstance().Initialize ();
    }

    /// <summary>
    /// Respawns the player after a death. The camera goes to the tunnel or default gameplay
    /// position depending on where the camera is.
    /// </summary>
    public void ContinueGame()
    {
        AnalyticsManager.GetInstance().ReportReincarnateEvent(playerInfo.runResult);

        m_ModalQueue.ShowOnEmpty(() => { return; });
        m_playerInfo.ReSpawnPlayer();
        EventServer.Continue();
        
        if(CameraAnimation.Instance.IsInsideTunnel)
        {
            EventServer.SetCamerPosition(CameraPositionType.TUNNEL_GAMEPLAY);
        }
        else
        {
            EventServer.SetCamerPosition(CameraPositionType.DEFAULT_GAMEPLAY);
        }
        m_playerInfo.ContinueGame();
        m_mapManager.ContinueGame();

        // During an FTE respawn this block is skipped, and PlayerDies sets the GAME state itself.
        // Otherwise music restarts, the state becomes GAME and StartCountDown replaces the modal
        // queue with a countdown.
        if (!m_fte.ShouldRespawn())
        {
            MusicManager.Instance.StartMusic(MusicManager.Music.Game, 0);
            ChangeState(GameState.GAME);
            StartCountDown();
        }
    }

    /// <summary>
    /// count is the number of taps from input. In GAME with a shield owned and the flag set, count
    /// 2 fires the shield through Tap2Times, while count 1 does nothing. In IN_GAME_MENUS or DEATH
    /// a single tap shortens menu time. MENUS and PAUSE ignore taps.
    /// </summary>
    public void SetTap(int count)
    {
        switch (gameState)
        {
            case GameState.IN_GAME_MENUS:
            case GameState.DEATH:
                if (count == 1) {
                    ReduceInGameMenuTime();
                }
                break;
            case GameState.GAME:
                if (count == 2 && isInGameMenuAvailable) {
                    Tap2Times();
                }
                break;
            default:
                break;
        }
    }

    public bool RequestSuperStart ()
    {
        return false;
    }

    public bool isPlayerDead()
    {
        return m_playerInfo.isDead;
    }

    public void DisableGameWorld()
    {
        // Returns pooled objects to the pool before the container holding the world is hidden.
        ObjectsPoolManager.GetInstance().StoreAllObjects();
        gameObjectsContainer.SetActive(false);
    }

    public void EnableGameWorld()
    {
        gameObjectsContainer.SetActive(true);
    }

    public int PriceToPay()
    {
        return 1;
    }

    /// <summary>
    /// The StateMachine component is created and initialized only on the first call and reused
    /// afterwards. prefab and size are passed on as a forced map and size, null and 0 by default.
    /// </summary>
    public void CreateObjectsForGame(MapType mapType, GameObject prefab = null, float size = 0)
    {
        if (ThisGameObject.GetComponent<StateMachine>() == null)
        {
            StateMachine stateMachine = ThisGameObject.AddComponent<StateMachine>();

            stateMachine.player = player;
            stateMachine.Init();
            m_stateMachine = stateMachine;
        }
        InitMapManager(mapType, prefab, size);
    }

    public void StartPlayerMoving()
    {
        // The HUD's booster offer is decided before the state becomes GAME.
        newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().InitialBooster(CanOfferSuperStart());
        isPauseAvailable = true;

        ChangeState(GameState.GAME);
    }

    public bool CanOfferSuperStart()
    {
        string superStartId = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START);
        // Offered only outside a spirit run, and only when the player either owns a super start or
        // can afford one.
        return !thisMissionHandler.CheckPrimaryMission(mapManager.GetMapType()) &&
                (SIGManager.purchaseModule.GetBalance(superStartId) > 0 ||
                SIGManager.purchaseModule.CanAfford(superStartId));
    }

    public void FinishRun()
    {
        // EndRun saves data and sets DEATH first. Looping audio, state machine states and event
        // states are stopped afterwards.
        EndRun();
        
        AudioManager.Instance.StopAllLoops();
        m_stateMachine.RemoveAllStates();
        EventServer.EndAllStates();
        m_powerUpCooldown = 0f;
    }

    /// <summary>
    /// When the FTE wants a respawn, the death becomes an immediate continue: pause and in-game
    /// menu are re-enabled and nothing is saved. Otherwise the run ends, the death location and
    /// segment streak are recorded, and the reincarnate window is queued with priority 3.
    /// </summary>
    public void PlayerDies()
    {
        if (fte.ShouldRespawn())
        {
            newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().ActivePause();
            
			ContinueGame();
			ChangeState(GameState.GAME);

			MusicManager.Instance.DisableFilters();

			isInGameMenuAvailable = true;
			isPauseAvailable = true;

            return;
        }

        fte.Hide();
        
        EndRun();

        playerInfo.runResult.deathLocation = player.transform.position;
        // The streak is read before segmentFailed is called for the same segment and map type.
        playerInfo.runResult.segmentStreak = UserSegmentData.getInstance().getStreak(MapManager.currentSegment, mapManager.GetMapType());
        UserSegmentData.getInstance().segmentFailed(MapManager.currentSegment, mapManager.GetMapType());

        ModalView modal = ModalViewGUIPrefab.LoadModalView<ReincarnateWindow>(3);
        m_ModalQueue.EnqueueModal(modal);
        m_ModalQueue.OnModalHideFinished(modal);

        // If nothing is scheduled after the hide notice, the on-empty callback is triggered
        // directly so the queue doesn't stall.
        if (m_ModalQueue.modalsSheduledCount == 0)
        {
            m_ModalQueue.TriggerOnEmpty();
        }
    }

    /// <summary>
    /// SaveGlobalData computes m_newBestDistance before ShowEndGameMenus reads it. When the FTE
    /// forbids end menus, the assistant stops, modals are cleared and the game returns to the main
    /// menu instead.
    /// </summary>
    public void EndRun()
    {
        if (!m_existXML)
        {
            m_existXML = true;
        }
        m_playerInfo.PlayerDied ();
        SaveGlobalData();
        ChangeState(GameState.DEATH);
        m_powerUpCooldown = 0f;

        if (fte.CanDisplayEndGameMenu())
            ShowEndGameMenus();
        else
        {   // If not escape of player intention
            fte.StopAssistant();
            m_ModalQueue.RemoveAllModals();
            BackToMainMenu();
        }
    }

    public void ResumeGame()
    {
        // Reverses PauseGame: resumes loops, restores time, clears the tap count, re-enables pause
        // and the in-game menu, and sets GAME.
        AudioManager.Instance.UnpauseAllLoops();
        
        ResetTime();
        ThisInputManager.ResetTapCount();
        isPauseAvailable = true;
        isInGameMenuAvailable = true;
        ChangeState(GameState.GAME);
        EventServer.Pause(false);
        fte.ResumeAssistant();
    }

    public bool IsSpiritRun()
    {
        return ThisMissionHandler.CheckPrimaryMission(m_mapManager.GetMapType());
    }

    public float GetPowerUpCooldown(PowerUpType type)
    {
        // The type is ignored: every power-up reads and writes the same shared cooldown.
        switch (type)
        {
        case PowerUpType.INVINCIBLE:
        case PowerUpType.SHOOT_UP_AND_FLY:
        case PowerUpType.HIGH_JUMP:
        default:
            return m_powerUpCooldown;
        }
    }

    public void SetPowerUpCooldown(PowerUpType type, float coolDownTime)
    {
        switch (type)
        {
        case PowerUpType.INVINCIBLE:
        case PowerUpType.SHOOT_UP_AND_FLY:
        case PowerUpType.HIGH_JUMP:
        default:
            m_powerUpCooldown = coolDownTime;
            break;
        }
    }

    void Update()
    {
        // Decrements by scaled frame time and clamps at zero. For example, a cooldown of 0.5 with
        // deltaTime 0.6 becomes -0.1 and is set to 0. While paused, the tiny time scale freezes
        // the countdown in practice.
        if(m_powerUpCooldown > 0f)
        {
            m_powerUpCooldown -= Time.deltaTime;
            if(m_powerUpCooldown < 0f)
            {
                m_powerUpCooldown = 0f;
            }
        }
    }

    #region PrivateMethods
    internal void PauseGame()
    {
        AudioManager.Instance.PauseAllLoops();

        ChangeState(GameState.PAUSE);
        EventServer.Pause(true);
        StopTime ();
        fte.PauseAssistant();
    }

    /// <summary>
    /// A cost of 0 skips the balance check entirely. With cost 2 and balance 5, SetLifeCurrency
    /// receives -2, data is saved and the method returns true. With balance 1, an error window
    /// appears, nothing is saved and it returns false.
    /// </summary>
    private bool DrainLifeForce(MapType mapType)
    {
        int cost = LifeForce.GetInstance().GetCostToPlay(mapType);
        //Check LifeForce
        if (cost == 0)
        {
            return true;
        }

        if (m_gameDataManager.GetLifeCurrency() < cost)
        {
            GlobalFunctions.CreateErrorWindow(LocalizationManager.GetInstance().GetText("WithoutLifeForce"));
            return false;
        }
        
        m_gameDataManager.SetLifeCurrency(-cost);
        m_gameDataManager.SaveData();
        return true;
    }

    /// <summary>
    /// StartPlaying subscribes this to LandEvent. It unsubscribes itself, so only the first landing
    /// after a start raises StartGame; activate is ignored.
    /// </summary>
    private void StartCollisionPlayer(bool activate)
    {
        EventServer.StartGame();
        EventServer.LandEvent -= StartCollisionPlayer;
    }

    private void Tap2Times()
    {
        GetInstance().playerInfo.executePowerUp(PowerUpType.SHIELD);
    }

    private void ReduceInGameMenuTime()
    {
        EventServer.ReduceTimeInMenus();
    }

    /// <summary>
    /// Clears the modal queue, then registers the coin grant and summary screen to run through
    /// ShowOnEmpty. After that it queues mystery box, crystal, unlock, high score and starter sale
    /// modals as their conditions allow. The mystery box balance is also stored in the run result.
    /// </summary>
    private void ShowEndGameMenus()
    {
        GetInstance().adsManager.MakeAllAvailable();
        GetInstance().adsManager.RequestRewardedVideo();
        GetInstance().adsManager.RequestInterstitialAd();

        playerInfo.runResult.mysterBoxCount = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>().GetBalance(GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX));

        m_ModalQueue.RemoveAllModals();
        m_ModalQueue.ShowOnEmpty(delegate
        {
            SIInapPurchaseModule purchaseModule = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
            if (purchaseModule != null)
            {
                int coinsTogive = playerInfo.coins;
                // Coins are granted in the currency that belongs to the current map type.
                string virtualCoin = GlobalFunctions.ConvertGameCurrencyToCurrencyID(GlobalFunctions.ConvertMapTypeToCurrencyType(GetInstance().mapManager.GetMapType()));
                purchaseModule.GiveProduct(virtualCoin, coinsTogive);
            }
            ChangeState(GameState.MENUS);
            m_playerInfo.justDied = true;
            newUIManager.GetInstance().OpenPanel<SummaryScreen>();
            AnalyticsManager.GetInstance().ReportRunEvent(playerInfo.runResult);
            if (MissionsReminder.shouldShow)
                MissionsReminder.Show();
        });
		
		int mysteryBoxCount = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>().GetBalance(GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX));
	
		if (mysteryBoxCount > 0) {
			
            ModalView mb = ModalViewGUIPrefab.LoadModalView<MysteryBoxScreen>((int)ModalData.ModalScreens.MysteryBoxScreen);
            m_ModalQueue.EnqueueModal(mb);
        }
		
		if (m_ItemManager.IsCrystalCollected())
		{
			ModalView wisdomCrystal = ModalViewGUIPrefab.LoadModalView<WisdomCrystalScreen>(5);
			m_ModalQueue.EnqueueModal(wisdomCrystal);
            if(m_ItemManager.IsWaitingForCrystalReward())
            {
                ModalView unlockScreen = ModalViewGUIPrefab.LoadModalView<UnlockScreen>((int)ModalData.ModalScreens.UnlockScreen);
                m_ModalQueue.EnqueueModal(unlockScreen);
            }
		}

        // Set by SaveBestDistance during the same EndRun; also reports the score and flags the
        // player for the summary.
        if (m_newBestDistance)
        {
            SISocialManager.Instance.ReportLeaderboard(SocialLeaderboards.WarriorHighScore, playerInfo.score );
            ModalView highScore = ModalViewGUIPrefab.LoadModalView<HighScoreScreen>(4);
            m_ModalQueue.EnqueueModal(highScore);
            playerInfo.justBeatHighScore = true;
        }

        if (StarterSaleWindow.CanStarterSaleShow())
            m_ModalQueue.EnqueueModal(ModalViewGUIPrefab.LoadModalView<StarterSaleWindow>(ModalPriority.SALE_STARTER));
    }

    private void StartHUD()
    {
        // Hides the menu UI and starts the in-game UI, clearing panel history so the back
        // navigation starts fresh.
        newUIManager.GetInstance().DisableBackground();
        newUIManager.GetInstance().ClearPanelHistory();
        newUIManager.GetInstance().GetIngameUI().Init();
        newUIManager.GetInstance().GetmainUI().Finish();
    }

    private void DestroyObjectsForGame()
    {
        // Needs a state machine, so CreateObjectsForGame must have run first.
        m_stateMachine.RemoveAllStates();
        m_mapManager.Finish();
    }

    private void StopTime()
    {
        // Uses a tiny positive scale rather than zero, so scaled time advances 0.00001 s per real
        // second.
        ChangeTime(0.00001f);
    }

    public void ResetTime()
    {
        ChangeTime(1f);
    }

    private void ChangeTime(float time)
    {
        // Every time-scale change is also broadcast, keeping listeners in step with
        // Time.timeScale.
        Time.timeScale = time;
        EventServer.ChangeTime(time);
    }

    private void InitMapManager(MapType mapType, GameObject forceMap, float forceSize)
    {
        bool isSpiriRun = ThisMissionHandler.CheckPrimaryMission(mapType);
        // The random seed is the current tick count truncated to int, so each map layout differs
        // between runs.
        mapManager.Init(player, mapType, (int)System.DateTime.Now.Ticks, isSpiriRun, forceMap, forceSize);
    }

    /// <summary>
    /// Data is saved and input, time, HUD, missions and modals are reset before the player starts.
    /// The mission window follows after a delay unless the FTE stops missions. Subscribing to
    /// LandEvent last means collisions begin only when the player lands.
    /// </summary>
    private void StartPlaying()
    {
        m_gameDataManager.SetDropInCounter();
        m_gameDataManager.SaveData();
        ThisInputManager.ResetTapCount();
        ResetTime();
        StartHUD();
        ThisMissionHandler.ResetMissions();
        m_ModalQueue.RemoveAllModals();

		playerInfo.StartGame ();
		
		if(!fte.ShouldStopMissions())
		{
			StartCoroutine (ShowMissionWindow());
		}
        EventServer.LandEvent += StartCollisionPlayer;
    }

    private void SaveGlobalData()
    {
        SaveBestDistance ();
        m_gameDataManager.SaveData();
        ThisMissionHandler.SaveMissions();
        ThisGameObject.GetComponent<ObjectsCollector>().SaveData();
        SIGManager.syncModule.SyncToServer();
    }

    private void SaveBestDistance ()
    {
        int score = GetInstance ().playerInfo.score;
        MapType mapType = GetInstance ().mapManager.GetMapType ();

        // The comparison is strict. With a stored best of 1200, a score of 1200 only refreshes the
        // leaderboards, while 1201 stores the new best and publishes it.
        m_newBestDistance = score > m_gameDataManager.GetBestDistanceForPath (mapType);
        if (m_newBestDistance) {

            m_gameDataManager.LoadBestDistanceForPath (score, mapType);
            Leaderboards.PublishLeaderboards ();
        } else {

            Leaderboards.RefreshLeaderboards ();
        }
    }

    private void ChangeState(GameState state)
    {
        // The field is updated before the event so listeners that read gameState see the new
        // value.
        m_gameState = state;
        EventServer.GameStateChanged(state);
    }

    #endregion

    #region InGamePopUps
    private void StartCountDown()
    {
		// Clears the queue so the countdown, priority 3, shows on its own.
		m_ModalQueue.RemoveAllModals();
		ModalView coutDown = ModalViewGUIPrefab.LoadModalView<CountDownWindow>(3);
        m_ModalQueue.EnqueueModal(coutDown);
    }

    public void StartMissionsWindow()
    {
        // Checks the state at the moment it runs, so if the player is dead or paused when the
        // delayed call arrives, no window is queued.
        if (m_gameState == GameState.GAME)
        {
			ModalView missionWindow = ModalViewGUIPrefab.LoadModalView<MissionsWindow>(2);
            m_ModalQueue.EnqueueModal(missionWindow);
        }
    }
    #endregion

    private bool isMenuActive()
    {
        // PAUSE, GAME and DEATH count as not in a menu.
        return ( (m_gameState == GameState.IN_GAME_MENUS) ||
                 (m_gameState == GameState.MENUS) );
    }

    // Changement of 'focus'
    void OnApplicationPause(bool pauseStatus)
    {
        // When the app goes to the background, it schedules return notifications and, mid-run,
        // tells the HUD to start its pause; returning to the app only raises the enter event.
        if (pauseStatus)
        {
            SendComeBackNotification();
            EventServer.OnExitApplication();

            if(m_gameState == GameState.GAME)
            {
                newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().OnStartPause(true);
            }
        }
        else
        {
            EventServer.OnEnterApplication();
        }
    }

    private void SendComeBackNotification()
    {
        // m_fte is null until Startup adds the FTEManager, so backgrounding during start-up
        // schedules nothing.
        if (m_fte == null)
            return;

        System.TimeSpan afterTime;
        string message;
        string title = LocalizationManager.GetInstance().GetText("NotificationComeBackTitle");

		// Five notifications are scheduled, at 1, 3, 7, 30 and 60 days. The 3- and 7-day texts are
		// formatted with the crystals needed for the next level, and only the first call passes
		// true as its last argument.
		afterTime = new System.TimeSpan(1, 0, 0, 0);
		message = LocalizationManager.GetInstance().GetText("NotificationComeBackText1");
		LocalNotificationManager.GetInstance().ScheduleLocalNotification(LocalNotificationId.Retention1, title, message, afterTime, "retention", true);
		
		afterTime = new System.TimeSpan(3, 0, 0, 0);
		message = LocalizationManager.GetInstance().GetText("NotificationComeBackText3");
        message = string.Format(message, m_ItemManager.GetAmountOfCrystalsToNextLevel());
		LocalNotificationManager.GetInstance().ScheduleLocalNotification(LocalNotificationId.Retention2, title, message, afterTime, "retention", false);

		afterTime = new System.TimeSpan(7, 0, 0, 0);
		message = LocalizationManager.GetInstance().GetText("NotificationComeBackText7");
        message = string.Format(message, m_ItemManager.GetAmountOfCrystalsToNextLevel());
		LocalNotificationManager.GetInstance().ScheduleLocalNotification(LocalNotificationId.Retention3, title, message, afterTime, "retention", false);
		
		afterTime = new System.TimeSpan(30, 0, 0, 0);
		message = LocalizationManager.GetInstance().GetText("NotificationComeBackText30");
		LocalNotificationManager.GetInstance().ScheduleLocalNotification(LocalNotificationId.Retention4, title, message, afterTime, "retention", false);
		
		afterTime = new System.TimeSpan(60, 0, 0, 0);
		message = LocalizationManager.GetInstance().GetText("NotificationComeBackText60");
		LocalNotificationManager.GetInstance().ScheduleLocalNotification(LocalNotificationId.Retention5, title, message, afterTime, "retention", false);
    }

    IEnumerator ShowMissionWindow()
	{
		// To have time free to initialice without overklapping Missions.
		yield return new WaitForSeconds(6f);
		
		// WaitForSeconds uses scaled time, so a pause during the 6 seconds stretches the wait.
		StartMissionsWindow();
	}

    protected void AdjustGestureCalibration()
    {
        TouchGestures touches = gameObject.GetComponent<TouchGestures>();
        // Tap and swipe thresholds, applied once after start-up; the component must already be on
        // this object.
        touches.maxDuration = 0.6f;
        touches.minSwipeScreenTravel = 0.04f;
        touches.maxTapDuration = 0.6f;
    }
}
