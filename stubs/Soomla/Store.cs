// Stand-in for the Soomla store plug-in (catalogue, inventory, store events, billing), written for this game's
// headless build from the game's callers (SIInapPurchaseModule, SIIStoreAssets, SISoomlaStoreEventHandler,
// IAPScreenLock, SettingsIAPRestoreButton and the store screens). The virtual economy is real; the app store's
// billing is a stand-in that answers unpaid, so a real-money purchase is cancelled and a restore finds nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	// The game's catalogue (SIIStoreAssets implements it).
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		LifetimeVG[] GetNonConsumableItems();
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action OnBillingSupported = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action OnIabServiceStarted = delegate { };
		public static Action OnIabServiceStopped = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<EquippableVG> OnGoodEquipped = delegate { };
		public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
	}

	// The app store's billing service. Nothing can be paid here: every purchase answers unpaid (cancelled) and
	// there are no earlier purchases to restore.
	static class Billing
	{
		public static bool Purchase(string productId)
		{
			Debug.Log("Billing: purchase of " + productId + " not paid (no app store here)");
			return false;
		}

		public static List<string> PurchasedProductIds() { return new List<string>(); }
	}

	public static class SoomlaStore
	{
		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		/// <summary>
		/// Each of these only raises its event; no billing service is started or stopped in the
		/// background, unlike Soomla's Android plug-in, which binds to the app store's billing
		/// there.
		/// </summary>
		public static void StartIabServiceInBg() { StoreEvents.OnIabServiceStarted(); }
		public static void StopIabServiceInBg() { StoreEvents.OnIabServiceStopped(); }

		// gives back the lifetime goods that the store says were bought
		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted();
			// Billing gives an empty list here, so no item is given back and the finished event
			// always reports true, whereas Soomla asks the app store for the player's earlier
			// purchases.
			foreach (string productId in Billing.PurchasedProductIds())
			{
				PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(productId);
				if (item is LifetimeVG)
					item.Give(1);
			}
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	// The catalogue, built from the game's IStoreAssets.
	public static class StoreInfo
	{
		public static Dictionary<string, VirtualItem> VirtualItems = new Dictionary<string, VirtualItem>();
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualGood> Goods = new List<VirtualGood>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
		public static List<VirtualCategory> Categories = new List<VirtualCategory>();

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			Currencies = new List<VirtualCurrency>(assets.GetCurrencies());
			Goods = new List<VirtualGood>(assets.GetGoods());
			CurrencyPacks = new List<VirtualCurrencyPack>(assets.GetCurrencyPacks());
			Categories = new List<VirtualCategory>(assets.GetCategories());
			foreach (LifetimeVG good in assets.GetNonConsumableItems())
				if (!Goods.Exists(g => g.ID == good.ID))
					Goods.Add(good);
			VirtualItems = new Dictionary<string, VirtualItem>();
			foreach (VirtualCurrency c in Currencies)
				VirtualItems[c.ID] = c;
			foreach (VirtualGood g in Goods)
				VirtualItems[g.ID] = g;
			foreach (VirtualCurrencyPack p in CurrencyPacks)
				VirtualItems[p.ID] = p;
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId != null && VirtualItems.TryGetValue(itemId, out item))
				return item;
			throw new VirtualItemNotFoundException("itemId", itemId);
		}

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			foreach (VirtualItem item in VirtualItems.Values)
			{
				PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
				if (pvi != null && pvi.PurchaseType is PurchaseWithMarket && ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.ProductId == productId)
					return pvi;
			}
			throw new VirtualItemNotFoundException("productId", productId);
		}

		internal static UpgradeVG GetUpgrade(string itemId)
		{
			VirtualItem item;
			return itemId != null && VirtualItems.TryGetValue(itemId, out item) ? item as UpgradeVG : null;
		}

		internal static VirtualCategory GetCategoryForVirtualGood(string goodItemId)
		{
			return Categories.Find(c => c.GoodItemIds != null && c.GoodItemIds.Contains(goodItemId));
		}
	}

	public static class StoreInventory
	{
		public static bool CanAfford(string itemId) { return Purchasable(itemId).PurchaseType.CanAfford(); }

		// throws InsufficientFundsException when a virtual-currency price can't be paid
		public static void BuyItem(string itemId, string payload = "") { Purchasable(itemId).Buy(payload); }

		public static int GetItemBalance(string itemId) { return StoreInfo.GetItemByItemId(itemId).GetBalance(); }
		public static void GiveItem(string itemId, int amount) { StoreInfo.GetItemByItemId(itemId).Give(amount); }
		public static void TakeItem(string itemId, int amount) { StoreInfo.GetItemByItemId(itemId).Take(amount); }

		public static void EquipVirtualGood(string goodItemId) { Equippable(goodItemId).Equip(); }
		public static void UnEquipVirtualGood(string goodItemId) { Equippable(goodItemId).Unequip(); }
		public static bool IsVirtualGoodEquipped(string goodItemId) { return Equippable(goodItemId).IsEquipped(); }

		// the good of the category that is equipped, or null
		public static EquippableVG GetEquippedVirtualGood(VirtualCategory category)
		{
			foreach (string id in category.GoodItemIds)
			{
				EquippableVG good = StoreInfo.GetItemByItemId(id) as EquippableVG;
				if (good != null && good.IsEquipped())
					return good;
			}
			return null;
		}

		// 0 without upgrades, else how far along its chain the current upgrade is
		public static int GetGoodUpgradeLevel(string goodItemId)
		{
			StoreInfo.GetItemByItemId(goodItemId);
			return UpgradeLevel(CurrentUpgrade(goodItemId));
		}

		public static string GetGoodCurrentUpgrade(string goodItemId)
		{
			StoreInfo.GetItemByItemId(goodItemId);
			UpgradeVG current = CurrentUpgrade(goodItemId);
			return current == null ? "" : current.ID;
		}

		// buys the next upgrade with its own price
		public static void UpgradeGood(string goodItemId)
		{
			StoreInfo.GetItemByItemId(goodItemId);
			UpgradeVG current = CurrentUpgrade(goodItemId);
			UpgradeVG next = null;
			if (current == null)
				next = (UpgradeVG)StoreInfo.Goods.Find(g => g is UpgradeVG && ((UpgradeVG)g).GoodItemId == goodItemId && ((UpgradeVG)g).Prev == null);
			else
				next = StoreInfo.GetUpgrade(current.NextItemId);
			if (next == null)
			{
				Debug.LogWarning("Store: " + goodItemId + " has no further upgrade");
				return;
			}
			next.Buy("");
		}

		public static void RemoveGoodUpgrades(string goodItemId)
		{
			StoreInfo.GetItemByItemId(goodItemId);
			foreach (VirtualGood g in StoreInfo.Goods)
				if (g is UpgradeVG && ((UpgradeVG)g).GoodItemId == goodItemId && g.GetBalance() > 0)
					g.ResetBalance(0, false);
			SetCurrentUpgrade(goodItemId, null, true);
		}

		internal static UpgradeVG CurrentUpgrade(string goodItemId)
		{
			return StoreInfo.GetUpgrade(KeyValueStorage.GetValue("soomla.store." + goodItemId + ".currentUpgrade"));
		}

		internal static void SetCurrentUpgrade(string goodItemId, UpgradeVG upgrade, bool notify)
		{
			if (upgrade == null)
				KeyValueStorage.DeleteKeyValue("soomla.store." + goodItemId + ".currentUpgrade");
			else
				KeyValueStorage.SetValue("soomla.store." + goodItemId + ".currentUpgrade", upgrade.ID);
			if (notify)
				StoreEvents.OnGoodUpgrade((VirtualGood)StoreInfo.GetItemByItemId(goodItemId), upgrade);
		}

		internal static int UpgradeLevel(UpgradeVG upgrade)
		{
			int level = 0;
			for (UpgradeVG u = upgrade; u != null; u = u.Prev)
				level++;
			return level;
		}

		static PurchasableVirtualItem Purchasable(string itemId)
		{
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null)
				throw new VirtualItemNotFoundException("purchasable itemId", itemId);
			return item;
		}

		// a good that isn't equippable throws InvalidCastException, which SIInapPurchaseModule.IsObjectEquipped expects
		static EquippableVG Equippable(string goodItemId) { return (EquippableVG)StoreInfo.GetItemByItemId(goodItemId); }
	}
}
