/*
 * The bubble on the main menu's upgrades button: how many booster and animal upgrades the player
 * can afford now that were not there when the store was last opened. CalculateAvailableUpgrades
 * counts them on every main menu Init; SetViewedUpgrades, when the store opens, records the count as
 * seen (PlayerPrefs) and hides the bubble.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewUpgradesBubble : MonoBehaviour
{
    private const string VIEWED_UPGRADES_KEY = "ViewedUpgrades";

    public Text m_amount;
    public PowerUpType[] m_boosters = new PowerUpType[] { PowerUpType.SHIELD, PowerUpType.SUPER_START, PowerUpType.COINS_MULTIPLIER };
    public AnimalSpirit[] m_animals = new AnimalSpirit[] { AnimalSpirit.BUFFALO, AnimalSpirit.EAGLE, AnimalSpirit.WOLF };

    private int m_availableUpgrades;

    public void CalculateAvailableUpgrades()
    {
        SIInapPurchaseModule siinap = SIGManager.purchaseModule;
        StorePrices storePrices = StorePrices.GetInstance();
        m_availableUpgrades = 0;

        foreach (PowerUpType booster in m_boosters)
        {
            int level = siinap.GetObjectUpgradeLevel(GlobalFunctions.ConvertPowerUpToPowerUpID(booster));
            if (level < storePrices.GetPowerUPMaxLevel(booster))
            {
                string currencyId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(storePrices.GetPowerUPUpgradeCurrency(booster, level));
                if (siinap.GetBalance(currencyId) >= storePrices.GetPowerUPUpgradePrice(booster, level))
                {
                    m_availableUpgrades++;
                }
            }
        }

        // An animal can be upgraded only once it is owned.
        foreach (AnimalSpirit animal in m_animals)
        {
            string animalId = GlobalFunctions.ConvertAnimalSpiritToAnimalID(animal);
            int level = siinap.GetObjectUpgradeLevel(animalId);
            if (siinap.GetBalance(animalId) > 0 && level < storePrices.GetAnimalMaxLevel(animal))
            {
                string currencyId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(GlobalFunctions.ConvertAnimalSpiritToCurrencyType(animal));
                if (siinap.GetBalance(currencyId) >= storePrices.GetAnimalUpgradePrice(animal, level))
                {
                    m_availableUpgrades++;
                }
            }
        }

        // Upgrades seen but no longer affordable stop counting as seen, so they show again later.
        int viewed = PlayerPrefs.GetInt(VIEWED_UPGRADES_KEY, 0);
        if (viewed > m_availableUpgrades)
        {
            viewed = m_availableUpgrades;
            PlayerPrefs.SetInt(VIEWED_UPGRADES_KEY, viewed);
        }

        int newUpgrades = m_availableUpgrades - viewed;
        m_amount.text = newUpgrades.ToString();
        gameObject.SetActive(newUpgrades > 0);
    }

    public void SetViewedUpgrades()
    {
        PlayerPrefs.SetInt(VIEWED_UPGRADES_KEY, m_availableUpgrades);
        gameObject.SetActive(false);
    }
}
