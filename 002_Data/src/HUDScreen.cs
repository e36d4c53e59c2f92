/*
 * Drives the in-run overlay: the game pushes coin, score, power-up and booster updates into it,
 * and it forwards each one to the matching child panel. Init resets the layout and panels through
 * Initialize, which must run before score updates so that the score background width and its
 * ten-power threshold start from a known state. The back button and the pause button both go
 * through OnStartPause, which pauses the game logic and queues a quit dialog whose answer comes
 * back through OnTapPauseInGame. Pausing removes the check-ground state and every resume path
 * recreates it, so the two must stay paired.
 */
using DG.Tweening;
using Rateboo;
using SocialPlatforms;
using SocialPlatforms.Internals;
using System.Collections;
using UnityEngine;

public class HUDScreen : newMenuScript, IPanel
{
    private GameLogic m_GameLogic
    {
        get
        {
            return GameLogic.GetInstance();
        }
    }

    public CurrencyScript m_currencyGroup;
    public GameObject m_pauseButton;

    public ProfilePanel m_profile;
    public PowerUpsPanel m_powerUp;
    public TextsAndImagePanel m_scorePanel;
    public GameObject m_multiplierObject;

    public RectTransform m_scoreText;
    public RectTransform m_ScoreBackground;

    private string m_coinMultiplierID;
    private SIInapPurchaseModule m_siinap;

    /// <summary>
    /// Next score at which the score background grows one step; Initialize sets it to 10 and each
    /// step multiplies it by 10.
    /// </summary>
    private float m_temp;

    /// <summary>
    /// Reused on every score update, so the panel receives the same one-element array each time.
    /// </summary>
    private object[] m_parameters = new object[1];

    public override void Init()
    {
        newUIManager.GetInstance().DisableBackground();
        base.Init();
        Initialize();
    }

    public override void Finish()
    {
        base.Finish();
    }

    public void OnBackButton()
    {
        // Pauses only during active play, only when pausing is allowed, and only when no drop-in
        // state is on the state machine.
        if (m_GameLogic.isPauseAvailable && m_GameLogic.gameState == GameLogic.GameState.GAME && !m_GameLogic.stateMachine.HasState(typeof(StateDropIn)))
            OnStartPause(true);
    }

    public void UpgradeCoins(int coins)
    {
        m_currencyGroup.UpgradeCurrencies(coins);
    }

    public void UpgradePoints(int score)
    {
        m_parameters[0] = score;

        if (!m_scorePanel.gameObject.activeSelf && score>0)
            m_scorePanel.gameObject.SetActive(true);

        m_scorePanel.UpgradeTextButton(m_parameters);

        // Grows the background once per new digit: with m_temp at 10, a score of 10 gives 10/10 =
        // 1, so 22.5 is added to the width and the threshold moves to 100. At most one step is
        // taken per call, so a jump from 5 to 150 widens the background once now and once more on
        // the next update.
        if (score/m_temp>=1)
        {
            Vector2 tempSize = m_ScoreBackground.sizeDelta;
            tempSize.x += 22.5f;
            m_ScoreBackground.sizeDelta = tempSize;
            m_temp *= 10;
        }
    }

    public void UpgradeFBProfile()
    {

    }

    public void DeactivePause()
    {
        m_pauseButton.SetActive(false);
    }

    public void ActivePause()
    {
        m_pauseButton.SetActive(true);
    }

    public void ChangeBoosterState(bool active)
    {
        m_powerUp.ChangeBoosterState(active);
    }

    /// <summary>
    /// Answer from the pause dialog: true ends the run, and false undoes what OnStartPause did by
    /// restoring the button, resuming and recreating the check-ground state.
    /// </summary>
    public void OnTapPauseInGame(bool confirmation)
    {
        if (confirmation)
        {
            m_GameLogic.FinishRun();
        }
        else
        {
            m_pauseButton.SetActive(true);
            m_GameLogic.ResumeGame();
            m_GameLogic.stateMachine.CreateCheckGroundState();
        }
    }

    public void OnStartPause(bool activePause)
    {
        m_pauseButton.SetActive(!activePause);

        if (activePause)
        {
            m_GameLogic.stateMachine.DeleteCheckGroundState();
            m_GameLogic.PauseGame();

            ModalQueue modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
            ModalView modalView = QuitGame.CreateQuitGameWindow(OnTapPauseInGame, LocalizationManager.GetInstance().GetText("EndRun")).SetMissionPanel().GetModalView();
            modalQueue.EnqueueModal(modalView);
        }
        else
        {
            m_GameLogic.ResumeGame();
            m_GameLogic.stateMachine.CreateCheckGroundState();
        }

        AudioManager.Instance.PlayButtonDefault();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public bool isPowerUpActive()
    {
        return m_powerUp.isPowerUpActive();
    }

    public void ActivePowerUp(PowerUpType powerUp, float time)
    {
        m_powerUp.ActivePowerUp(powerUp , time);
    }

    public void DeactivePowerUp(PowerUpType powerUp)
    {
        m_powerUp.DeactivePowerUp(powerUp);
    }

    public void InitialBooster(bool offerSuperStart)
    {
        if (m_siinap.GetObjectUpgradeLevel(m_coinMultiplierID) > 0)
        {
            // The last argument runs the 4-second delay on unscaled time, so a changed time scale
            // does not stretch it.
            DOVirtual.DelayedCall(4f, () =>
            {
                m_powerUp.UpgradePanel(PowerUpType.COINS_MULTIPLIER);
            }, true);
        }

        if (offerSuperStart)
        {
            m_powerUp.UpgradePanel(PowerUpType.SUPER_START);
        }
    }

    private void Initialize()
    {
        // The module and the ID are looked up once and kept for later Init calls.
        if (m_siinap==null)
        {
            m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        }

        if (m_coinMultiplierID == null)
        {
            m_coinMultiplierID = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.COINS_MULTIPLIER);
        }

        m_currencyGroup.UpgradeCurrencyImage();
        m_currencyGroup.UpgradeCurrencies(0);

        m_scorePanel.gameObject.SetActive(false);
        UpgradePoints(0);

        int Multiplier = GameLogic.GetInstance().GetComponent<GameDataManager>().GetScoreMultiplier();
        // The multiplier is shown offset by one, so a multiplier of 1 hides the multiplier object
        // and picks the narrow layout below.
        m_scorePanel.UpgradeImageButton(Multiplier - 1);

        m_multiplierObject.SetActive(Multiplier - 1 != 0);

        // Reset on each Init so that widening restarts from two-digit scores; the widths set below
        // are the matching base sizes.
        m_temp = 10;

        if (Multiplier - 1 != 0)
        {
            Vector2 tempPosition = m_scoreText.anchoredPosition;
            tempPosition.x = -70;
            m_scoreText.anchoredPosition = tempPosition;

            Vector2 tempSize = m_ScoreBackground.sizeDelta;
            tempSize.x = 105;
            m_ScoreBackground.sizeDelta = tempSize;
        }
        else
        {
            Vector2 tempPosition = m_scoreText.anchoredPosition;
            tempPosition.x = -15;
            m_scoreText.anchoredPosition = tempPosition;

            Vector2 tempSize = m_ScoreBackground.sizeDelta;
            tempSize.x = 50;
            m_ScoreBackground.sizeDelta = tempSize;
        }

        m_profile.Initialize();

        // Boosters are enabled and all power-ups are cleared at the start of each run.
        ChangeBoosterState(true);
        m_powerUp.DeactivePowerUps();
    }

    private IEnumerator EnableSecondBooster()
    {
        yield return new WaitForSeconds(1);

        m_powerUp.UpgradePanel(PowerUpType.COINS_MULTIPLIER);
    }
}
