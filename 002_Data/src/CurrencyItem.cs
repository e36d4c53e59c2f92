/*
 * Shop entry for a currency pack. UpgradeFrame resolves the pack's store id and price and fills
 * the amount and price labels; it must run before BuyItem, which uses both. BuyItem checks
 * affordability, then buys directly or through a queued confirmation dialog. A success event for
 * this pack's id then plays the purchase effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyItem : AffordableItem
{
    public	CurrencyPackType m_currencyPackType;
    public	Text			 m_TextAmount;
    
    private string			 m_itemID;
	private StorePrices.Price m_price;
	/// <summary>
	/// When false, an affordable purchase goes through with no dialog.
	/// </summary>
	public bool m_askForConfirmation = true;

    public override void UpgradeFrame()
    {
        m_itemID = GlobalFunctions.ConvertGameCurrencyToCurrencyPackID(m_currencyPackType);
		m_price = StorePrices.GetInstance().GetCurrencyPackTypeBuy(m_currencyPackType);

        if (m_TextAmount != null)
        {
            // Formats with thousands grouping in the current culture, e.g. 12500 becomes "12,500"
            // in an English culture.
            m_TextAmount.text = string.Format(LocalizationManager.GetInstance().culture, "{0:#,0}", m_price.amount);
        }

        if (m_button.Length > 0)
        {
            m_button[0].UpgradePriceButton(m_price);
        }
    }

    public override void BuyItem()
    {
        if(SIGManager.purchaseModule.CanAfford(m_itemID))
		{
			if(m_askForConfirmation)
			{
				// The item icon is picked from the first button's images by the currency the pack
				// gives; the cost icon index is the currency the price is paid in.
				CreateConfirmationWindow(BuyCrystalItem, true, string.Format(LocalizationManager.GetInstance().culture, "{0:#,0}", m_price.amount), m_button[0].m_images[(int)StorePrices.GetCurrencyPackGivenCurrency(m_currencyPackType)], true, StorePrices.FormatPrice(m_price), (int)m_price.currency);
				AudioManager.Instance.PlayButtonDefault();
			}
			else
			{
				BuyCrystalItem(true);
			}
        }
		else{
			// Unaffordable packs go to the not-enough-currency path with the price currency.
			NotEnoughCurrency("Not enough Premium Crystals", m_price.currency);
		}
    }

	protected void BuyCrystalItem(bool confirmation)
	{
		if(confirmation){
			SIGManager.purchaseModule.BuyProduct(m_itemID);
			AudioManager.Instance.PlayButtonDefault();
		}
		else{
			// On decline, the top modal, the confirmation dialog, is marked as hidden so the queue
			// can move on.
			ModalQueue modalQueue = (ModalQueue)newUIManager.GetInstance().GetComponent<ModalQueue>();
			
			modalQueue.OnModalHideFinished(modalQueue.GetTopModal());
			AudioManager.Instance.PlayButtonDeny();
		}
	}

	protected void CreateConfirmationWindow(System.Action<bool> callback,
		bool useItem = false, string itemText = null, Sprite itemIcon = null, 
		bool useCost = false, string costText = null, int costIconIndex = 3)
	{
	    // Builds the dialog and queues it instead of showing it at once.
	    ModalQueue modalQueue = (ModalQueue)newUIManager.GetInstance().GetComponent<ModalQueue>();
        ModalView  mWindow    = ConfirmationWindow.CreateConfirmationWindow(callback, 
			useItem, itemText, itemIcon,
			useCost, costText, costIconIndex);

        modalQueue.EnqueueModal(mWindow);
    }

	#region delegate

	private void OnEnable()
	{
		EventServer.OnItemPurchasedEvent += OnPurchaseFinished;
	}

	private void OnDisable()
	{
		EventServer.OnItemPurchasedEvent -= OnPurchaseFinished;
	}

	private void OnPurchaseFinished(bool success, string itemId)
	{
		// Other items' purchase events and failed purchases are ignored.
		if(success && itemId == m_itemID){
			BuyEffects();
		}
	}
	#endregion
}
