// Stand-in for the Soomla store plug-in's virtual items (currencies, goods, packs, upgrades, categories) and the
// ways to pay for them, written for this game's headless build from the game's callers (SIIStoreAssets,
// SIInapPurchaseModule, GameLogic, the store screens). Balances, equipped goods and upgrades are kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal) : base("No virtual item with " + lookupBy + " '" + lookupVal + "'") { }
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("Not enough " + itemId + " to pay for the purchase") { }
	}

	public class NotEnoughGoodsException : Exception
	{
		public NotEnoughGoodsException(string itemId) : base("Not enough of " + itemId + " owned") { }
	}

	public abstract class VirtualItem : SoomlaEntity
	{
		protected VirtualItem(string name, string description, string itemId) : base(itemId) { }

		public string ItemId { get { return ID; } }

		public int GetBalance() { return KeyValueStorage.GetInt("soomla.store." + ID + ".balance"); }

		// by default a count: give adds, take removes down to zero
		public virtual int Give(int amount, bool notify = true) { return SetBalance(GetBalance() + amount, notify); }
		public virtual int Take(int amount, bool notify = true) { return SetBalance(Math.Max(0, GetBalance() - amount), notify); }

		public int ResetBalance(int balance, bool notify = true)
		{
			int diff = balance - GetBalance();
			if (diff > 0)
				return Give(diff, notify);
			if (diff < 0)
				return Take(-diff, notify);
			return balance;
		}

		protected int SetBalance(int balance, bool notify)
		{
			int added = balance - GetBalance();
			KeyValueStorage.SetInt("soomla.store." + ID + ".balance", balance);
			if (notify && this is VirtualCurrency)
				StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)this, balance, added);
			else if (notify && this is VirtualGood)
				StoreEvents.OnGoodBalanceChanged((VirtualGood)this, balance, added);
			return balance;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
			purchaseType.AssociatedItem = this;
		}

		protected virtual bool CanBuy() { return true; }

		public void Buy(string payload)
		{
			if (!CanBuy())
			{
				Debug.LogWarning("Store: " + ID + " can't be bought now");
				return;
			}
			PurchaseType.Buy(payload);
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	// A pack of a single-use good: it keeps no balance of its own, it gives or takes the good.
	public class SingleUsePackVG : VirtualGood
	{
		public string GoodItemId;
		public int GoodAmount;

		public SingleUsePackVG(string goodItemId, int amount, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
			GoodAmount = amount;
		}

		public override int Give(int amount, bool notify = true) { StoreInfo.GetItemByItemId(GoodItemId).Give(amount * GoodAmount, notify); return 0; }
		public override int Take(int amount, bool notify = true) { StoreInfo.GetItemByItemId(GoodItemId).Take(amount * GoodAmount, notify); return 0; }
	}

	// Owned or not: the balance is 0 or 1 and it can be bought once.
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }

		protected override bool CanBuy() { return GetBalance() < 1; }
		public override int Give(int amount, bool notify = true) { return amount > 0 ? SetBalance(1, notify) : GetBalance(); }
		public override int Take(int amount, bool notify = true) { return amount > 0 ? SetBalance(0, notify) : GetBalance(); }
	}

	public class EquippableVG : LifetimeVG
	{
		// LOCAL: on its own; CATEGORY: one equipped per category; GLOBAL: one equipped among all goods
		public enum EquippingModel { LOCAL, CATEGORY, GLOBAL }

		public EquippingModel Equipping;

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			Equipping = equippingModel;
		}

		string EquippedKey { get { return "soomla.store." + ID + ".equipped"; } }

		public bool IsEquipped() { return KeyValueStorage.GetBool(EquippedKey); }

		public void Equip(bool notify = true)
		{
			if (GetBalance() < 1)
				throw new NotEnoughGoodsException(ID);
			List<string> others = new List<string>();
			if (Equipping == EquippingModel.CATEGORY && StoreInfo.GetCategoryForVirtualGood(ID) != null)
				others = StoreInfo.GetCategoryForVirtualGood(ID).GoodItemIds;
			else if (Equipping == EquippingModel.GLOBAL)
				others = StoreInfo.Goods.ConvertAll(g => g.ID);
			foreach (string id in others)
			{
				EquippableVG other = StoreInfo.GetItemByItemId(id) as EquippableVG;
				if (other != null && other != this && other.IsEquipped())
					other.Unequip(notify);
			}
			KeyValueStorage.SetBool(EquippedKey, true);
			if (notify)
				StoreEvents.OnGoodEquipped(this);
		}

		public void Unequip(bool notify = true)
		{
			KeyValueStorage.SetBool(EquippedKey, false);
			if (notify)
				StoreEvents.OnGoodUnEquipped(this);
		}

		public override int Take(int amount, bool notify = true)
		{
			int balance = base.Take(amount, notify);
			if (balance < 1 && IsEquipped())
				Unequip(notify);
			return balance;
		}
	}

	// One level in a good's chain of upgrades (linked by the previous and next upgrade's ids).
	// Giving it makes it the good's current upgrade; taking it goes back to the previous one.
	public class UpgradeVG : LifetimeVG
	{
		public string GoodItemId;
		public string NextItemId;
		public string PrevItemId;

		public UpgradeVG(string goodItemId, string nextItemId, string prevItemId, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
			NextItemId = nextItemId;
			PrevItemId = prevItemId;
		}

		// the level before (null for the first level)
		internal UpgradeVG Prev { get { return StoreInfo.GetUpgrade(PrevItemId); } }

		// only the level right after the current one
		protected override bool CanBuy() { return StoreInventory.CurrentUpgrade(GoodItemId) == Prev; }

		public override int Give(int amount, bool notify = true)
		{
			if (amount < 1)
				return GetBalance();
			int balance = SetBalance(1, notify);
			// a lower level given back (as when balances are restored) leaves a higher current one as it is
			if (StoreInventory.UpgradeLevel(this) > StoreInventory.UpgradeLevel(StoreInventory.CurrentUpgrade(GoodItemId)))
				StoreInventory.SetCurrentUpgrade(GoodItemId, this, notify);
			return balance;
		}

		public override int Take(int amount, bool notify = true)
		{
			if (amount < 1)
				return GetBalance();
			if (StoreInventory.CurrentUpgrade(GoodItemId) == this)
				StoreInventory.SetCurrentUpgrade(GoodItemId, Prev, notify);
			return SetBalance(0, notify);
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		public override int Give(int amount, bool notify = true) { StoreInfo.GetItemByItemId(CurrencyItemId).Give(amount * CurrencyAmount, notify); return 0; }
		public override int Take(int amount, bool notify = true) { StoreInfo.GetItemByItemId(CurrencyItemId).Take(amount * CurrencyAmount, notify); return 0; }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
	}

	// An app-store product; the market's own price texts are never fetched here, since there is no store.
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency;
		public string MarketCurrencyCode;

		public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
	}

	public abstract class PurchaseType
	{
		public PurchasableVirtualItem AssociatedItem;

		public abstract bool CanAfford();
		public abstract void Buy(string payload);
	}

	// Paid with an amount of another item (a currency, mostly).
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }

		public override bool CanAfford() { return Amount <= 0 || StoreInfo.GetItemByItemId(TargetItemId).GetBalance() >= Amount; }

		public override void Buy(string payload)
		{
			if (!CanAfford())
				throw new InsufficientFundsException(TargetItemId);
			StoreEvents.OnItemPurchaseStarted(AssociatedItem);
			if (Amount > 0)
				StoreInfo.GetItemByItemId(TargetItemId).Take(Amount);
			AssociatedItem.Give(1);
			StoreEvents.OnItemPurchased(AssociatedItem, payload);
		}
	}

	// Paid with real money through the app store's billing (here the stand-in, which answers unpaid).
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }

		// whether the player can pay is the market's to say, at purchase time
		public override bool CanAfford() { return true; }

		public override void Buy(string payload)
		{
			StoreEvents.OnMarketPurchaseStarted(AssociatedItem);
			if (Billing.Purchase(MarketItem.ProductId))
			{
				AssociatedItem.Give(1);
				StoreEvents.OnMarketPurchase(AssociatedItem, payload, new Dictionary<string, string>());
			}
			else
				StoreEvents.OnMarketPurchaseCancelled(AssociatedItem);
		}
	}
}
