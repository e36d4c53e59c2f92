/*
 * Builds and runs the end-of-run panel. Init looks up the game, data and purchase services once,
 * creates the primary and secondary mission frames once under their slots, then calls Initialize
 * and requests the end-game ad. Initialize fills in the score, best distance and currency counts,
 * and uses SetUpTextFrame to pick one text frame: primary mission, secondary mission, tip or none.
 * It also starts the entry tweens and wires controller selection. While the panel is open it
 * listens for mission completion and store balance changes, and Finish must run to remove those
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using DG.Tweening;

public class SummaryScreen : newMenuScript, IPanel
{
    /// <summary>
    /// Seconds the score count-up takes to reach the final score; with a score of 1000, after 0.5 s
    /// the display shows 0.5 / 2 * 1000 = 250.
    /// </summary>
    private const float SCORE_COUNT_UP_TIME = 2.0f;

    /// <summary>
    /// Selects the single frame shown under the score; NONE hides all three. The random pick in
    /// SetUpTextFrame relies on this enum having exactly four values.
    /// </summary>
    private enum TextFrameType
    {
        NONE = 0,
        PRIMARY = 1,
        SECONDARY = 2,
        TIP = 3
    }

    public Text m_totalScore;
    public Text m_bestScore; 
    public CurrencyScript m_amountCurrencies; 
    public GameObject[] m_currenciesImage;
    public CurrencyScript m_currencyScriptComponent;
    public CurrencyScript m_currencyPremium;
    public PyramidScript m_pyramidGroup;
    public GameObject m_primaryMissionPrefab;
    public GameObject m_secondaryMissionPrefab;
    public RectTransform m_primaryMissionParent;
    public RectTransform m_secondaryMissionParent;
    public TipFrame m_tip;
    public GameObject m_dropInButton;
    public GameObject m_upgradeButton;
    public SummaryButtonBar m_buttons;
    public Transform m_bowl;
    public WatchAdFrame m_watchAdFrame;
    public SummaryNextAnimal m_nextAnimal;

    private GameLogic m_gameLogic;
    private GameDataManager m_gameDataManager;
    /// <summary>
    /// Set by SetUpTextFrame each time Initialize runs; OnCurrencyBalanceChanged reads it to decide
    /// whether to touch the primary frame.
    /// </summary>
    private TextFrameType m_textFrameType = TextFrameType.NONE;
    private PrimaryMissionFrame m_primaryMission;
    private SecondaryMissionFrame m_secondaryMission;
    private SIInapPurchaseModule m_siinap;
    /// <summary>
    /// Only ever set to true, through an OR in OnCurrencyBalanceChanged, so once it turns true the
    /// primary frame is kept visible on later balance changes.
    /// </summary>
    private bool m_purchaseAvailable = false;

    /// <summary>
    /// The mission frames must exist before Initialize, because SetUpTextFrame and UpdateMenu call
    /// into them. The null checks keep a reopened panel from creating a second copy of each frame
    /// or looking up the services again.
    /// </summary>
    public override void Init()
    {
        newUIManager.GetInstance().EnableBackground(true);
        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY, 0f);
        base.Init();
        RegisterEvents();
        if (m_gameLogic == null)
        {
            m_gameLogic = GameLogic.GetInstance();
        }
        if (m_gameDataManager == null)
        {
            m_gameDataManager = m_gameLogic.GetComponent<GameDataManager>();
        }
        if (m_siinap == null)
        {
            m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        }

        if (m_secondaryMission == null)
        {
            GameObject instance = Object.Instantiate(m_secondaryMissionPrefab);
            instance.transform.SetParent(m_secondaryMissionParent, false);
            m_secondaryMission = instance.GetComponent<SecondaryMissionFrame>();
            // The added Button makes a tap anywhere on the frame open the missions panel; the size
            // is copied from the slot's current rect so the frame fills it.
            instance.AddComponent<Button>().onClick.AddListener(OnMissionsButton);
            RectTransform parentRectTransform = instance.GetComponent<RectTransform>();
            parentRectTransform.sizeDelta = m_secondaryMissionParent.rect.size;
        }
        if (m_primaryMission == null)
        {
            GameObject instance = Object.Instantiate(m_primaryMissionPrefab);
            instance.transform.SetParent(m_primaryMissionParent, false);
            m_primaryMission = instance.GetComponent<PrimaryMissionFrame>();
            m_primaryMission.m_dropInButton.SetActive(false);
            instance.AddComponent<Button>().onClick.AddListener(OnMissionsButton);
            RectTransform parentRectTransform = instance.GetComponent<RectTransform>();
            parentRectTransform.sizeDelta = m_primaryMissionParent.rect.size;
        }

        Initialize();

        // The ad request comes last, after the whole screen has been populated.
        GameLogic.GetInstance().adsManager.DisplayAd(AdsManager.AdLocation.EndGame, true);
    }

    /// <summary>
    /// Removes the handlers added by RegisterEvents, so mission and balance events stop reaching
    /// this panel, and hides fte when it exists.
    /// </summary>
    public override void Finish()
    {
        UnregisterEvents();
        base.Finish();
        if (GameLogic.GetInstance().fte != null)
        {
            GameLogic.GetInstance().fte.Hide();
        }
    }

    /// <summary>
    /// Each += here is paired with a -= in UnregisterEvents; subscribing again without
    /// unsubscribing would run each handler twice per event.
    /// </summary>
    public override void RegisterEvents()
    {
        EventServer.MissionCompletedEvent += UpdateMenu;
        StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
    }

    public override void UnregisterEvents()
    {
        EventServer.MissionCompletedEvent -= UpdateMenu;
        StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }

    public void OnHomeButton()
    {
        newUIManager.GetInstance().DisableBackground();
        m_gameLogic.BackToMainMenu();
        newUIManager.GetInstance().ClosePanel();
        AudioManager.Instance.PlayButtonDefault();
    }

    /// <summary>
    /// Turns the UI background off for the crystal screen and passes a callback that turns it back
    /// on.
    /// </summary>
    public void OnStartCrystalScreen()
    {
        newUIManager uiManagerInstance = newUIManager.GetInstance();
        uiManagerInstance.BackgroundUI(false);
        GameLogic.GetInstance().StartWisdomCrystalScreen(() => newUIManager.GetInstance().BackgroundUI(true));
        AudioManager.Instance.PlayButtonDefault();
    }

    /// <summary>
    /// Finish runs only when Restart reports success; on false the panel stays open with its events
    /// still registered.
    /// </summary>
    public void OnDropInButton()
    {
        if(m_gameLogic.Restart())
        {
            Finish();
        }
    }

    public void OnUpgradeButton()
    {
        newUIManager.GetInstance().OpenPanel<UpgradeScreen>().OpenCategory(UIStoreMenu.Categories.Boosters);

        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnMissionsButton()
    {
        newUIManager.GetInstance().OpenPanel<MissionScreen>();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnBackButton()
    {
        OnHomeButton();
        AudioManager.Instance.PlayButtonDefault();
    }

    /// <summary>
    /// CountUpScore and UpdateCurrencyScript must both run before justDied is cleared.
    /// StartCoroutine executes the coroutine up to its first yield at once, so it reads the flag
    /// while it is still set.
    /// </summary>
    private void Initialize()
    {
        newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().Hide();
        MapType currentMap = GameLogic.GetInstance().mapManager.GetMapType();

        m_pyramidGroup.UpgradePyramid();
        UpdateCurrencyScript(currentMap);

        StartCoroutine("CountUpScore");
        GameLogic.GetInstance().playerInfo.justDied = false;

        m_bestScore.text = string.Format("{0}{1}", LocalizationManager.GetInstance().GetText("Best"), m_gameDataManager.GetBestDistanceForPath(currentMap));

        m_upgradeButton.SetActive(GameLogic.GetInstance().fte.CanDisplayStore());
        m_dropInButton.SetActive(GameLogic.GetInstance().fte.CanDisplaySummaryScreenDropIn());
        // Stops any endless pulse that UpdateMenu started on the drop-in button during an earlier
        // showing.
        m_dropInButton.transform.DOKill();
        m_watchAdFrame.UpgradeButton();
        
        // The next-animal display is hidden while the watch-ad frame is showing an ad.
        m_nextAnimal.gameObject.SetActive(!m_watchAdFrame.displayingAd);

        MusicManager.Instance.StartMusic(MusicManager.Music.Menu, 0f);

        GameLogic.GetInstance().fte.StartMenuAssistant();

        // Four yoyo loops of 2/3 s each pulse the score to 1.2x and back, about 2.67 s in all. The
        // loop count is even, so the score ends at its starting scale.
        m_totalScore.transform.DOScale(1.2f,2f/3f).SetEase(Ease.InOutSine).SetLoops(4,LoopType.Yoyo);

		// From() animates from 0 up to the scale set here, so the bowl pops in to 145 with an
		// overshoot over half a second.
		m_bowl.localScale = new Vector3(145f,145f,145f);
		m_bowl.DOScale(0f, .5f).From().SetEase(Ease.OutBack);

        m_buttons.Present();

        SetUpTextFrame();

        // Only the frame chosen by SetUpTextFrame plays its entrance; NONE presents nothing.
        switch(m_textFrameType)
        {
        case TextFrameType.PRIMARY:
            m_primaryMission.Present();
            break;

        case TextFrameType.SECONDARY:
            m_secondaryMission.Present();
            break;

        case TextFrameType.TIP:
            m_tip.Present();
            break;
        }
        // With selection navigation on, an active object named HomeButton found anywhere in the
        // scene is switched off.
        if(SelectEnabled)
        {
            var nextHome = GameObject.Find("HomeButton");
            if(nextHome != null)
            {
                nextHome.SetActive(false);
            }
        }
        int premiumAmount = m_siinap.GetBalance(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM));
        m_currencyPremium.UpgradeCurrencies(premiumAmount);
        // Navigation is linked by object name: drop-in and upgrade sit side by side, both above
        // CollectReward, which sits above Button. Selection starts on the drop-in button.
        LinkHorizontalSelect("DropInButton", "UpgradeButton");
        LinkVerticalSelect("DropInButton", "CollectReward");
        LinkVerticalSelect("UpgradeButton", "CollectReward");
        LinkVerticalSelect("CollectReward", "Button");
        SetSelectStartState("DropInButton");

        // The review prompt is checked last, over the fully built screen.
        DisplayAppReviewNotification();
    }

    /// <summary>
    /// Only after a death does it step the display from 0 toward playerInfo.score, once per frame,
    /// scaled by elapsed time over SCORE_COUNT_UP_TIME. A score of 0 skips the loop. In every case
    /// the final line writes the exact score with thousands separators.
    /// </summary>
    private IEnumerator CountUpScore()
    {
        int currentDisplay = 0;
        if(GameLogic.GetInstance().playerInfo.justDied)
        {
            float timeCompleted = 0.0f;;
            while(currentDisplay < m_gameLogic.playerInfo.score)
            {
                timeCompleted += Time.deltaTime;
                currentDisplay = (int)(timeCompleted / SCORE_COUNT_UP_TIME * m_gameLogic.playerInfo.score);
                m_totalScore.text = currentDisplay.ToString("N0");
                yield return null;
            }
        }
        m_totalScore.text = m_gameLogic.playerInfo.score.ToString("N0");
    }

    /// <summary>
    /// Coins are counted up after a death and set directly otherwise. The icon lit is the one whose
    /// index equals the map type's integer value. This assumes at least three icons; a map type of
    /// 3 or more lights none. The stored balance shown is the current map's currency.
    /// </summary>
    private void UpdateCurrencyScript(MapType mapType)
    {
        int coins = m_gameLogic.playerInfo.coins;
        int balance = m_siinap.GetBalance(GlobalFunctions.ConvertGameCurrencyToCurrencyID(GlobalFunctions.ConvertMapTypeToCurrencyType(mapType)));
        if(GameLogic.GetInstance().playerInfo.justDied)
        {
            m_amountCurrencies.CountUp(coins);
        }
        else
        {
            m_amountCurrencies.UpgradeCurrencies(coins);
        }

        for (int i = 0; i < 3; i++)
        {
            m_currenciesImage[i].SetActive(i == (int)mapType);
        }

        m_currencyScriptComponent.UpgradeCurrencies(balance);
        m_currencyScriptComponent.UpgradeCurrencyImage();
    }

    /// <summary>
    /// Runs on every MissionCompletedEvent while registered. It refreshes the primary frame, resets
    /// controller selection and may start an int.MaxValue-loop pulse on the drop-in button, which
    /// lasts until Initialize's DOKill.
    /// </summary>
    private void UpdateMenu()
    {
        m_primaryMission.UpgradeFrame(m_gameLogic.GetComponent<MissionsHandler>().GetPrimaryMission());
        ResetSelectToStartState();
        if(GameLogic.GetInstance().fte.ShouldPulseSummaryScreenDropIn())
        {
            m_dropInButton.transform.DOScale(1.1f,.7f).SetEase(Ease.InOutSine).SetLoops(int.MaxValue,LoopType.Yoyo);
        }
        m_dropInButton.SetActive(GameLogic.GetInstance().fte.CanDisplaySummaryScreenDropIn());
    }

    /// <summary>
    /// Only the current map's currency and the premium currency update the screen; other currencies
    /// are ignored. The primary frame's visibility follows m_purchaseAvailable only while it is the
    /// chosen frame.
    /// </summary>
    public void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
        MapType currentMap = GameLogic.GetInstance().mapManager.GetMapType();
        string currentCurrency = GlobalFunctions.ConvertGameCurrencyToCurrencyID(GlobalFunctions.ConvertMapTypeToCurrencyType(currentMap));
        if (virtualCurrency.ID == currentCurrency)
        {
            m_currencyScriptComponent.UpgradeCurrencies(balance);

            if (m_textFrameType == TextFrameType.PRIMARY)
            { // To void accessing when m_primaryMission is
              // not created yet

                m_purchaseAvailable |= GameLogic.GetInstance().fte.CanMakePurchases();
                m_primaryMission.gameObject.SetActive(m_purchaseAvailable);
            }
        }
        else if (virtualCurrency.ID == GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM))
        {
            m_currencyPremium.UpgradeCurrencies(balance);
        }
    }

    /// <summary>
    /// Picks the frame in priority order. NONE if purchases are not allowed; PRIMARY on the
    /// BuyGrass step; a tip after a new high score with data not synced; PRIMARY when the primary
    /// mission's active index is 2. With no showable tips it is an even coin flip between PRIMARY
    /// and SECONDARY; otherwise a random pick among all three.
    /// </summary>
    private void SetUpTextFrame()
    {
        MissionsHandler missionsHandler = m_gameLogic.GetComponent<MissionsHandler>();
        if (!GameLogic.GetInstance().fte.CanMakePurchases())
        {
            m_textFrameType = TextFrameType.NONE;
        }
        else if (GameLogic.GetInstance().fte.currentStep == FTEStep.BuyGrass)
        {
            m_textFrameType = TextFrameType.PRIMARY;
        }
        else if (GameLogic.GetInstance().playerInfo.justBeatHighScore && !m_gameLogic.gameDataManager.GetSynched())
        {
            m_textFrameType = TextFrameType.TIP;
        }
        else if (missionsHandler.GetPrimaryMission().GetActiveIndex() == 2)
        {
            m_textFrameType = TextFrameType.PRIMARY;
        }
        else if (!m_tip.CheckForShowableTips())
        {
            m_textFrameType = UnityEngine.Random.Range(0, 2) == 0 ? TextFrameType.PRIMARY : TextFrameType.SECONDARY;
        }
        else
        {
            // Four enum values give Range(0, 3), and the int overload excludes its upper bound, so
            // 0, 1 or 2 come up with equal chance and the default branch is not reached.
            switch (UnityEngine.Random.Range(0, System.Enum.GetValues(typeof(TextFrameType)).Length - 1))
            {
                case 0:
                    m_textFrameType = TextFrameType.PRIMARY;
                    break;
                case 1:
                    m_textFrameType = TextFrameType.SECONDARY;
                    break;
                case 2:
                    m_textFrameType = TextFrameType.TIP;
                    break;
                default:
                    m_textFrameType = TextFrameType.NONE;
                    break;
            }
        }

        // All three slots are set on every call so frames left from an earlier showing are hidden.
        m_primaryMissionParent.gameObject.SetActive(m_textFrameType == TextFrameType.PRIMARY);
        m_secondaryMissionParent.gameObject.SetActive(m_textFrameType == TextFrameType.SECONDARY);
        m_tip.gameObject.SetActive(m_textFrameType == TextFrameType.TIP);
        switch (m_textFrameType)
        {
            case TextFrameType.PRIMARY:
                m_primaryMission.UpgradeFrame(missionsHandler.GetPrimaryMission());
                break;
            case TextFrameType.SECONDARY:
                List<GenericMission> incompleteMissions = missionsHandler.GetIncompleteSecondaryMissions();
                int count = incompleteMissions.Count;
                // With no incomplete secondary missions the frame is hidden while its slot stays
                // active. The index passed is the position within the incomplete list.
                if (count > 0)
                {
                    int index = Random.Range(0, count);
                    m_secondaryMission.Initialize(index, incompleteMissions[index]);
                }
                else
                {
                    m_secondaryMission.gameObject.SetActive(false);
                }
                break;
            case TextFrameType.TIP:
                m_tip.ShowNext();
                break;
        }
    }

    /// <summary>
    /// The stored value works as a one-way flag: 1 means the prompt is due, and it is set to 2
    /// before showing so this method will not show it again. "Not Now" passes no callback, so it
    /// does nothing further.
    /// </summary>
    private void DisplayAppReviewNotification()
    {
		if(GameLogic.GetInstance().gameDataManager.GetAppReviewRequest() == 1) // The user launched the app enough to ask him for a review.
		{
			GameLogic.GetInstance().gameDataManager.SetAppReviewRequest(2); // This won't display the app rating notification anymore.
			MessageNotifyScreen.CreateMessage("Hello!","Infinite Skater is designed and developed by a small independent game studio. We are really proud of the game.\nWould you consider giving us a 5-star rating? It makes a big difference.",
				"Sure!",()=> SendUserToAppReview(),
				"Not Now",null).Show();
		}
    }

	private void SendUserToAppReview()
	{
		// Opens the store listing through a market URL built from the bundle id.
		Application.OpenURL("market://details?id="+SIServerBundleInfo.bundleId);
	}

	/// <summary>
	/// Explicit interface member that forwards IPanel.IsActive to the inherited IsActive.
	/// </summary>
	bool IPanel.IsActive()
	{
		return IsActive ();
	}
}
