/*
 * Wraps the Soomla store for in-game purchases. Init stores the purchase options and keeps a store
 * event handler in a static field. It then initializes SoomlaStore with an SIIStoreAssets built
 * from the same options and version, and starts the billing service in the background; Finish
 * stops that service. Most other methods pass a product id straight to StoreInventory or
 * StoreInfo. ResetBalance and GetPurchasableItemsCount combine several of those calls.
 */
using UnityEngine;
using System.Collections.Generic;
using QUAMEBEX.Data;
using Soomla;
using Soomla.Store;

public class SIInapPurchaseModule : SIModule 
{
    /// <summary>
    /// The field is static, so it is shared by every instance, and each Init replaces it.
    /// </summary>
    static SISoomlaEventHandler m_handler;

    public SIInapPurchaseModule()
	{
    }

    public void Init(SIPurchaseOptions options, int version)
	{
		base.Init ( options );

        m_handler = new SISoomlaStoreEventHandler();

        // The catalogue reads the options when SoomlaStore calls its getters, so the options must
        // describe every item by this point.
        SoomlaStore.Initialize(new SIIStoreAssets { version = version, options = options});

        SoomlaStore.StartIabServiceInBg();

	}

	public SIPurchaseOptions GetOptions ()
	{
		return (SIPurchaseOptions) m_options;
	}

    public SISoomlaEventHandler getHandlerEvent()
    {
        return m_handler;
    }

    public void Finish()
    {
        SoomlaStore.StopIabServiceInBg();
    }

    //
    // Products methods

    public bool ProductExists ( string product )
	{
        return StoreInfo.VirtualItems.ContainsKey(product);
	}

	public bool CanAfford ( string product )
	{
        return StoreInventory.CanAfford(product);
	}

    public void BuyProduct(string product)
    {
        StoreInventory.BuyItem(product);
    }

    public void GiveProduct(string product, int amount)
    {
        StoreInventory.GiveItem(product, amount);
    }

    public void TakeProduct(string product, int amount)
    {
        StoreInventory.TakeItem(product, amount);
    }

    public int GetBalance(string product)
    {
        return StoreInventory.GetItemBalance(product);
    }

    public void ResetBalance(string product, int newBalance)
    {
        // Ids unknown to StoreInfo are ignored without any message.
        if (ProductExists(product))
        {
            int currentBalance = GetBalance(product);

            // The balance is moved by the difference. For example, a current 3 with a target of 10
            // gives 7, a target of 1 takes 2, and equal values change nothing.
            int dif = newBalance - currentBalance;
   
            if ( dif > 0 )
            {
                GiveProduct(product, dif);
            }
            else if (dif < 0)
            {
                TakeProduct(product, -dif);
            }
        }
    }

	//
	// Objects methods

	public void EquipObject ( string product )
	{
        StoreInventory.EquipVirtualGood(product);
	}

	public void UnEquipObject ( string product )
	{
        StoreInventory.UnEquipVirtualGood(product);
	}

	public bool IsObjectEquipped ( string product )
	{
        try
        {
            return StoreInventory.IsVirtualGoodEquipped(product);
        }
        catch ( System.InvalidCastException )
        {
            return false;
        }
	}

	public string GetCategoryEquippedObject ( string categoryName )
	{
        List<VirtualCategory> categories = StoreInfo.Categories;

        // Returns the equipped item of the first category whose name matches. It returns null if
        // no category matches or if nothing in that category is equipped.
        foreach (VirtualCategory category in categories)
        {

            if (category.Name == categoryName)
            {
                EquippableVG item = StoreInventory.GetEquippedVirtualGood(category);

                return item == null ? null : item.ID;
            }
        }

        // Return null if the object was not found
        return null;
	}

    //

    public int GetObjectUpgradeLevel(string product)
    {
        return StoreInventory.GetGoodUpgradeLevel(product);
    }

    public string GetObjectCurrentUpgrade(string product)
    {
        return StoreInventory.GetGoodCurrentUpgrade(product);
    }

    public void UpgradeObject(string product)
    {
        StoreInventory.UpgradeGood(product);
    }

    public void RemoveObjectUpgrades(string product)
    {
        StoreInventory.RemoveGoodUpgrades(product);
    }

    //
    // Other methods

    public void RestoreTransactions ()
	{
        SoomlaStore.RestoreTransactions();
	}

    public int GetPurchasableItemsCount()
    {
        int result = 0;

        // Counts the items the player could buy right now with currency. It skips real-money items
        // and items priced at 0. It also skips lifetime, equippable and upgrade goods already
        // owned, and anything the player cannot afford. Owned single-use goods are still counted,
        // so a player holding 3 potions they can afford to buy again adds 1.
        List<QUAMEBEXPurchasableItem> goods = GetOptions().GetPurchasableItems();

        foreach (QUAMEBEXPurchasableItem good in goods)
        {
            bool owned = GetBalance(good.itemId) > 0 ? true : false;

            if (good.purchaseType == QUAMEBEXPurchasableItem.QUAMEBEXPurchaseType.WITH_REAL_MONEY)
            {
                continue;
            }
            else if (good.price == 0) // Not purchasable by currency...
            {
                continue;
            }
            else if (owned && good.type == QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.LIFE_TIME)
            {
                continue;
            }
            else if (owned && good.type == QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.EQUIPPABLE)
            {
                continue;
            }
            else if (owned && good.type == QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.UPGRADE)
            {
                continue;
            }
            else if (!CanAfford(good.itemId))
            {
                continue;
            }

            result++;
        }

         return result;
    }

    public void Dump()
    {
        List<VirtualCurrency> currencies = StoreInfo.Currencies;
        foreach (VirtualCurrency currency in currencies)
        {
        }

        List<VirtualCurrencyPack> currencyPacks = StoreInfo.CurrencyPacks;
        foreach (VirtualCurrencyPack pack in currencyPacks)
        {
        }

        List<VirtualCategory> categories = StoreInfo.Categories;
        foreach (VirtualCategory category in categories)
        {

        }

        List<VirtualGood> items = StoreInfo.Goods;
        foreach (VirtualGood item in items)
        {

        }
    }

}
