/*
 * Opens one mystery box. Init picks the prize (one TypeReward), tells the dreidel backdrop which
 * prize object to reveal (DreidelUIBackground.rewardIndex) and brings the backdrop up. Each tap
 * (OnClick) spins the dreidel (Dreidel.DreidelClicked) until it bursts; the burst
 * (DreidelUIBackground.DreidelExploded) takes the box from the balance, grants the prize and shows
 * its text. The next tap, or back, closes the screen and the modal queue goes on. With no dreidel
 * backdrop listening, a tap opens the box at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MysteryBoxScreen : newMenuScript
{
    private const int CURRENCY_AMOUNT = 500;
    private const int OTHER_PATH_CURRENCY_AMOUNT = 250;
    private const int PREMIUM_AMOUNT = 5;
    private const int POWERUP_AMOUNT = 1;
    private const int REINCARNATE_TOKENS_AMOUNT = 1;

    public Text m_title;
    public Text m_message;
    public GameObject m_rewardPanel;
    public Text m_rewardText;

    /// <summary>
    /// The prizes a box can hold, drawn with equal chance. POWERUP_SLOWTIME is left out, since slow
    /// time has no store item to give.
    /// </summary>
    public TypeReward[] m_prizes = new TypeReward[]
    {
        TypeReward.WARRIOR_CURRENCY,
        TypeReward.HEART_CURRENCY,
        TypeReward.VISION_CURRENCY,
        TypeReward.POWERUP_SUPERSTART,
        TypeReward.POWERUP_SHIELD,
        TypeReward.CURRENT_CURRENCY,
        TypeReward.POWERUP_COINMULTIPLIER,
        TypeReward.PREMIUM_CURRENCY,
        TypeReward.OTHER_PATH_CURRENCY,
        TypeReward.REINCARNATION_WHEEL
    };

    private TypeReward m_prize;
    private bool m_opened;

    public override void Init()
    {
        base.Init();
        Initialize();
    }

    public override void Finish()
    {
        DreidelUIBackground.DreidelExploded -= OnDreidelExploded;
        EventServer.UIBackgroundDisable(UIBackgroundType.MYSTERY_BOX);
        base.Finish();
    }

    /// <summary>
    /// A tap anywhere: spins the dreidel while the box is closed, closes the screen once it is open.
    /// </summary>
    public void OnClick()
    {
        if (m_opened)
        {
            Finish();
        }
        else if (Dreidel.DreidelClicked != null)
        {
            Dreidel.DreidelClicked();
        }
        else
        {
            OnDreidelExploded();
        }
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnBackButton()
    {
        if (m_opened)
        {
            Finish();
            AudioManager.Instance.PlayButtonDefault();
        }
    }

    private void Initialize()
    {
        newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().Hide();
        MusicManager.Instance.StartMusic(MusicManager.Music.Menu, 0f);

        m_opened = false;
        m_prize = m_prizes[Random.Range(0, m_prizes.Length)];

        m_title.text = LocalizationManager.GetInstance().GetText("MysteryBox");
        m_message.text = LocalizationManager.GetInstance().GetText("MysteryBoxTap");
        m_message.gameObject.SetActive(true);
        m_rewardPanel.SetActive(false);

        // The backdrop reveals the prize object of this index when the dreidel bursts.
        DreidelUIBackground.rewardIndex = (int)m_prize;
        DreidelUIBackground.DreidelExploded -= OnDreidelExploded;
        DreidelUIBackground.DreidelExploded += OnDreidelExploded;
        EventServer.UIBackgroundChange(UIBackgroundType.MYSTERY_BOX);

        SetSelectStartState("Continue");
    }

    private void OnDreidelExploded()
    {
        DreidelUIBackground.DreidelExploded -= OnDreidelExploded;
        if (m_opened)
        {
            return;
        }
        m_opened = true;

        SIGManager.purchaseModule.TakeProduct(GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX), 1);

        Reward reward = CreateReward(m_prize);
        reward.Claim();

        m_message.gameObject.SetActive(false);
        m_rewardPanel.SetActive(true);
        m_rewardText.text = string.Format("{0} {1}", reward.GetAmount(), LocalizationManager.GetInstance().GetText(m_prize.ToString()));
    }

    /// <summary>
    /// For the current- and other-path currencies the path is drawn by CoinReward.GetType, which
    /// must run before Claim.
    /// </summary>
    private Reward CreateReward(TypeReward prize)
    {
        switch (prize)
        {
            case TypeReward.WARRIOR_CURRENCY:
                return new CoinReward(CurrenciesType.ICOSA, CURRENCY_AMOUNT);
            case TypeReward.HEART_CURRENCY:
                return new CoinReward(CurrenciesType.OCTA, CURRENCY_AMOUNT);
            case TypeReward.VISION_CURRENCY:
                return new CoinReward(CurrenciesType.TETRA, CURRENCY_AMOUNT);
            case TypeReward.POWERUP_SUPERSTART:
                return new PowerUpReward(PowerUpType.SUPER_START, POWERUP_AMOUNT);
            case TypeReward.POWERUP_SHIELD:
                return new PowerUpReward(PowerUpType.SHIELD, POWERUP_AMOUNT);
            case TypeReward.POWERUP_SLOWTIME:
                return new PowerUpReward(PowerUpType.SLOWTIME, POWERUP_AMOUNT);
            case TypeReward.POWERUP_COINMULTIPLIER:
                return new PowerUpReward(PowerUpType.COINS_MULTIPLIER, POWERUP_AMOUNT);
            case TypeReward.PREMIUM_CURRENCY:
                return new CoinReward(CurrenciesType.PREMIUM, PREMIUM_AMOUNT);
            case TypeReward.CURRENT_CURRENCY:
            case TypeReward.OTHER_PATH_CURRENCY:
                CoinReward pathReward = new CoinReward(prize == TypeReward.CURRENT_CURRENCY,
                    prize == TypeReward.CURRENT_CURRENCY ? CURRENCY_AMOUNT : OTHER_PATH_CURRENCY_AMOUNT);
                pathReward.GetType();
                return pathReward;
            default:
                return new ItemReward(ItemType.REINCARNATETOKEN, REINCARNATE_TOKENS_AMOUNT);
        }
    }
}
