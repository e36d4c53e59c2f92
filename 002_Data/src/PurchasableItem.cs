/// <summary>
/// Keeps a store item's frame up to date and runs its purchase. UpgradeFrame caches the item ID and
/// buy price, then fills in the text. The "you have" count comes from the balance of the item's
/// single-item type. The buy and locked buttons are switched by the buy-once rule. BuyItem reads
/// the cached ID and price, so UpgradeFrame must run before any purchase. BuyPurchasableItem
/// subscribes one-shot Soomla balance handlers before it buys, so the frame refreshes when the
/// balance changes. While the component is enabled, every OnItemPurchased event also refreshes the
/// frame.
/// </summary>
public class PurchasableItem : AffordableItem
{
    public ItemType m_itemType;
    public UnityEngine.UI.Text m_TextAmount;
	public UnityEngine.UI.Text m_TextDescription;
	private string m_itemID;
	private StorePrices.Price m_price;
    
	private bool m_upatedAmount = false;

    public override void UpgradeFrame()
    {
        m_itemID = GlobalFunctions.ConvertItemTypeToItemID(m_itemType);

        m_price = StorePrices.GetInstance().GetItemTypeBuy(m_itemType);
        // The balance is read for the single-item type derived from m_itemType, not for m_itemType
        // itself.
        string itemToGive = GlobalFunctions.ConvertItemTypeToItemID(StorePrices.GetItemTypeSingleItem(m_itemType));
        int balance = SIGManager.purchaseModule.GetBalance(itemToGive);
        if (m_TextAmount != null)
        {
            m_TextAmount.text = LocalizationManager.GetInstance().GetText("YouHave") + " " + balance.ToString();
        }

        // m_upatedAmount stops the prefix from being added twice: with amount 5 the text becomes
        // "5 text", and without the flag a second refresh would give "5 5 text". Amounts of 1 or
        // less leave the description as it is.
        if (m_TextDescription != null && m_price.amount > 1 && !m_upatedAmount)
        {
            m_TextDescription.text = m_price.amount.ToString() + " " + m_TextDescription.text;
            m_upatedAmount = true;
        }

        bool isSingle = StorePrices.GetInstance().GetItemTypeBuyOnlyOnce(m_itemType);
        // A buy-once item with balance 1 gives false, so the buy button is hidden and the locked
        // button is shown. Items that are not buy-once are always enabled.
        bool enableButton = (isSingle && balance == 0) || (!isSingle);

        // Only the first element of each button array is used, and empty arrays are skipped.
        if (m_button.Length > 0)
        {
            m_button[0].UpgradePriceButton(m_price);
            m_button[0].gameObject.SetActive(enableButton);
        }

        if (m_lockedButton.Length > 0)
        {
            m_lockedButton[0].gameObject.SetActive(!enableButton);
        }
    }

	/// <summary>
	/// Handle purchase of items
	/// </summary>
	public override void BuyItem()
	{
        // Real-money prices skip the CanAfford check and go straight to the purchase.
        if (m_price.currency == CurrenciesType.REAL_MONEY)
        {
            BuyPurchasableItem(true);
            AudioManager.Instance.PlayButtonDefault();
        }
		else if(SIGManager.purchaseModule.CanAfford(m_itemID))
		{
			BuyPurchasableItem(true);
            AudioManager.Instance.PlayButtonDefault();

        }
		else
		{
			NotEnoughCurrency("Not enough crystals to buy this item", m_price.currency);
		}
	}

    private void UpdateScreen(Soomla.Store.VirtualGood arg1, int arg2, int arg3)
    {
        // The handler removes itself, so each subscription made in BuyPurchasableItem gives at
        // most one refresh.
        Soomla.Store.StoreEvents.OnGoodBalanceChanged -= UpdateScreen;
        UpgradeFrame();
    }

    private void UpdateScreenCurrency(Soomla.Store.VirtualCurrency arg1, int arg2, int arg3)
    {
        // This only unsubscribes; a currency change does not refresh the frame.
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged -= UpdateScreenCurrency;
    }

    protected void BuyPurchasableItem(bool confirmation)
    {
        if (confirmation)
        {
            // The handlers are attached before BuyProduct, so a balance change raised during the
            // purchase is still caught.
            Soomla.Store.StoreEvents.OnGoodBalanceChanged += UpdateScreen;
            Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += UpdateScreenCurrency;

            SIGManager.purchaseModule.BuyProduct(m_itemID);

            BuyEffects();
            AudioManager.Instance.PlayButtonDefault();
        }
        else
        {
            // A false confirmation closes the top modal of the queue instead of buying.
            ModalQueue l_modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
            l_modalQueue.OnModalHideFinished(l_modalQueue.GetTopModal());
            AudioManager.Instance.PlayButtonDeny();
        }
    }

    protected void CreateConfirmationWindow(System.Action<bool> callback, bool useItem = false, string itemText = null, UnityEngine.Sprite itemIcon = null, bool useCost = false, string costText = null, int costIconIndex = 3)
    {
        ModalQueue l_modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
        ModalView l_modalView = ConfirmationWindow.CreateConfirmationWindow(callback, useItem, itemText, itemIcon, useCost, costText, costIconIndex, string.Empty);
        l_modalQueue.EnqueueModal(l_modalView);
    }

    void OnEnable()
    {
        // The subscription lasts only while the component is enabled and is removed in OnDisable.
        Soomla.Store.StoreEvents.OnItemPurchased += OnItemPurchased;
    }

    void OnDisable()
    {
        Soomla.Store.StoreEvents.OnItemPurchased -= OnItemPurchased;
    }

    public void OnItemPurchased(Soomla.Store.PurchasableVirtualItem pvi, string payload)
    {
        UpgradeFrame();
    }
}
