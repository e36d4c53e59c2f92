/// <summary>
/// Runs an in-game yes/no quit panel. CreateQuitGameWindow fetches the menu and calls Init, which
/// nearly freezes time, filters the music, preselects No and loads two secondary missions.
/// SetMissionPanel displays those missions, so it must run after Init. The Yes, menu and back
/// inputs all end in OnUserAcknowledgement. It calls the stored callback with the choice, then
/// Finish restores time and music.
/// </summary>
public class QuitGame : newMenuScript, IPanel
{
    [UnityEngine.SerializeField] UnityEngine.UI.Text m_title;

    // Missions
    [UnityEngine.SerializeField] UnityEngine.GameObject m_missionsPanel;
    [UnityEngine.SerializeField] UnityEngine.GameObject m_missionsClaim;
    [UnityEngine.SerializeField] SecondaryMissionFrame m_secondaryMission1;
    [UnityEngine.SerializeField] SecondaryMissionFrame m_secondaryMission2;
    GenericMission m_sMission1 = null;
    GenericMission m_sMission2 = null;
    MissionsHandler m_missionHandler = null;

    ModalView m_modalView;
    private System.Action<bool> m_callback;
    #region External Get/Set
    #region Constructor Methods
    public static QuitGame CreateQuitGameWindow(System.Action<bool> callback, string title = "")
    {
        QuitGame l_quitGameWindow = newUIManager.GetInstance().GetIngameUI().GetMenu<QuitGame>();
        l_quitGameWindow.Init();
        l_quitGameWindow.SetCallback(callback);
        l_quitGameWindow.SetTitle(title);
        return l_quitGameWindow;
    }
    #endregion
    #region Public Methods
    public override void OnMenuPressed()
    {
        float l_realtimeSinceStartup = UnityEngine.Time.realtimeSinceStartup;
        // Real time is used because the time scale is almost zero. Presses within 0.8 s of
        // mRealInitTime are ignored: with init at 10.0, a press at 10.5 is dropped and one at 10.9
        // confirms.
        bool l_notOpenedRecently = l_realtimeSinceStartup > mRealInitTime && (l_realtimeSinceStartup - mRealInitTime) > 0.8f;
        if (l_notOpenedRecently)
        {
            OnUserAcknowledgement(true);
        }
    }

    public QuitGame SetTitle(string title)
    {
        // A null or empty title keeps the current text.
        if (!string.IsNullOrEmpty(title))
        {
            m_title.text = title;
        }
        return this;
    }

    public QuitGame SetMissionPanel()
    {
        if (GameLogic.GetInstance().fte.ShouldStopMissions())
        {
            m_missionsPanel.SetActive(false);
            return this;
        }

        m_secondaryMission1.Initialize(0, m_sMission1);
        m_secondaryMission2.Initialize(1, m_sMission2);
        m_missionsPanel.SetActive(true);
        // The claim object is shown if either mission frame has its completed frame active.
        m_missionsClaim.SetActive(m_secondaryMission1.m_completedFrame.activeSelf || m_secondaryMission2.m_completedFrame.activeSelf);

        return this;
    }

    public ModalView GetModalView()
    {
        return m_modalView;
    }
    #endregion
    #region INITIALIZATION AND FINISH
    public override void Init()
    {
        base.Init();

        // Pauses game
        UnityEngine.Time.timeScale = 0.00001f;
        MusicManager.Instance.EnableLowPassFilter();

        // Yes and No are linked for horizontal navigation, and No starts selected.
        LinkHorizontalSelect("YesButton", "NoButton");
        SetSelectStartState("NoButton");
        // This only fetches the missions; SetMissionPanel must be called afterwards to show them.
        SetMissions();
    }

    public override void Finish()
    {
        // This undoes the near-zero time scale set in Init.
        UnityEngine.Time.timeScale = 1;
        m_missionsPanel.SetActive(false);
        m_missionsClaim.SetActive(false);

        base.Finish();
        MusicManager.Instance.ResumeMusic();
    }

    public void SetCallback(System.Action<bool> callback)
    {
        m_callback = callback;
    }

    public void OnUserAcknowledgement(bool confirmation)
    {
        if (m_callback != null)
        {
            // The callback runs before Finish, while the game is still paused.
            m_callback(confirmation);
        }
        Finish();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnBackButton()
    {
        OnUserAcknowledgement(false);
    }
    #endregion
    #endregion

    #region INTERNAL
    private void Awake()
    {
        // Init needs the handler cached here, because SetMissions reads it.
        this.m_missionHandler = GameLogic.GetInstance().GetComponent<MissionsHandler>();
        this.m_modalView = GetComponent<ModalView>();
    }
    private void SetMissions()
    {
        m_sMission1 = m_missionHandler.GetSecondaryMission(0);
        m_sMission2 = m_missionHandler.GetSecondaryMission(1);
    }

    bool IPanel.IsActive()
    {
        return IsActive();
    }
    #endregion
}
