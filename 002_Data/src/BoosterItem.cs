/*
 * Store entry for a power-up that can be bought as a consumable and also upgraded. Awake looks up
 * the purchase module, the power-up ID and the localised "YouHave" label, and every other method
 * depends on these. UpgradeFrame shows the owned count and refreshes the buy button (m_button[0])
 * and the upgrade button (m_button[1]). UpgradeButtons also stores the upgrade currency ID that
 * BuyUpgrade checks the balance against.
 */
using System;
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoosterItem : AffordableItem
{
	public PowerUpType m_booster;

	public Text m_TextAmount;

	public ProgressBar m_progressBar;

	private SIInapPurchaseModule m_siinap;

	private string m_powerUpID;

	private string m_currencyToPayID;

	private string textYouHave;

	public override void UpgradeFrame()
	{
		int objectUpgradeLevel = m_siinap.GetObjectUpgradeLevel(m_powerUpID);
		if (m_TextAmount != null)
		{
			m_TextAmount.text = string.Format("{0} {1}", textYouHave, m_siinap.GetBalance(m_powerUpID));
		}
		UpgradeButtons(objectUpgradeLevel);
		if (m_progressBar != null)
		{
			m_progressBar.UpgradeBar(objectUpgradeLevel);
		}
	}

	public override void BuyItem()
	{
		if (m_siinap.CanAfford(m_powerUpID))
		{
			// Subscribing before BuyProduct means a balance change reported during the purchase
			// still reaches the handler, which removes itself.
			StoreEvents.OnGoodBalanceChanged += OnBoosterBalanceChange;
			AnalyticsManager.GetInstance().PurchaseVirtualItem(m_powerUpID);
			m_siinap.BuyProduct(m_powerUpID);
			BuyEffects();
			AudioManager.Instance.PlayButtonDefault();
		}
		else
		{
			CurrenciesType powerUPCurrency = StorePrices.GetInstance().GetPowerUPCurrency(m_booster);
			NotEnoughCurrency("Not enough crystals to buy this booster", powerUPCurrency);
		}
	}

	public void BuyUpgrade()
	{
		// m_currencyToPayID is set only by UpgradeButtons when the item is below max level and
		// m_button[1] exists, so UpgradeFrame must have run before this check.
		if (m_siinap.GetBalance(m_currencyToPayID) >= GetUpgradePrice(m_siinap.GetObjectUpgradeLevel(m_powerUpID)))
		{
			m_siinap.UpgradeObject(m_powerUpID);
			AnalyticsManager.GetInstance().UpgradeItem(m_powerUpID);
			UpgradeFrame();
			BuyEffects();
			AudioManager.Instance.PlayButtonDefault();
		}
		else
		{
			CurrenciesType powerUPUpgradeCurrency = StorePrices.GetInstance().GetPowerUPUpgradeCurrency(m_booster, m_siinap.GetObjectUpgradeLevel(m_powerUpID));
			NotEnoughCurrency("Not enough crystals to upgrade this booster", powerUPUpgradeCurrency);
		}
	}

	private void Awake()
	{
		m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
		m_powerUpID = GlobalFunctions.ConvertPowerUpToPowerUpID(m_booster);
		textYouHave = LocalizationManager.GetInstance().GetText("YouHave");
	}

	protected override void UpgradeButtons(int level)
	{
		if (m_button[0] != null)
		{
			m_button[0].UpgradeTextButton(StorePrices.GetInstance().GetPowerUPPrice(m_booster));
			m_button[0].UpgradeImageButton((int)StorePrices.GetInstance().GetPowerUPCurrency(m_booster));
		}
		// Below max level, the upgrade button shows the price and currency icon for the next
		// level.
		if (!isMaxLevel(level))
		{
			if (m_button[1] != null)
			{
				CurrenciesType powerUPUpgradeCurrency = StorePrices.GetInstance().GetPowerUPUpgradeCurrency(m_booster, level);
				m_currencyToPayID = GlobalFunctions.ConvertGameCurrencyToCurrencyID(powerUPUpgradeCurrency);
				m_button[1].UpgradeTextButton(GetUpgradePrice(level));
				m_button[1].UpgradeImageButton((int)powerUPUpgradeCurrency);
			}
		}
		else
		{
			// At max level the upgrade button is hidden below, so the UI selection is cleared and
			// any UpgradeScreen in the scene is asked to refresh its linking.
			EventSystem.current.SetSelectedGameObject(null);
			UpgradeScreen upgradeScreen = UnityEngine.Object.FindObjectOfType<UpgradeScreen>();
			if ((bool)upgradeScreen)
			{
				upgradeScreen.OnRefreshLinking();
			}
		}
		if (m_button[0] != null)
		{
			m_button[0].gameObject.SetActive(true);
		}
		if (m_button[1] != null)
		{
			m_button[1].gameObject.SetActive(!isMaxLevel(level));
		}
		if (m_lockedButton[0] != null)
		{
			// Both locked buttons are always deactivated for boosters, whatever the balance.
			GameObject gameObject = m_lockedButton[0].gameObject;
			m_siinap.GetBalance(m_powerUpID);
			gameObject.SetActive(false);
		}
		if (m_lockedButton[1] != null)
		{
			GameObject gameObject2 = m_lockedButton[1].gameObject;
			m_siinap.GetBalance(m_powerUpID);
			gameObject2.SetActive(false);
		}
	}

	protected override int GetUpgradePrice(int level)
	{
		return StorePrices.GetInstance().GetPowerUPUpgradePrice(m_booster, level);
	}

	protected override bool isMaxLevel(int level)
	{
		// A level equal to the power-up's maximum counts as maxed.
		return level >= StorePrices.GetInstance().GetPowerUPMaxLevel(m_booster);
	}

	private void OnBoosterBalanceChange(VirtualGood vg, int balance, int amountAdded)
	{
		// The first balance change of any good removes the handler; the label updates only if that
		// change is for this power-up.
		StoreEvents.OnGoodBalanceChanged -= OnBoosterBalanceChange;
		if (vg.ItemId == m_powerUpID && m_TextAmount != null)
		{
			m_TextAmount.text = string.Format("{0} {1}", textYouHave, balance);
		}
	}
}
