/*
 * The store's catalogue and prices: the four currencies, the crystal packs, the items, characters
 * and skateboards, the animals and power-ups with their upgrade chains, and the life force
 * capacity upgrades. GetSIOptions builds the store options the purchase module (and through it
 * SIIStoreAssets) is started with; the Get... queries answer the store screens from the same
 * tables, so what a screen shows is what the store charges.
 */
using System.Collections.Generic;
using QUAMEBEX.Data;

/// <summary>
/// A lazily created singleton that holds the store's price tables. Every Get... query indexes a
/// Dictionary directly, so asking for a type that has no entry throws KeyNotFoundException instead
/// of returning a default price.
/// </summary>
public class StorePrices
{
	/// <summary>
	/// What a purchase gives (amount) and what it costs (price in currency). REAL_MONEY prices are
	/// in dollars and go through the app store.
	/// </summary>
	public struct Price
	{
		/// <summary>
		/// For packs, this is how many units the purchase gives. For example,
		/// REINCARNATETOKEN_PACK_2 gives 10 tokens.
		/// </summary>
		public int amount;
		public CurrenciesType currency;
		/// <summary>
		/// A float so that REAL_MONEY prices can carry cents. Callers that use other currencies
		/// cast it to int, which drops any fraction.
		/// </summary>
		public float price;

		public Price(int amount, CurrenciesType currency, float price)
		{
			this.amount = amount;
			this.currency = currency;
			this.price = price;
		}
	}

	public static int StoreVersion = 1;

	/// <summary>
	/// Category names passed to the store items that GetSIOptions builds. Characters and
	/// skateboards get separate categories, so one of each can be equipped.
	/// </summary>
	private const string CharacterCategoryName = "CHARACTER";
	private const string SkateboardCategoryName = "SKATEBOARD";
	private const string AnimalsCategoryName = "ANIMALS";
	private const string PowerUpsCategoryName = "POWERUPS";
	private const string UpgradesCategoryName = "UPGRADES";

	private static StorePrices m_instance = null;

	#region Tables
	/// <summary>
	/// Key: the item bought. The Price's amount is how many single items the purchase adds. For
	/// example, REINCARNATETOKEN_PACK_3 gives 25 REINCARNATETOKEN for 18 PREMIUM.
	/// </summary>
	private Dictionary<ItemType, Price> m_itemPrices = new Dictionary<ItemType, Price>
	{
		{ ItemType.MYSTERYBOX, new Price(1, CurrenciesType.PREMIUM, 5) },
		{ ItemType.DOUBLE_COINS_FOREVER, new Price(1, CurrenciesType.REAL_MONEY, 2.99f) },
		{ ItemType.REINCARNATETOKEN, new Price(1, CurrenciesType.PREMIUM, 1) },
		{ ItemType.REINCARNATETOKEN_PACK_IAP, new Price(50, CurrenciesType.REAL_MONEY, 1.99f) },
		{ ItemType.REINCARNATETOKEN_PACK_1, new Price(3, CurrenciesType.PREMIUM, 3) },
		{ ItemType.REINCARNATETOKEN_PACK_2, new Price(10, CurrenciesType.PREMIUM, 8) },
		{ ItemType.REINCARNATETOKEN_PACK_3, new Price(25, CurrenciesType.PREMIUM, 18) },
		{ ItemType.REINCARNATETOKEN_PACK_4, new Price(60, CurrenciesType.PREMIUM, 40) },
		{ ItemType.STARTERSALE_PACK_IAP, new Price(1, CurrenciesType.REAL_MONEY, 4.99f) },
	};

	/// <summary>
	/// Items in this set are registered as LIFE_TIME in GetSIOptions; every other non-pack item is
	/// SINGLE_USE.
	/// </summary>
	private HashSet<ItemType> m_itemsBuyOnlyOnce = new HashSet<ItemType>
	{
		ItemType.DOUBLE_COINS_FOREVER,
		ItemType.STARTERSALE_PACK_IAP,
	};

	/// <summary>
	/// Skateboards sit in the same table as characters. GetSIOptions splits the two by enum order
	/// at SKATEBOARD_DEFAULT. Entries priced 0 are still registered with the store, at price 0.
	/// </summary>
	private Dictionary<CharacterType, Price> m_characterPrices = new Dictionary<CharacterType, Price>
	{
		{ CharacterType.ROCCO, new Price(1, CurrenciesType.PREMIUM, 0) },
		{ CharacterType.RICCI, new Price(1, CurrenciesType.PREMIUM, 0) },
		{ CharacterType.SKATEBOARD_DEFAULT, new Price(1, CurrenciesType.ICOSA, 0) },
		{ CharacterType.SKATEBOARD_EAGLE, new Price(1, CurrenciesType.ICOSA, 2500) },
		{ CharacterType.SKATEBOARD_FLAME, new Price(1, CurrenciesType.ICOSA, 5000) },
		{ CharacterType.SKATEBOARD_RED, new Price(1, CurrenciesType.OCTA, 2500) },
		{ CharacterType.SKATEBOARD_BLUE, new Price(1, CurrenciesType.TETRA, 2500) },
		{ CharacterType.SKATEBOARD_RAINBOW, new Price(1, CurrenciesType.PREMIUM, 25) },
		{ CharacterType.SKATEBOARD_FIRE, new Price(1, CurrenciesType.PREMIUM, 50) },
		{ CharacterType.SKATEBOARD_SKULL, new Price(1, CurrenciesType.ICOSA, 10000) },
		{ CharacterType.SKATEBOARD_ROCKET, new Price(1, CurrenciesType.PREMIUM, 75) },
		{ CharacterType.SKATEBOARD_ORIGIN, new Price(1, CurrenciesType.PREMIUM, 100) },
	};

	/// <summary>
	/// The Price's currency is what the player pays with. The currency the pack gives is not stored
	/// here; GetCurrencyPackGivenCurrency derives it from the pack type.
	/// </summary>
	private Dictionary<CurrencyPackType, Price> m_currencyPackPrices = new Dictionary<CurrencyPackType, Price>
	{
		{ CurrencyPackType.WARRIOR_CRYSTALS_PACK_1, new Price(1000, CurrenciesType.PREMIUM, 10) },
		{ CurrencyPackType.WARRIOR_CRYSTALS_PACK_2, new Price(5000, CurrenciesType.PREMIUM, 45) },
		{ CurrencyPackType.WARRIOR_CRYSTALS_PACK_3, new Price(12000, CurrenciesType.PREMIUM, 100) },
		{ CurrencyPackType.HEART_CRYSTALS_PACK_1, new Price(1000, CurrenciesType.PREMIUM, 10) },
		{ CurrencyPackType.HEART_CRYSTALS_PACK_2, new Price(5000, CurrenciesType.PREMIUM, 45) },
		{ CurrencyPackType.HEART_CRYSTALS_PACK_3, new Price(12000, CurrenciesType.PREMIUM, 100) },
		{ CurrencyPackType.VISION_CRYSTALS_PACK_1, new Price(1000, CurrenciesType.PREMIUM, 10) },
		{ CurrencyPackType.VISION_CRYSTALS_PACK_2, new Price(5000, CurrenciesType.PREMIUM, 45) },
		{ CurrencyPackType.VISION_CRYSTALS_PACK_3, new Price(12000, CurrenciesType.PREMIUM, 100) },
		{ CurrencyPackType.BLACK_CRYSTALS_PACK_1, new Price(10, CurrenciesType.REAL_MONEY, 0.99f) },
		{ CurrencyPackType.BLACK_CRYSTALS_PACK_2, new Price(55, CurrenciesType.REAL_MONEY, 4.99f) },
		{ CurrencyPackType.BLACK_CRYSTALS_PACK_3, new Price(120, CurrenciesType.REAL_MONEY, 9.99f) },
		{ CurrencyPackType.BLACK_CRYSTALS_PACK_4, new Price(250, CurrenciesType.REAL_MONEY, 19.99f) },
		{ CurrencyPackType.BLACK_CRYSTALS_PACK_5, new Price(650, CurrenciesType.REAL_MONEY, 49.99f) },
	};

	// Upgrade n (1-based) of an animal or power-up costs the n-1 entry.
	private int[] m_animalUpgradePrices = { 500, 1000, 2000, 4000, 8000 };

	/// <summary>
	/// Base price of each buyable power-up. Only these four types appear in the store and in the
	/// power-up queries.
	/// </summary>
	private Dictionary<PowerUpType, Price> m_powerUpPrices = new Dictionary<PowerUpType, Price>
	{
		{ PowerUpType.SHIELD, new Price(1, CurrenciesType.ICOSA, 300) },
		{ PowerUpType.SUPER_START, new Price(1, CurrenciesType.ICOSA, 500) },
		{ PowerUpType.COINMAGNET, new Price(1, CurrenciesType.ICOSA, 200) },
		{ PowerUpType.COINS_MULTIPLIER, new Price(1, CurrenciesType.ICOSA, 400) },
	};

	/// <summary>
	/// Upgrade prices, indexed the same way as m_animalUpgradePrices: level 0 pays 1000 for its
	/// next upgrade, and level 4 pays 20000.
	/// </summary>
	private int[] m_powerUpUpgradePrices = { 1000, 2500, 5000, 10000, 20000 };
	#endregion

	#region Singleton
	public static StorePrices GetInstance()
	{
		if (m_instance == null)
		{
			// The field initializers build every table here, on first use.
			m_instance = new StorePrices();
		}
		return m_instance;
	}
	#endregion

	#region Formatting
	/// <summary>
	/// Turns a Price into display text using the invariant culture, so the digit grouping does not
	/// change with the device locale.
	/// </summary>
	public static string FormatPrice(Price price)
	{
		if (price.currency == CurrenciesType.REAL_MONEY)
		{
			// For example, 4.99 becomes "$4.99".
			return "$" + price.price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		}
		// Non-money prices are cut to an integer and grouped with commas. For example, 12000
		// becomes "12,000".
		return ((int)price.price).ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}
	#endregion

	#region Items
	public Price GetItemTypeBuy(ItemType type)
	{
		return m_itemPrices[type];
	}

	public bool GetItemTypeBuyOnlyOnce(ItemType type)
	{
		return m_itemsBuyOnlyOnce.Contains(type);
	}

	/// <summary>
	/// The item a purchase adds to: a pack of reincarnate tokens gives single tokens.
	/// </summary>
	public static ItemType GetItemTypeSingleItem(ItemType type)
	{
		// GetSIOptions uses this mapping to tell packs from single items: any type that maps to
		// something other than itself is registered as a pack.
		switch (type)
		{
			case ItemType.REINCARNATETOKEN_PACK_IAP:
			case ItemType.REINCARNATETOKEN_PACK_1:
			case ItemType.REINCARNATETOKEN_PACK_2:
			case ItemType.REINCARNATETOKEN_PACK_3:
			case ItemType.REINCARNATETOKEN_PACK_4:
				return ItemType.REINCARNATETOKEN;
			default:
				return type;
		}
	}

	public Price GetCharacterTypeBuy(CharacterType type)
	{
		return m_characterPrices[type];
	}
	#endregion

	#region Currency packs
	public Price GetCurrencyPackTypeBuy(CurrencyPackType type)
	{
		return m_currencyPackPrices[type];
	}

	public static CurrenciesType GetCurrencyPackGivenCurrency(CurrencyPackType type)
	{
		// Integer division groups the pack enum values in tens. Values 0–9 give ICOSA, 10–19 give
		// OCTA, 20–29 give TETRA, and anything higher gives PREMIUM. For example, 13 / 10 = 1, so
		// OCTA.
		switch ((int)type / 10)
		{
			case 0:
				return CurrenciesType.ICOSA;
			case 1:
				return CurrenciesType.OCTA;
			case 2:
				return CurrenciesType.TETRA;
			default:
				return CurrenciesType.PREMIUM;
		}
	}
	#endregion

	#region Animals
	/// <summary>
	/// The next upgrade of the animal when it is at level (0 = not upgraded).
	/// </summary>
	public Price GetAnimalUpgrade(AnimalSpirit animal, int level)
	{
		// The level is clamped into the table. For example, level -2 gives index 0 (price 500),
		// level 2 gives 2000, and level 9 gives index 4 (price 8000). The currency depends on the
		// animal, not on the level.
		int index = System.Math.Min(System.Math.Max(level, 0), m_animalUpgradePrices.Length - 1);
		return new Price(1, GlobalFunctions.ConvertAnimalSpiritToCurrencyType(animal), m_animalUpgradePrices[index]);
	}

	public int GetAnimalUpgradePrice(AnimalSpirit animal, int level)
	{
		return (int)GetAnimalUpgrade(animal, level).price;
	}

	public int GetAnimalMaxLevel(AnimalSpirit animal)
	{
		// The same for every animal: the length of the price table, which is 5.
		return m_animalUpgradePrices.Length;
	}
	#endregion

	#region Power-ups
	public CurrenciesType GetPowerUPCurrency(PowerUpType type)
	{
		return m_powerUpPrices[type].currency;
	}

	public int GetPowerUPPrice(PowerUpType type)
	{
		return (int)m_powerUpPrices[type].price;
	}

	public int GetPowerUPMaxLevel(PowerUpType type)
	{
		return m_powerUpUpgradePrices.Length;
	}

	public CurrenciesType GetPowerUPUpgradeCurrency(PowerUpType type, int level)
	{
		// Gives the currency of the power-up's base price, whatever the level.
		return m_powerUpPrices[type].currency;
	}

	public int GetPowerUPUpgradePrice(PowerUpType type, int level)
	{
		// The level is clamped as in GetAnimalUpgrade. For example, level 3 gives 10000 and level
		// 7 gives 20000.
		int index = System.Math.Min(System.Math.Max(level, 0), m_powerUpUpgradePrices.Length - 1);
		return m_powerUpUpgradePrices[index];
	}
	#endregion

	#region Store options
	/// <summary>
	/// Builds the options the store is started with: every currency, pack and item above.
	/// </summary>
	public SIDataOptions GetSIOptions()
	{
		SIDataOptions options = new SIDataOptions();
		SIPurchaseOptions purchase = options.purchaseOptions;

		// Currencies
		for (CurrenciesType type = CurrenciesType.ICOSA; type < CurrenciesType.REAL_MONEY; type++)
		{
			// Walks the enum from ICOSA up to, but not including, REAL_MONEY, so every currency
			// declared before REAL_MONEY becomes a store currency.
			purchase.AddCurrency(new QUAMEBEXCurrencies(type.ToString(), type.ToString() + " crystals", GlobalFunctions.ConvertGameCurrencyToCurrencyID(type)));
		}

		// Currency packs
		foreach (KeyValuePair<CurrencyPackType, Price> pair in m_currencyPackPrices)
		{
			// Arguments in order: the pack's name, display text such as "5000 crystals", the pack
			// id, the id of the paying currency, the price, the id of the currency given, and the
			// amount given.
			purchase.AddCurrencyPack(new QUAMEBEXCurrenciesPacks(pair.Key.ToString(), pair.Value.amount + " crystals",
				GlobalFunctions.ConvertGameCurrencyToCurrencyPackID(pair.Key), CurrencyId(pair.Value.currency), pair.Value.price,
				GlobalFunctions.ConvertGameCurrencyToCurrencyID(GetCurrencyPackGivenCurrency(pair.Key)), pair.Value.amount));
		}

		// Items
		foreach (KeyValuePair<ItemType, Price> pair in m_itemPrices)
		{
			string itemId = GlobalFunctions.ConvertItemTypeToItemID(pair.Key);
			ItemType single = GetItemTypeSingleItem(pair.Key);
			// Packs point the store at the single item they add. REINCARNATETOKEN_PACK_IAP, for
			// example, is registered as 50 REINCARNATETOKEN for 1.99 real money. REINCARNATETOKEN
			// is also in the table, so it gets its own single-item entry.
			if (single != pair.Key)
			{
				purchase.AddPurchasableItem(new QUAMEBEXPurchasableItemPack(pair.Key.ToString(), pair.Value.amount + " " + single.ToString(), itemId,
					GlobalFunctions.ConvertItemTypeToItemID(single), pair.Value.amount, CurrencyId(pair.Value.currency), pair.Value.price,
					QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.SINGLE_USE));
			}
			else
			{
				QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType itemType = GetItemTypeBuyOnlyOnce(pair.Key) ?
					QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.LIFE_TIME : QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.SINGLE_USE;
				purchase.AddPurchasableItem(new QUAMEBEXPurchasableItem(pair.Key.ToString(), pair.Key.ToString(), itemId, CurrencyId(pair.Value.currency), pair.Value.price, itemType));
			}
		}

		// Paths
		for (MapType map = MapType.HEART; map < MapType.COUNT; map++)
		{
			// Every map from HEART up to, but not including, COUNT becomes a LIFE_TIME item for 50
			// PREMIUM. This price is set here, not in a table.
			purchase.AddPurchasableItem(new QUAMEBEXPurchasableItem(map.ToString() + " path", map.ToString() + " path", GlobalFunctions.ConvertMapTypeToMapID(map),
				CurrencyId(CurrenciesType.PREMIUM), 50, QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.LIFE_TIME));
		}

		// Characters and skateboards, one of each category equipped at a time
		foreach (KeyValuePair<CharacterType, Price> pair in m_characterPrices)
		{
			// This relies on enum order: any type declared before SKATEBOARD_DEFAULT, such as
			// ROCCO, goes to CHARACTER, and the rest go to SKATEBOARD.
			string category = pair.Key < CharacterType.SKATEBOARD_DEFAULT ? CharacterCategoryName : SkateboardCategoryName;
			purchase.AddPurchasableItem(new QUAMEBEXPurchasableEquippableItem(pair.Key.ToString(), pair.Key.ToString(), GlobalFunctions.ConvertCharacterTypeToCharacterID(pair.Key),
				CurrencyId(pair.Value.currency), pair.Value.price, QUAMEBEXPurchasableEquippableItem.QUAMEBEXPurchaseEquippableType.CATEGORY, category));
		}

		// Animals (unlocked by level rewards) and their upgrades
		for (AnimalSpirit animal = AnimalSpirit.BUFFALO; animal < AnimalSpirit.COUNT; animal++)
		{
			string animalId = GlobalFunctions.ConvertAnimalSpiritToAnimalID(animal);
			// The animal itself is listed at price 0 in its own currency as a LIFE_TIME item.
			purchase.AddPurchasableItem(new QUAMEBEXPurchasableItem(animal.ToString(), animal.ToString(), animalId,
				CurrencyId(GlobalFunctions.ConvertAnimalSpiritToCurrencyType(animal)), 0, QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.LIFE_TIME, AnimalsCategoryName));

			// Upgrade level n is priced by GetAnimalUpgrade(n - 1). Level 1 costs 500 and level 5
			// costs 8000. The previous and next ids are always computed, and AddUpgrade drops the
			// ones that fall outside the chain.
			for (int level = 1; level <= GetAnimalMaxLevel(animal); level++)
			{
				Price price = GetAnimalUpgrade(animal, level - 1);
				AddUpgrade(purchase, animalId, level, GetAnimalMaxLevel(animal), GlobalFunctions.ConvertAnimalToUpgradeID((int)animal, level),
					GlobalFunctions.ConvertAnimalToUpgradeID((int)animal, level - 1), GlobalFunctions.ConvertAnimalToUpgradeID((int)animal, level + 1), price.currency, price.price);
			}
		}

		// Power-ups and their upgrades
		foreach (KeyValuePair<PowerUpType, Price> pair in m_powerUpPrices)
		{
			string powerUpId = GlobalFunctions.ConvertPowerUpToPowerUpID(pair.Key);
			purchase.AddPurchasableItem(new QUAMEBEXPurchasableItem(pair.Key.ToString(), pair.Key.ToString(), powerUpId,
				CurrencyId(pair.Value.currency), pair.Value.price, QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.SINGLE_USE, PowerUpsCategoryName));

			// Same chain shape as the animals, with base-price currency: level 1 costs 1000 and
			// level 5 costs 20000.
			for (int level = 1; level <= GetPowerUPMaxLevel(pair.Key); level++)
			{
				AddUpgrade(purchase, powerUpId, level, GetPowerUPMaxLevel(pair.Key), GlobalFunctions.ConvertPowerUpToUpgradeID((int)pair.Key, level),
					GlobalFunctions.ConvertPowerUpToUpgradeID((int)pair.Key, level - 1), GlobalFunctions.ConvertPowerUpToUpgradeID((int)pair.Key, level + 1),
					GetPowerUPUpgradeCurrency(pair.Key, level - 1), GetPowerUPUpgradePrice(pair.Key, level - 1));
			}
		}

		// Life force capacity upgrades
		foreach (LifeForceUpgrade upgrade in LifeForce.GetInstance().Upgrades)
		{
			// Capacity, currency and price come from the upgrades that LifeForce lists, so this
			// loop adds as many items as LifeForce has upgrades.
			purchase.AddPurchasableItem(new QUAMEBEXPurchasableItem("Life force " + upgrade.capacity, "Life force capacity " + upgrade.capacity,
				LifeForce.ConvertLifeForceUpgradeToStoreId(upgrade), CurrencyId(upgrade.currency), upgrade.price, QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.LIFE_TIME));
		}

		return options;
	}

	private static void AddUpgrade(SIPurchaseOptions purchase, string originalId, int level, int maxLevel, string itemId, string previousId, string nextId, CurrenciesType currency, float price)
	{
		// The chain links are cut at its ends. With maxLevel 5, level 1 gets no previous id and
		// level 5 gets no next id, while levels 2–4 keep both. The display name reads like
		// "<originalId> level 3".
		purchase.AddPurchasableItem(new QUAMEBEXPurchasableUpgradeItem(itemId, originalId + " level " + level, itemId, CurrencyId(currency), price, originalId,
			level > 1 ? previousId : null, level < maxLevel ? nextId : null, UpgradesCategoryName));
	}

	/// <summary>
	/// The store id of the currency that pays; null (real money) for REAL_MONEY.
	/// </summary>
	private static string CurrencyId(CurrenciesType currency)
	{
		return GlobalFunctions.ConvertGameCurrencyToCurrencyID(currency);
	}
	#endregion
}
