/*
 * The HUD's power-up and booster buttons. ActivePowerUp shows the running power-up's icon with a
 * bar that empties over its time, and DeactivePowerUp hides it again when its state ends.
 * UpgradePanel offers a booster at the start of a run (super start, or the coin multiplier once it
 * has been upgraded) as a button that stays for BOOSTER_OFFER_TIME seconds; pressing it fires the
 * booster through PlayerInfo.executePowerUp, buying a super start first when none is held.
 * ChangeBoosterState shows or hides the offered buttons (hidden while dying, back after a
 * continue), and DeactivePowerUps clears everything when a run starts. The shield counter shows the
 * shields held (used with a double tap) and follows PlayerInfo.ShieldCollected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpsPanel : MonoBehaviour
{
    private const float BOOSTER_OFFER_TIME = 6f;

    /// <summary>
    /// Icons and time bars of the running power-ups, indexed by PowerUpType; an entry may be null.
    /// </summary>
    public GameObject[] m_powerUps;
    public Image[] m_powerUpBars;

    public GameObject m_boosters;
    public GameObject m_superStartButton;
    public GameObject m_coinsMultiplierButton;
    public Text m_shieldAmount;

    private float[] m_timeLeft = new float[(int)PowerUpType.COUNT];
    private float[] m_totalTime = new float[(int)PowerUpType.COUNT];
    private bool[] m_active = new bool[(int)PowerUpType.COUNT];

    private float m_superStartOfferLeft;
    private float m_coinsMultiplierOfferLeft;

    private PlayerInfo m_playerInfo;

    public bool isPowerUpActive()
    {
        for (int i = 0; i < m_active.Length; i++)
        {
            if (m_active[i])
            {
                return true;
            }
        }
        return false;
    }

    public void ActivePowerUp(PowerUpType powerUp, float time)
    {
        int index = (int)powerUp;
        m_active[index] = true;
        m_timeLeft[index] = time;
        m_totalTime[index] = time;

        SetPowerUpVisible(index, true);
        SetBar(index, 1f);

        // A shield going up has just been taken from the balance.
        if (powerUp == PowerUpType.SHIELD)
        {
            UpdateShieldAmount();
        }
    }

    public void DeactivePowerUp(PowerUpType powerUp)
    {
        int index = (int)powerUp;
        m_active[index] = false;
        m_timeLeft[index] = 0f;
        SetPowerUpVisible(index, false);
    }

    /// <summary>
    /// Called by HUDScreen.Initialize at the start of each run.
    /// </summary>
    public void DeactivePowerUps()
    {
        RegisterEvents();

        for (int i = 0; i < m_active.Length; i++)
        {
            DeactivePowerUp((PowerUpType)i);
        }

        m_superStartOfferLeft = 0f;
        m_coinsMultiplierOfferLeft = 0f;
        m_superStartButton.SetActive(false);
        m_coinsMultiplierButton.SetActive(false);

        UpdateShieldAmount();
    }

    public void ChangeBoosterState(bool active)
    {
        m_boosters.SetActive(active);
    }

    /// <summary>
    /// Offers a booster button; only super start and the coin multiplier are offered.
    /// </summary>
    public void UpgradePanel(PowerUpType powerUp)
    {
        if (powerUp == PowerUpType.SUPER_START)
        {
            m_superStartOfferLeft = BOOSTER_OFFER_TIME;
            m_superStartButton.SetActive(true);
        }
        else if (powerUp == PowerUpType.COINS_MULTIPLIER)
        {
            m_coinsMultiplierOfferLeft = BOOSTER_OFFER_TIME;
            m_coinsMultiplierButton.SetActive(true);
        }
    }

    /// <summary>
    /// The super start booster button. StateSuperStartPW takes one super start from the balance, so
    /// one is bought first when none is held.
    /// </summary>
    public void OnClickSuperStart()
    {
        string superStartId = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START);
        if (SIGManager.purchaseModule.GetBalance(superStartId) <= 0)
        {
            if (!SIGManager.purchaseModule.CanAfford(superStartId))
            {
                AudioManager.Instance.PlayButtonDeny();
                return;
            }
            SIGManager.purchaseModule.BuyProduct(superStartId);
        }

        m_superStartOfferLeft = 0f;
        m_superStartButton.SetActive(false);
        GameLogic.GetInstance().playerInfo.executePowerUp(PowerUpType.SUPER_START);
        AudioManager.Instance.PlayButtonDefault();
    }

    /// <summary>
    /// The coin multiplier booster button; its time comes from the multiplier's upgrade level.
    /// </summary>
    public void OnClickCoinsMultiplier()
    {
        m_coinsMultiplierOfferLeft = 0f;
        m_coinsMultiplierButton.SetActive(false);
        GameLogic.GetInstance().playerInfo.executePowerUp(PowerUpType.COINS_MULTIPLIER);
        AudioManager.Instance.PlayButtonDefault();
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;

        for (int i = 0; i < m_active.Length; i++)
        {
            if (m_active[i] && m_totalTime[i] > 0f)
            {
                m_timeLeft[i] = Mathf.Max(0f, m_timeLeft[i] - deltaTime);
                SetBar(i, m_timeLeft[i] / m_totalTime[i]);
            }
        }

        if (m_superStartOfferLeft > 0f)
        {
            m_superStartOfferLeft -= deltaTime;
            if (m_superStartOfferLeft <= 0f)
            {
                m_superStartButton.SetActive(false);
            }
        }

        if (m_coinsMultiplierOfferLeft > 0f)
        {
            m_coinsMultiplierOfferLeft -= deltaTime;
            if (m_coinsMultiplierOfferLeft <= 0f)
            {
                m_coinsMultiplierButton.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (m_playerInfo != null)
        {
            m_playerInfo.ShieldCollected -= OnShieldCollected;
        }
    }

    /// <summary>
    /// PlayerInfo raises ShieldCollected without a null check, so the panel stays subscribed for
    /// the player's whole life, also while the HUD is hidden.
    /// </summary>
    private void RegisterEvents()
    {
        PlayerInfo playerInfo = GameLogic.GetInstance().playerInfo;
        if (playerInfo == m_playerInfo)
        {
            return;
        }

        if (m_playerInfo != null)
        {
            m_playerInfo.ShieldCollected -= OnShieldCollected;
        }
        m_playerInfo = playerInfo;
        m_playerInfo.ShieldCollected += OnShieldCollected;
    }

    private void OnShieldCollected(object sender, EventArgs e)
    {
        UpdateShieldAmount();
    }

    private void UpdateShieldAmount()
    {
        string shieldId = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD);
        m_shieldAmount.text = SIGManager.purchaseModule.GetBalance(shieldId).ToString();
    }

    private void SetPowerUpVisible(int index, bool visible)
    {
        if (index < m_powerUps.Length && m_powerUps[index] != null)
        {
            m_powerUps[index].SetActive(visible);
        }
    }

    private void SetBar(int index, float amount)
    {
        if (index < m_powerUpBars.Length && m_powerUpBars[index] != null)
        {
            m_powerUpBars[index].fillAmount = amount;
        }
    }
}
