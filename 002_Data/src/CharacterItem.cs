/*
 * Store entry for a character or skateboard. Each UpgradeFrame call recomputes the ID and price,
 * and an owned item is priced at zero. BuyItem needs m_price from UpgradeFrame: a zero price
 * grants the item, real money goes straight to purchase, and other currencies are checked first.
 * While enabled, the item listens for balance changes and equips itself once its balance becomes
 * positive.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterItem : AffordableItem
{
	public CharacterType m_characterModel;

	public UIStoreScrollList m_uiStoreScrollList;

	public bool m_hideIfNotOwned;

	private string m_characterID;

	private StorePrices.Price m_price;

	public override void UpgradeFrame()
	{
		m_characterID = GlobalFunctions.ConvertCharacterTypeToCharacterID(m_characterModel);
		m_price = StorePrices.GetInstance().GetCharacterTypeBuy(m_characterModel);
		int balance = SIGManager.purchaseModule.GetBalance(m_characterID);
		bool flag = SIGManager.purchaseModule.IsObjectEquipped(m_characterID);
		if (balance > 0)
		{
			// Setting the price to zero for an owned item sends BuyItem down the GiveProduct
			// branch.
			m_price.price = 0f;
		}
		if (m_button.Length > 0)
		{
			m_button[0].UpgradePriceButton(m_price);
			// The buy button shows only while the item isn't owned; the locked button shows when
			// it is owned but not equipped.
			m_button[0].gameObject.SetActive(balance == 0);
		}
		if (m_lockedButton.Length > 0)
		{
			m_lockedButton[0].gameObject.SetActive(balance > 0 && !flag);
		}
		if (m_hideIfNotOwned)
		{
			// With m_hideIfNotOwned set, the entry disappears entirely until the item is owned.
			base.gameObject.SetActive(balance > 0);
		}
	}

	public override void BuyItem()
	{
		if (m_price.price == 0f)
		{
			SIGManager.purchaseModule.GiveProduct(m_characterID, 1);
			AudioManager.Instance.PlayButtonDefault();
		}
		else if (m_price.currency == CurrenciesType.REAL_MONEY)
		{
			// Real-money prices skip the CanAfford check and go straight to the purchase.
			BuyCharacter(true);
			AudioManager.Instance.PlayButtonDefault();
		}
		else if (SIGManager.purchaseModule.CanAfford(m_characterID))
		{
			BuyCharacter(true);
			AudioManager.Instance.PlayButtonDefault();
		}
		else
		{
			NotEnoughCurrency("Not enough crystals to buy this item", m_price.currency);
		}
	}

	public void OnClickEquipObject()
	{
		AudioManager.Instance.PlayButtonDefault();
		BuyEffects();
		EquipObject();
	}

	private void EquipObject()
	{
		// Enum values below SKATEBOARD_DEFAULT are treated as characters and the rest as
		// skateboards; a skateboard reloads the current character before changing the board.
		if (m_characterModel < CharacterType.SKATEBOARD_DEFAULT)
		{
			GameLogic.GetInstance().playerInfo.ChangeCharacter(m_characterModel);
		}
		else
		{
			GameLogic.GetInstance().playerInfo.ReloadCharacter();
			GameLogic.GetInstance().playerInfo.ChangeSkateboard(m_characterModel);
		}
		m_uiStoreScrollList.UpdateItems();
	}

	protected void BuyCharacter(bool confirmation)
	{
		if (confirmation)
		{
			AnalyticsManager.GetInstance().PurchaseVirtualItem(m_characterID);
			SIGManager.purchaseModule.BuyProduct(m_characterID);
			BuyEffects();
			EventSystem.current.SetSelectedGameObject(null);
			UpgradeScreen upgradeScreen = UnityEngine.Object.FindObjectOfType<UpgradeScreen>();
			if ((bool)upgradeScreen)
			{
				// After a purchase, the selection is cleared and any UpgradeScreen refreshes its
				// linking, because this item's buttons change.
				upgradeScreen.OnRefreshLinking();
			}
		}
		else
		{
			ModalQueue component = newUIManager.GetInstance().GetComponent<ModalQueue>();
			component.OnModalHideFinished(component.GetTopModal());
			AudioManager.Instance.PlayButtonDeny();
		}
	}

	private void OnEnable()
	{
		StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
	}

	private void OnDisable()
	{
		StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChanged;
	}

	public void OnGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
	{
		// Any balance change that leaves this item owned, including a GiveProduct grant or a
		// completed purchase, equips it.
		if (good.ID == m_characterID && balance > 0)
		{
			EquipObject();
			m_uiStoreScrollList.UpdateItems();
		}
	}
}
