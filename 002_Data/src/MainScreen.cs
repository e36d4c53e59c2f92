/*
 * Builds the main menu: each Init refreshes the pyramid, the premium balance, the button badges,
 * the camera, the music, the environment colors and the controller navigation, and then may ask
 * the player to connect a social account. Buttons open other panels through the UI manager. The
 * crystal-screen path hands control away by finishing this screen and re-initialising it from a
 * callback. Back opens a quit dialog whose confirmation closes the application, and IsMenuExitApp
 * is set after Initialize on every Init.
 */
using SocialPlatforms;
using SocialPlatforms.Internals;
using UnityEngine;
using UnityEngine.UI;

public class MainScreen : newMenuScript, IPanel
{
    public PyramidScript m_pyramidGroup;
    public LifeForceButton m_lifeForce;
    public MissionsButton m_missions;
    public UpgradesButton m_upgrades;
    public WatchAdFrame m_watchAdFrame;
    public DropInPanel m_dropIn;
    public NewUpgradesBubble m_upgradesBubble;
    public Text m_amountPremium;

    /// <summary>
    /// Set after the first prompt or reward in this instance, so repeated Init calls on a
    /// qualifying launch act only once.
    /// </summary>
    bool m_requestedFacebookConnect;

    public override void Init()
    {
        newUIManager.GetInstance().DisableBackground();
        base.Init();
        Initialize();
        IsMenuExitApp = true;
    }

    public override void Finish()
    {
        base.Finish();
    }

    /// <summary>
    /// Empty overrides, so swipes do nothing on this screen.
    /// </summary>
    public override void OnSwipeLeft()
    {
    }

    public override void OnSwipeRight()
    {
    }

    public void OnBackButton()
    {
        ModalQueue modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
        // Quit receives the dialog answer, and only a confirmation exits.
        ModalView modalView = QuitGame.CreateQuitGameWindow(Quit, LocalizationManager.GetInstance().GetText("EndGame")).GetModalView();
        modalQueue.EnqueueModal(modalView);
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnStartCrystalScreen()
    {
        // The crystal screen calls back into the main screen's Init when it closes, because Finish
        // below ends this one.
        GameLogic.GetInstance().StartWisdomCrystalScreen(delegate ()
        {
            newUIManager.GetInstance().GetmainUI().GetMenu<MainScreen>().Init();
        });

        AudioManager.Instance.PlayButtonDefault();
        Finish();
    }

    public void OnStartLeaderBoardScreen()
    {
        newUIManager.GetInstance().OpenPanel<LeaderboardsScreen>();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnStartSettingsScreen()
    {
        newUIManager.GetInstance().OpenPanel<SettingsScreen>();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnStartLifeForceScreen()
    {
        newUIManager.GetInstance().OpenPanel<LifeForceScreen>();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnStartMissionsScreen()
    {
        newUIManager.GetInstance().OpenPanel<MissionScreen>();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnStartUpgradesScreen(UIStoreMenu.Categories category)
    {
        // Marks upgrades as viewed before the store opens at the chosen category.
        m_upgradesBubble.SetViewedUpgrades();
        newUIManager.GetInstance().OpenPanel<UpgradeScreen>().OpenCategory(category);
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnStartGame()
    {
        // Starts the run on the map currently chosen in the drop-in panel.
        GameLogic.GetInstance().StartGame(m_dropIn.getCurrentMap());
    }

    private void Initialize()
    {
        m_pyramidGroup.UpgradePyramid();

        m_amountPremium.text = SIGManager.purchaseModule.GetBalance(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM)).ToString();
        m_lifeForce.UpgradeButton();
        m_missions.UpgradeButton();
        m_upgrades.UpgradeButton();
        m_watchAdFrame.UpgradeButton();
        m_upgradesBubble.CalculateAvailableUpgrades();
        m_dropIn.UpgradePanel();

		EventServer.SetCamerPosition(CameraPositionType.MAIN_MENU);

        // Missions and upgrades appear only once fte allows the store; the life-force button
        // follows its global flag.
        m_missions.gameObject.SetActive(GameLogic.GetInstance().fte.CanDisplayStore());
        m_upgrades.gameObject.SetActive(GameLogic.GetInstance().fte.CanDisplayStore());
        m_lifeForce.gameObject.SetActive(LifeForce.LifeForceEnabled);

        MusicManager.Instance.FadeMusic(MusicManager.Music.Menu);
        GameLogic.GetInstance().fte.StopAssistant();

        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_MENUS, 0);

        // Navigation is wired by name strings, and selection starts on the object named Button.
        LinkVerticalSelect("Button", "LeaderBoards");
        LinkVerticalSelect("Button", "Settings");

        LinkVerticalSelect("MissionsButton", "Settings");
        LinkVerticalSelect("UpgradesButton", "Settings");

        LinkHorizontalSelect("MissionsButton", "Button");
        LinkHorizontalSelect("Button", "UpgradesButton");

        LinkHorizontalSelect("LeaderBoards", "Settings");

        SetSelectStartState("Button");

        DisplayConnectToFacebookNotification();

        if (GameLogic.GetInstance().fte.CanDisplayStore())
            GameLogic.GetInstance().gameSyncManager.GivePaidPlayerReward();
    }

    private void Quit(bool confirmation)
    {
        if (confirmation)
        {
            Application.Quit();
        }
    }

    private void DisplayConnectToFacebookNotification()
    {
        var launchCounter = GameLogic.GetInstance().gameDataManager.GetLaunchCounter();

        // Acts only when the launch count is 4 or 7 and the game data is not synched. Players
        // already logged in get the paid-player reward instead of the prompt.
        if (launchCounter == 4 || launchCounter == 7)
        {
            if (!GameLogic.GetInstance().gameDataManager.GetSynched() && !m_requestedFacebookConnect)
            {
                if (!SIGManager.authModule.IsFacebookLogged())
                {
                    var _scene = newUIManager.GetInstance().OpenPanel<SocialRewardScreen>();
                    _scene.DisplayConnectNotification();
                }
                else
                {
                    GameLogic.GetInstance().gameSyncManager.GivePaidPlayerReward();
                }

                // Set in both branches, so a launch count of 4 followed by more Init calls in the
                // same session gives no second prompt or reward from here.
                m_requestedFacebookConnect = true;
            }
        }
    }

    private void ConnectToFacebook()
    {
        SIGManager.authModule.FacebookLogin();
    }
}
