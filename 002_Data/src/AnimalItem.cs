/*
 * Store entry for upgrading one animal spirit with that animal's currency. On its first call,
 * UpgradeFrame looks up the purchase module and the animal and currency IDs and keeps them, then
 * reads the upgrade level to drive the buttons and progress bar. BuyItem relies on those stored
 * values, so UpgradeFrame must run first. CreateConfirmationWindow and BuyAnimalItem give a second
 * path that asks for confirmation before upgrading.
 */
using Soomla.Store;
using UnityEngine;

public class AnimalItem : AffordableItem
{
	public GameObject m_maxLevelDescription;

	public GameObject m_howMuch;

	public AnimalSpirit m_animal;

	public ProgressBar m_progressBar;

	private SIInapPurchaseModule m_siinap;

	private string m_animalID;

	private string m_currencyToPayID;

	public override void UpgradeFrame()
	{
		if (m_siinap == null)
		{
			m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
		}
		if (m_animalID == null)
		{
			m_animalID = GlobalFunctions.ConvertAnimalSpiritToAnimalID(m_animal);
		}
		if (m_currencyToPayID == null)
		{
			m_currencyToPayID = GlobalFunctions.ConvertGameCurrencyToCurrencyID(GlobalFunctions.ConvertAnimalSpiritToCurrencyType(m_animal));
		}
		int objectUpgradeLevel = m_siinap.GetObjectUpgradeLevel(m_animalID);
		UpgradeButtons(objectUpgradeLevel);
		m_progressBar.UpgradeBar(objectUpgradeLevel);
	}

	public override void BuyItem()
	{
		// The balance of the currency stored in UpgradeFrame is compared with the price for the
		// current level; equal counts as enough.
		if (m_siinap.GetBalance(m_currencyToPayID) >= GetUpgradePrice(m_siinap.GetObjectUpgradeLevel(m_animalID)))
		{
			m_siinap.UpgradeObject(m_animalID);
			UpgradeFrame();
			AnalyticsManager.GetInstance().UpgradeItem(m_animalID);
			BuyEffects();
			AudioManager.Instance.PlayButtonDefault();
		}
		else
		{
			// The currency for the message is read from the price table for this level, so the
			// store scrolls to a pack of that currency.
			CurrenciesType upgradeCurrency = GetUpgradeCurrency(m_siinap.GetObjectUpgradeLevel(m_animalID));
			NotEnoughCurrency("Not enough crystals to upgrade this animal", upgradeCurrency);
		}
	}

	protected override void UpgradeButtons(int level)
	{
		bool flag = isMaxLevel(level);
		if (!flag)
		{
			m_button[0].UpgradeTextButton(GetUpgradePrice(level));
		}
		m_maxLevelDescription.SetActive(flag);
		m_howMuch.SetActive(!flag);
		// The upgrade button needs the animal to be owned (a balance above zero under its own ID)
		// and below max level. The locked button shows whenever the animal isn't owned.
		m_button[0].gameObject.SetActive(m_siinap.GetBalance(m_animalID) > 0 && !flag);
		m_lockedButton[0].gameObject.SetActive(m_siinap.GetBalance(m_animalID) <= 0);
	}

	protected override int GetUpgradePrice(int level)
	{
		return StorePrices.GetInstance().GetAnimalUpgradePrice(m_animal, level);
	}

	protected CurrenciesType GetUpgradeCurrency(int level)
	{
		return StorePrices.GetInstance().GetAnimalUpgrade(m_animal, level).currency;
	}

	protected override bool isMaxLevel(int level)
	{
		// Reaching the maximum counts as maxed; with a maximum of 5, level 5 hides the price and
		// shows the max-level description.
		return level >= StorePrices.GetInstance().GetAnimalMaxLevel(m_animal);
	}

	protected void BuyAnimalItem(bool confirmation)
	{
		if (confirmation)
		{
			m_siinap.UpgradeObject(m_animalID);
			UpgradeFrame();
			AudioManager.Instance.PlayButtonDefault();
		}
		else
		{
			// On decline, the top modal is closed through the queue and the deny sound plays
			// instead of upgrading.
			ModalQueue component = newUIManager.GetInstance().GetComponent<ModalQueue>();
			component.OnModalHideFinished(component.GetTopModal());
			AudioManager.Instance.PlayButtonDeny();
		}
	}

	protected void CreateConfirmationWindow()
	{
		ModalQueue component = newUIManager.GetInstance().GetComponent<ModalQueue>();
		ModalView modal = ConfirmationWindow.CreateConfirmationWindow(BuyAnimalItem, false, string.Empty, null, true, GetUpgradePrice(m_siinap.GetObjectUpgradeLevel(m_animalID)).ToString(), (int)GlobalFunctions.ConvertAnimalSpiritToCurrencyType(m_animal), string.Empty);
		component.EnqueueModal(modal);
	}

	private int GetUnlockLevel(AnimalSpirit animalID)
	{
		return Constants.GetInstance().AnimalUnlockLevels[animalID];
	}

	private void Start()
	{
		// The locked button shows the player level at which this animal unlocks.
		m_lockedButton[0].UpgradeTextButton(GetUnlockLevel(m_animal));
	}
}
