/*
 * Runs the leaderboard panel, which has three lists, one per path (warrior, heart, vision). Only
 * one list is active at a time, and it is wired into the shared ScrollRect. When the panel is
 * enabled, it asks for a refresh if data isn't loaded or the last request is old. The lists
 * rebuild whenever contacts load or the server reports a refresh. Every frame, Update toggles the
 * connect prompt, the reward text, the loading panel and scrolling, based on the Facebook login
 * state and the load state. On Init, the panel opens on the path currently selected in the main
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

using ObneRen.Data;

public class LeaderboardsScreen : newMenuScript, IPanel
{
    public ScrollRect scrollList;

    public UILeaderboardScrollList leaderboardsWarrior;
    public UILeaderboardScrollList leaderboardsHeart;
    public UILeaderboardScrollList leaderboardsVision;

    public Image currentPathImage;
    public Text currentPathText;
    public Sprite gemWarrior, gemHeart, gemVision;

    public GameObject connectPanel;
    public GameObject loadingPanel;
    public GameObject rewardText;

    public SettingsFacebookButton facebookConnectButton;

    /// <summary>
    /// Minimum seconds between refresh requests made by OnEnable.
    /// </summary>
    private const float _refreshDelay = 30f;
    private MapType _currentPath;
    /// <summary>
    /// Time.time of the last refresh request. It starts at 0, so in a session that has loaded data,
    /// the first enable only refreshes once 30 seconds of game time have passed.
    /// </summary>
    private float _lastRefreshTime;

    public override void Init ()
    {
        newUIManager.GetInstance().EnableBackground(false);
        base.Init ();
        Initialize();

        LinkVerticalSelect("Button", "BackButton");
        SetSelectStartState("BackButton");
    }
    
    public override void Finish ()
    {	
        base.Finish ();
    }

    public void OnBackButton()
    {
        newUIManager.GetInstance().ClosePanel();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnWarriorPathClicked()
    {
        currentPathImage.sprite = gemWarrior;
        currentPathText.text = LocalizationManager.GetInstance().GetText("WARRIOR");
		
		leaderboardsWarrior.gameObject.SetActive(true);
		leaderboardsHeart.gameObject.SetActive(false);
		leaderboardsVision.gameObject.SetActive(false);
        
		// The ScrollRect has to point at the active list's RectTransform, or scrolling would move
		// a hidden list.
		scrollList.content = leaderboardsWarrior.GetComponent<RectTransform>();
    }

    public void OnHeartPathClicked()
    {
        currentPathImage.sprite = gemHeart;
        currentPathText.text = LocalizationManager.GetInstance().GetText("HEART");
        leaderboardsWarrior.gameObject.SetActive(false);
		leaderboardsHeart.gameObject.SetActive(true);
		leaderboardsVision.gameObject.SetActive(false);
        scrollList.content = leaderboardsHeart.GetComponent<RectTransform>();
    }

    public void OnVisionPathClicked()
    {
        currentPathImage.sprite = gemVision;
        currentPathText.text = LocalizationManager.GetInstance().GetText("VISION");
        leaderboardsWarrior.gameObject.SetActive(false);
        leaderboardsHeart.gameObject.SetActive(false);
        leaderboardsVision.gameObject.SetActive(true);
        scrollList.content = leaderboardsVision.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Steps backward through the paths, wrapping from WARRIOR to VISION.
    /// </summary>
    public void OnPreviousPathClicked()
    {
        if (_currentPath == MapType.WARRIOR)
        {
            _currentPath = MapType.VISION;

        } else
        {
            _currentPath--;
        }

        SelectCurrentPath();
        AudioManager.Instance.PlayButtonDefault();
    }

    /// <summary>
    /// Steps forward. Reaching the COUNT sentinel wraps back to WARRIOR, so the path order is
    /// WARRIOR, HEART, VISION.
    /// </summary>
    public void OnNextPathClicked()
    {
        _currentPath++;

        if (_currentPath == MapType.COUNT)
        {
            _currentPath = MapType.WARRIOR;
        }

        SelectCurrentPath();
        AudioManager.Instance.PlayButtonDefault();
    }

    private void OnEnable()
    {
        // update
        if (!GameLogic.GetInstance().leaderboards.loaded || Time.time - _lastRefreshTime >= _refreshDelay)
        {
            Leaderboards.RefreshLeaderboards();

            _lastRefreshTime = Time.time;
        }

        // Subscriptions last only while the panel is enabled, and OnDisable removes them so that
        // hidden panels don't rebuild.
        SIGManager.authModule.OnContactsLoaded += UpdateLeaderboards;
        SIServer.OnLeaderboardsRefreshed += OnLeaderboardsRefreshed;
    }

    private void OnDisable()
    {
        SIGManager.authModule.OnContactsLoaded -= UpdateLeaderboards;
        SIServer.OnLeaderboardsRefreshed -= OnLeaderboardsRefreshed;
    }

    private void Update()
    {
        // The panel counts as connected only if both the settings button and the auth module
        // report a Facebook login.
        bool isConnected = facebookConnectButton.isConnected && SIGManager.authModule.IsFacebookLogged();
        bool isLoaded = GameLogic.GetInstance().leaderboards.loaded;

        connectPanel.SetActive(!isConnected);
        rewardText.SetActive(GameLogic.GetInstance().gameDataManager.GetFacebookReward() == false);
        // The loading panel shows only when the player is connected but data hasn't arrived yet.
        // Scrolling stays off until the data is loaded.
        loadingPanel.SetActive(isConnected && !isLoaded);
        scrollList.vertical = isLoaded;
    }

    private void Initialize()
    {
        UpdateLeaderboards();

        // select current path
        _currentPath = newUIManager.GetInstance().GetmainUI().GetMenu<MainScreen>().m_dropIn.getCurrentMap();
        SelectCurrentPath();
    }

    /// <summary>
    /// Applies _currentPath by calling the matching click handler. A value outside the three paths
    /// leaves the display unchanged.
    /// </summary>
    private void SelectCurrentPath()
    {
        if (_currentPath == MapType.WARRIOR)
        {
            OnWarriorPathClicked();
        } else if (_currentPath == MapType.HEART)
        {
            OnHeartPathClicked();
        } else if (_currentPath == MapType.VISION)
        {
            OnVisionPathClicked();
        }
    }

    private void UpdateLeaderboards()
    {
		leaderboardsWarrior.UpdateItems();
		leaderboardsHeart.UpdateItems();
		leaderboardsVision.UpdateItems();
    }

    /// <summary>
    /// The saveData flag is ignored; every refresh rebuilds all three lists.
    /// </summary>
    private void OnLeaderboardsRefreshed(bool saveData)
    {
        UpdateLeaderboards();
    }

    #region Interface

    bool IPanel.IsActive()
    {
        return IsActive();
    }

    #endregion
}
