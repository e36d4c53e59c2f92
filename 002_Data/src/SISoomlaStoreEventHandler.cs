/*
 * Connects nineteen Soomla Store events to instance methods of one handler class in the
 * constructor, and unhooks the same methods in the finalizer. The events cover purchases and their
 * start and cancellation, refunds, equipping and upgrades, billing support, balance changes,
 * restores, store initialization, and the billing service starting and stopping. Each handler's
 * parameter list mirrors its event's delegate, and its body is gated by the static verbose flag.
 * Subscription is per instance, so every live instance receives every store event.
 */
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// Shares the SISoomlaEventHandler base with the LevelUp handler.
/// </summary>
public class SISoomlaStoreEventHandler : SISoomlaEventHandler {

	public static bool verbose = false;

	/// <summary>
	/// This constructor does not chain to base() explicitly, but C# still runs the parameterless
	/// base constructor before this body.
	/// </summary>
	public SISoomlaStoreEventHandler() {

		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		// The event is spelled OnGoodUnEquipped and the handler onGoodUnequipped, which differ
		// only in letter case, so search for both spellings when tracing it.
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		// This is the only handler here whose name starts with a capital O, and the finalizer must
		// remove it under that same name.
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
	}
	
	/// <summary>
	/// Mirrors the constructor's list line for line, so an event added above needs its -= here as
	/// well, or its delegate stays registered on the static event.
	/// </summary>
	~SISoomlaStoreEventHandler() {
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnMarketRefund -= onMarketRefund;
		StoreEvents.OnItemPurchased -= onItemPurchased;
		StoreEvents.OnGoodEquipped -= onGoodEquipped;
		StoreEvents.OnGoodUnEquipped -= onGoodUnequipped;
		StoreEvents.OnGoodUpgrade -= onGoodUpgrade;
		StoreEvents.OnBillingSupported -= onBillingSupported;
		StoreEvents.OnBillingNotSupported -= onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted -= onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted -= onItemPurchaseStarted;
		StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
		StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted -= onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted -= onIabServiceStarted;
		StoreEvents.OnIabServiceStopped -= onIabServiceStopped;
	}

	/**
	 * Implement event handlers
	 */
	
	public void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload) { 
		if (verbose) {
		}
	}
	
	public void onMarketRefund(PurchasableVirtualItem pvi) { 
		if (verbose) {
		}
	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) { 
		if (verbose) {
		}
	}

	public void onGoodEquipped(EquippableVG good) { 
		if (verbose) {
		}
	}

	public void onGoodUnequipped(EquippableVG good) { 
		if (verbose) {
		}
	}

	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) { 
		// Receives the good and its current upgrade as two separate arguments.
		if (verbose) {
		}
	}

	public void onBillingSupported() { 
		if (verbose) {
		}
	}

	public void onBillingNotSupported() { 
		if (verbose) {
		}
	}

	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) { 
		if (verbose) {
		}
	}

	public void onItemPurchaseStarted(PurchasableVirtualItem pvi) { 
		if (verbose) {
		}
	}

	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) { 
		if (verbose) {
		}
	}

	public void OnUnexpectedStoreError(int errorCode) {
		// The error code arrives as a plain int, and nothing in this class interprets it.
		if (verbose) {
		}
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) { 
		if (verbose) {
		}
	}

	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) { 
		if (verbose) {
		}
	}

	public void onRestoreTransactionsStarted() { 
		if (verbose) {
		}
	}

	public void onRestoreTransactionsFinished(bool success) { 
		if (verbose) {
		}
	}

	public void onSoomlaStoreInitialized() { 
		if (verbose) {
		}
	}
	
	public void onIabServiceStarted() { 
		if (verbose) {
		}
	}
	
	public void onIabServiceStopped() { 
		if (verbose) {
		}
	}
}
