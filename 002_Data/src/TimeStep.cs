/*
 * Step two of a primary mission. Each frame it shows the seed's remaining grow time as hh:mm:ss,
 * fills a progress bar and reprices a skip button in proportion to the time left. Paying in
 * premium currency raises the seed-grown event and saves the game data.
 */
using UnityEngine;

public class TimeStep : MissionStep {

    public UnityEngine.UI.Text m_timeLeft;
    [SerializeField]
    private UnityEngine.UI.Image m_progressBar;
    public TextsAndImagePanel m_buyButton;
    int m_coinToPayFull;
    int m_coinToPay;
    Seed m_seed;

    double m_totalSeconds;

    public override void Init(PrimaryMission mission)
    {
        base.Init(mission);
        if (mission.index > 0)
            LocalNotificationManager.ShowEnableOfferNotificationsMessage();

        m_description.text = LocalizationManager.GetInstance().GetText("Step") + " 2: " + LocalizationManager.GetInstance().GetText(mission.animalSpirit + "Growing");
        m_seed = GameLogic.GetInstance().GetComponent<ObjectsCollector>().Seed;
        // The total is read once here; Update divides the live time left by it to fill the bar, so
        // 900 s left of 3600 gives 0.75.
        m_totalSeconds = m_seed.TotalTime.TotalSeconds;
        m_coinToPayFull = mission.GrownCost;

        UpdatePrice();
    }

    void Update()
    {
        System.TimeSpan leftTime = m_seed.TimeLeft;
        string hours, minutes, seconds;
        hours = minutes = seconds = string.Empty;
        // Hours is only the hour component of the span, so whole days do not appear in the text.
        hours = leftTime.Hours.ToString();
        if (leftTime.Hours < 10) hours = "0" + hours;
        minutes = leftTime.Minutes.ToString();
        if (leftTime.Minutes < 10) minutes = "0" + minutes;
        seconds = leftTime.Seconds.ToString();
        if (leftTime.Seconds < 10) seconds = "0" + seconds;

        m_timeLeft.text = hours + ":" + minutes + ":" + seconds + " remaining";
        m_progressBar.fillAmount = 1 - (float)(leftTime.TotalSeconds / m_totalSeconds);

        UpdatePrice();
    }

    public void UpdatePrice()
    {
        // The price is time left over total time, times the full cost, rounded up. With a full
        // cost of 30, 1800 of 3600 s left gives 15, and 100 s left gives 0.83, which rounds up to
        // 1. At zero time left, the floor below still keeps the price at 1.
        m_coinToPay = (int)Mathf.Ceil((float)m_seed.TimeLeft.TotalSeconds / (float)m_seed.TotalTime.TotalSeconds * m_coinToPayFull);
        if (m_coinToPay < 1) m_coinToPay = 1;
        m_buyButton.UpgradeTextButton(m_coinToPay, string.Empty);
    }

    public void OnClickButton()
    {
        SIInapPurchaseModule manager = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        // The skip is always charged in premium currency, unlike the buy step, which uses the
        // map's currency.
        string currencyID = GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM);

        if (manager.GetBalance(currencyID) >= m_coinToPay)
        {
            manager.TakeProduct(currencyID, m_coinToPay);

            EventServer.GrownSeed();
            GameLogic.GetInstance().GetComponent<GameDataManager>().SaveData();

            AudioManager.Instance.PlayButtonDefault();
        }
        else
        {
            MessageNotifyScreen.CreateMessage(null, "Not enough crystals").Show();
            AudioManager.Instance.PlayButtonDeny();
        }

        SelectNavigationEvent selectNavigationEvent = m_buyButton.GetComponent<SelectNavigationEvent>();
        if (selectNavigationEvent != null)
        {
            selectNavigationEvent.OnNavigationNormal();
        }
    }
}
