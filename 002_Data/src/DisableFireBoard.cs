/*
 * Shows this object only when the fire skateboard is owned, and shows it again when the
 * starter-sale pack is bought.
 */
using UnityEngine;

public class DisableFireBoard : MonoBehaviour
{
	private void Awake()
	{
		// Subscribed in Awake rather than OnEnable so the handler still runs after Start hides the
		// object.
		Soomla.Store.StoreEvents.OnMarketPurchase += onMarketPurchase;
	}

	private void Start()
	{
		string refereceItem = GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_FIRE);
		int amount = SIGManager.purchaseModule.GetBalance(refereceItem);

		if(amount == 0)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	public void onMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string payload, System.Collections.Generic.Dictionary<string, string> extra){
		if(pvi.ID == GlobalFunctions.ConvertItemTypeToItemID(ItemType.STARTERSALE_PACK_IAP))
		{
			this.gameObject.SetActive(true);
		}
	}
}
