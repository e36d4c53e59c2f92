/*
 * Step one of a primary mission. It shows a buy button priced at the mission's gift cost, in the
 * currency tied to the mission's spirit map. On click it charges that currency and raises the
 * seed-bought event, or shows a refusal message when the balance is too low.
 */
using UnityEngine;

public class BuyStep : MissionStep {

    public TextsAndImagePanel m_buyButton;
    int m_coinToPay;
    CurrenciesType m_coinType;
    SIInapPurchaseModule m_purchaseManager;

    public override void Init(PrimaryMission mission)
    {
        base.Init(mission);

        // The map decides which currency pays, and the same enum value, cast to int, picks the
        // button's icon further down.
        m_coinType = GlobalFunctions.ConvertMapTypeToCurrencyType(mission.spiritMap);
        m_coinToPay = mission.GiftCost;

        m_description.text = LocalizationManager.GetInstance().GetText("Step") + " 1: " + LocalizationManager.GetInstance().GetText("Buy") + " " + LocalizationManager.GetInstance().GetText(mission.animalSpirit.ToString() + "Food");

        m_purchaseManager = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();       

        m_buyButton.UpgradeTextButton(m_coinToPay);
        m_buyButton.UpgradeImageButton((int)m_coinType);
    }

    public void OnClickButton()
    {
        string currencyID = GlobalFunctions.ConvertGameCurrencyToCurrencyID(m_coinType);

        if (m_purchaseManager.GetBalance(currencyID) >= m_coinToPay)
        {
            m_purchaseManager.TakeProduct(currencyID, m_coinToPay);

            EventServer.BuySeed();

            AudioManager.Instance.PlayButtonDefault();
        }
        else
        {
            MessageNotifyScreen.CreateMessage(null, "Not enough crystals").Show();
            AudioManager.Instance.PlayButtonDeny();
        }

        // This runs after either branch, so the button returns to its normal navigation look
        // whether or not the purchase went through.
        SelectNavigationEvent selectNavigationEvent = m_buyButton.GetComponent<SelectNavigationEvent>();
        if (selectNavigationEvent != null)
        {
            selectNavigationEvent.OnNavigationNormal();
        }
    }

}
