/*
 * Displays one life-capacity upgrade with its price and currency icon, and starts its purchase.
 * UpdateItem caches the currency and store ids derived from the upgrade; BuyUpgrade checks the
 * balance in that currency before buying. While enabled the item listens for store purchase
 * events, and when the purchased id matches its store id it writes the new capacity into game data
 * and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILifeForceUpgradeItem : MonoBehaviour
{
	public Text newCapacity;
	public Text currentCapacity;
	public Text price;
	public Image currencyImage;
	public Image currencyImageWarrior;
	public Image currencyImageHeart;
	public Image currencyImageVision;
	public Image currencyImagePremium;

	private LifeForceUpgrade m_upgrade;
	private string m_currencyId;
	private string m_storeId;

	public void UpdateItem(LifeForceUpgrade up)
	{
		m_upgrade = up;
		m_currencyId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(m_upgrade.currency);
		m_storeId = LifeForce.ConvertLifeForceUpgradeToStoreId(m_upgrade);

		newCapacity.text = "Capacity: " + m_upgrade.capacity;
		// Read again on every update, so the parameterless overload refreshes this line.
		currentCapacity.text = "Current Capacity: " + GameLogic.GetInstance().gameDataManager.GetLifeCapacity();
		price.text = up.price.ToString();

		// Any other currency leaves the icon from the previous update in place.
		switch(m_upgrade.currency)
		{
		case CurrenciesType.ICOSA:
			currencyImage.sprite = currencyImageWarrior.sprite;
			break;
		case CurrenciesType.OCTA:
			currencyImage.sprite = currencyImageHeart.sprite;
			break;
		case CurrenciesType.TETRA:
			currencyImage.sprite = currencyImageVision.sprite;
			break;
		case CurrenciesType.PREMIUM:
			currencyImage.sprite = currencyImagePremium.sprite;
			break;
		}
	}

	public void UpdateItem()
	{
		UpdateItem(m_upgrade);
	}

	public void BuyUpgrade()
	{
		SIInapPurchaseModule inapModule = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
		
		if(inapModule.GetBalance(m_currencyId) >= m_upgrade.price)
		{
			// Capacity is not applied here; it changes only when OnItemPurchased sees the matching
			// purchase event.
			inapModule.BuyProduct(m_storeId);
			AnalyticsManager.GetInstance().UpgradeItem(m_storeId);
		}	
		else
		{
			GlobalFunctions.CreateErrorWindow(LocalizationManager.GetInstance().GetText("CantBuyPurchase"));
		}
	}


	void OnEnable()
	{
		Soomla.Store.StoreEvents.OnItemPurchased += OnItemPurchased;
	}

	void OnDisable()
	{
		Soomla.Store.StoreEvents.OnItemPurchased -= OnItemPurchased;
	}

		
	public void OnItemPurchased(Soomla.Store.PurchasableVirtualItem pvi, string payload)
	{
		// Every enabled item receives every purchase event, so this check limits the effect to
		// this upgrade.
		if(pvi.ID == m_storeId)
		{
			int newCapacity = m_upgrade.capacity;
			GameDataManager gdm = GameLogic.GetInstance().gameDataManager;
			gdm.LoadLifeCapacity(newCapacity);
			gdm.LoadLifeCurrency(newCapacity);
			gdm.SaveData();
		}
	}
}
