/*
 * Reminds the player of the current missions a few seconds into a run (GameLogic.StartMissionsWindow
 * queues it at priority 2). It lists the secondary missions, one per text, and hides itself when
 * its countdown ends; the run goes on under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionsWindow : newMenuScript
{
    public Text m_title;
    public Text[] m_missionTexts;
    public CountDown m_countDown;
    public float m_time = 4.0f;

    public override void Init()
    {
        base.Init();
        Initialize();
    }

    public override void Finish()
    {
        base.Finish();
    }

    /// <summary>
    /// Called by the countdown's onFinish, which Awake wires.
    /// </summary>
    public void OnCountDownFinished()
    {
        Finish();
    }

    void Awake()
    {
        m_countDown.onFinish.AddListener(OnCountDownFinished);
    }

    private void Initialize()
    {
        MissionsHandler missionsHandler = GameLogic.GetInstance().ThisMissionHandler;
        int count = missionsHandler.GetSecondaryMissionCount();

        m_title.text = LocalizationManager.GetInstance().GetText("Missions");

        // Texts beyond the number of missions are hidden.
        for (int i = 0; i < m_missionTexts.Length; i++)
        {
            bool used = i < count;
            m_missionTexts[i].gameObject.SetActive(used);
            if (used)
            {
                m_missionTexts[i].text = missionsHandler.GetSecondaryMission(i).GetGenericText();
            }
        }

        m_countDown.Initialize(m_time);
    }
}
