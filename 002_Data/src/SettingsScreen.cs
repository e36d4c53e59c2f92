/*
 * Settings panel that loads its toggle and Facebook buttons from saved settings when it opens, and
 * again whenever a server sync finishes. Init sets up the base panel, fills the version and UUID
 * labels, and hides the debug menu outside debug builds. It also links controller selection
 * between the music and sound toggles. The back button saves game data before it closes the panel.
 */
using UnityEngine;
using SmartLocalization;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsScreen : newMenuScript , IPanel
{
    /// <summary>
    /// Each toggle button stores one of these values as its key into the game data manager's
    /// settings. COUNT comes last, so its value, 8, equals the number of entries listed before it.
    /// </summary>
    public enum SettingsMenuType
    {
        TOGGLE_SOUND = 0,
        TOGGLE_NOTIFICATIONS,
        TOGGLE_MUSIC,
        TOGGLE_FACEBOOK,
		TOGGLE_GAMECENTER,
        TOGGLE_GOOGLEPLAYGAMES,
        TOOGLE_INVINCIBLE,
        TOOGLE_DEBUG_SEGMENTS,
        COUNT,
    };

    public SettingsToggleButton m_sound;
    public SettingsToggleButton m_music;
    public SettingsToggleButton m_notifications;
    public SettingsToggleButton m_invincible;
    public SettingsFacebookButton	m_facebook;

	public GameObject	m_debugMenu;
    public GameObject   m_versionPanel;
    public GameObject   m_gameServices;

    public Text         m_versionText;
    public Text         m_uuidText;

    public override void Init()
    {
        newUIManager.GetInstance().EnableBackground( false );
        base.Init();
        Initialize();

        m_gameServices.SetActive(true);

        // Links the music and sound toggles for vertical navigation and makes sound the first
        // selected element.
        LinkVerticalSelect("ToggleMusic", "ToggleSound");
        SetSelectStartState("ToggleSound");
    }

    public override void Finish()
    {
        // Sets game time back to normal speed whenever the panel finishes.
        Time.timeScale=1f;

        base.Finish();
    }

    public void OnBackButton()
    {
        // Saving here stores the toggle changes, which each button has already written into the
        // data manager when it was clicked.
        GameLogic.GetInstance().gameDataManager.SaveData();
        newUIManager.GetInstance().ClosePanel();
        AudioManager.Instance.PlayButtonDefault();
    }

    /// <summary>
    /// The panel subscribes only while it is enabled. A sync that finishes while it is hidden does
    /// not refresh it, but Init reads all the buttons again anyway.
    /// </summary>
    void OnEnable() {
        SIGManager.syncModule.OnSyncFromServerFinished += OnSyncFromServerFinished;
    }

	void OnDisable() {
        SIGManager.syncModule.OnSyncFromServerFinished -= OnSyncFromServerFinished;
	}

    private void Initialize()
    {
        UpgradeScreen();

        m_versionText.text = "Version " + SIServerBundleInfo.bundleVersion + " ("+ SIServerBundleInfo.buildVersion + ")";

        m_uuidText.text = SIServerBundleInfo.uuid;

        if ( !Debug.isDebugBuild )
	    {
		    m_debugMenu.SetActive( false );
	    }
    }

    private void UpgradeScreen()
    {
        m_sound.UpgradeButton();
        m_music.UpgradeButton();
        m_notifications.UpgradeButton();
        m_invincible.UpgradeButton();
        m_facebook.UpgradeButton();
    }
    
    /// <summary>
    /// Settings may change when server data arrives, so every button reads its value again.
    /// </summary>
    private void OnSyncFromServerFinished(bool saveData) {
        UpgradeScreen();
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the inherited IsActive.
    /// </summary>
    bool IPanel.IsActive()
    {
        return IsActive();
    }
}
