/*
 * Offered after a death (GameLogic.PlayerDies queues it at priority 3): spend one reincarnate token
 * to continue the run. The ReincarnateButton shows the tokens left and the price, and its OnClick
 * takes the token and calls GameLogic.ContinueGame, whose countdown window replaces this one. A
 * countdown runs meanwhile; a tap while dead shortens it (EventServer.ReduceTimeInMenus), and when
 * it ends, or the close button is pressed, the window hides so the queue goes on to the next
 * end-of-run screen and, once empty, to the summary.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReincarnateWindow : newMenuScript
{
    public Text m_title;
    public ReincarnateButton m_reincarnateButton;
    public CountDown m_countDown;
    public float m_time = 5.0f;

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
    /// Declines the offer.
    /// </summary>
    public void OnCloseButton()
    {
        AudioManager.Instance.PlayButtonDefault();
        Finish();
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
        m_title.text = LocalizationManager.GetInstance().GetText("Reincarnate");
        m_reincarnateButton.UpgradeButton();

        // Taps in the DEATH state reach the countdown through ReduceTimeInMenus.
        m_countDown.m_ShouldReceiveEvents = true;
        m_countDown.Initialize(m_time);

        SetSelectStartState("ReincarnateButton");
    }
}
