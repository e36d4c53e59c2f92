/*
 * Converts the game's purchase options into the Soomla store catalogue. Each getter reads a list
 * from the SIPurchaseOptions held in m_options and builds the matching Soomla objects in the same
 * order. The options must be assigned through the write-only options property before any getter
 * except GetVersion runs, because those getters dereference m_options directly. GetGoods and
 * GetCurrencyPacks share GetPurchaseType to choose between real-money pricing and virtual-currency
 * pricing. GetCategories groups the same purchasable items by their category string.
 * SIInapPurchaseModule.Init builds this object with an object initializer and passes it to
 * SoomlaStore.Initialize.
 */
using System.Collections.Generic;
using System;

using Soomla.Store;

namespace QUAMEBEX.Data
{
    public class SIIStoreAssets : IStoreAssets
    {
        /// <summary>
        /// Backs both the version property and GetVersion, so setting one changes what the other
        /// returns; it starts at 0.
        /// </summary>
        int m_version = 0;

        /// <summary>
        /// Stays null until the options setter runs, and every catalogue getter reads through it.
        /// </summary>
        SIPurchaseOptions m_options = null;

        public SIIStoreAssets()
        {
        }

        #region Getters/Setters Implementation

        public int version
        {
            get
            {
                return m_version;
            }

            set
            {
                m_version = value;
            }
        }

        /// <summary>
        /// The property is write-only, so the options can be supplied but not read back through
        /// this type.
        /// </summary>
        public SIPurchaseOptions options
        {
            set
            {
                m_options = value;
            }
        }

        #endregion

        #region Get Methods Implementation

        /// <inheritdoc/>
        public int GetVersion()
        {
            return m_version;
        }

        /// <inheritdoc/>
        public VirtualCurrency[] GetCurrencies()
        {
            List<QUAMEBEXCurrencies> currencies = m_options.GetCurrencies();
            // The result array is the same size as the source list, so an empty list gives an
            // empty array rather than null.
            VirtualCurrency[] localCurrencies = new VirtualCurrency[currencies.Count];
            for (int i = 0; i < currencies.Count; i++)
                localCurrencies[i] = new VirtualCurrency( currencies[i].name, currencies[i].description, currencies[i].itemId);

            return localCurrencies;
        }

        /// <inheritdoc/>
        public VirtualGood[] GetGoods()
        {
            List<QUAMEBEXPurchasableItem> goods = m_options.GetPurchasableItems();
            VirtualGood[] localGoods = new VirtualGood[goods.Count];

            for ( int i = 0; i < goods.Count; i++ )
            {
                // The purchase type is worked out once, before the type branches, and every kind
                // of good below uses it.
                PurchaseType purchase = GetPurchaseType ( goods[i] );
                
                if( goods[i].type == QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.SINGLE_USE)
				{
                    // A single-use item with an amount above 1 becomes a pack of its original
                    // item. For example, amount 5 gives a SingleUsePackVG of 5 units of
                    // originalItemId, while amount 1 or 0 falls through to a plain SingleUseVG.
                    // The cast requires the list entry to be a QUAMEBEXPurchasableItemPack
                    // instance.
                    if (goods[i].amount > 1)
                    {
                        QUAMEBEXPurchasableItemPack pack = (QUAMEBEXPurchasableItemPack)goods[i];
                        localGoods[i] = new SingleUsePackVG(pack.originalItemId, pack.amount, pack.name, pack.description, pack.itemId, purchase);
                    }
                    else
                    {
                        localGoods[i] = new SingleUseVG(goods[i].name, goods[i].description, goods[i].itemId, purchase);
                    }
                }
                else if (goods[i].type == QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.LIFE_TIME)
                {
                    localGoods[i] = new LifetimeVG(goods[i].name, goods[i].description, goods[i].itemId, purchase);
                }
                else if (goods[i].type == QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.EQUIPPABLE)
                {
                    // The EQUIPPABLE type requires the entry to be a
                    // QUAMEBEXPurchasableEquippableItem, or the cast throws InvalidCastException.
                    QUAMEBEXPurchasableEquippableItem equippableItem = (QUAMEBEXPurchasableEquippableItem)goods[i];

                    // LOCAL is the starting value, so any equippable type other than CATEGORY or
                    // GLOBAL keeps the LOCAL model.
                    EquippableVG.EquippingModel equippingModel = EquippableVG.EquippingModel.LOCAL;

                    switch ( equippableItem.purchaseEquippableType )
                    {
                        case QUAMEBEXPurchasableEquippableItem.QUAMEBEXPurchaseEquippableType.CATEGORY:
                            equippingModel = EquippableVG.EquippingModel.CATEGORY;
                            break;

                        case QUAMEBEXPurchasableEquippableItem.QUAMEBEXPurchaseEquippableType.GLOBAL:
                            equippingModel = EquippableVG.EquippingModel.GLOBAL;
                            break;

                        default:
                        break;
                    }

                    localGoods[i] = new EquippableVG( equippingModel, equippableItem.name, 
                        equippableItem.description, 
                        equippableItem.itemId,
                        purchase);
                }
                else if (goods[i].type == QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType.UPGRADE)
                {
                    QUAMEBEXPurchasableUpgradeItem upgradeItem = (QUAMEBEXPurchasableUpgradeItem)goods[i];

                    // Upgrades are linked into a chain through nextID and previousID, attached to
                    // the good named by OriginalObjectID.
                    localGoods[i] = new UpgradeVG( upgradeItem.OriginalObjectID, upgradeItem.nextID, upgradeItem.previousID, upgradeItem.name, upgradeItem.description, upgradeItem.itemId, purchase );
                }
                else
                {
                    // Any unrecognised item type is treated as a plain single-use good.
                    localGoods[i] = new SingleUseVG(goods[i].name, goods[i].description, goods[i].itemId, purchase);
                }
            }

            return localGoods;
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            List<QUAMEBEXCurrenciesPacks> currNacks = m_options.GetCurrenciesPack();
            VirtualCurrencyPack[] localCurrNacks = new VirtualCurrencyPack[currNacks.Count];

            for (int i = 0; i < currNacks.Count; i++)
            {
                // Each pack grants amount units of the currency named by CurrencyPacked, priced
                // through the same GetPurchaseType rule as goods.
                localCurrNacks[i] = new VirtualCurrencyPack(currNacks[i].name,
                                                            currNacks[i].description,
                                                            currNacks[i].itemId,
                                                            currNacks[i].amount,
                                                            currNacks[i].CurrencyPacked,
                                                            GetPurchaseType(currNacks[i]));
            }

            return localCurrNacks;
        }

        /// <inheritdoc/>
        public VirtualCategory[] GetCategories()
        {
            List<QUAMEBEXPurchasableItem> goods = m_options.GetPurchasableItems();
            List<string> categories = new List<string>();

            // Collects distinct category names in first-seen order. For example, items tagged
            // "hats", "shoes", "hats" give the list ["hats", "shoes"].
            foreach (QUAMEBEXPurchasableItem good in goods)
            {
                if (!categories.Contains(good.category))
                {
                    categories.Add(good.category);
                }
            }

            VirtualCategory[] localCategories = new VirtualCategory[categories.Count];

            for (int i = 0; i < categories.Count; i++)
            {
                List <string> itemIds = new List<string>();

                // A second pass over all goods gathers each category's item ids in list order, so
                // "hats" from the example above gets two ids.
                foreach (QUAMEBEXPurchasableItem good in goods)
                {
                    if (good.category == categories[i])
                    {
                        itemIds.Add(good.itemId);
                    }
                }

                localCategories[i] = new VirtualCategory
               (categories[i],
                itemIds);
            }

            return localCategories;
        }

        /// <inheritdoc/>
        public LifetimeVG[] GetNonConsumableItems()
        {
            // This always returns an empty array. LIFE_TIME items are still delivered as
            // LifetimeVG through GetGoods.
            return new LifetimeVG[0];
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Private helper method that provides a PurchaseWithMarket for items bought with real money,
        /// or a PurchaseWithVirtualItem for items bought with a currency.
        /// </summary>
        /// <param name="item">The store item to build the purchase type for.</param>
        private PurchaseType GetPurchaseType(QUAMEBEXStoreItem item)
        {
            PurchaseType value;
            // WITH_REAL_MONEY maps to a market purchase keyed by the item's own id. Every other
            // value, including unrecognised ones, maps to a cost in the item's currencyID. The int
            // cast drops any fractional part of the price, so a price of 2.9 would cost 2 units.
            switch (item.purchaseType)
            {
                case QUAMEBEXStoreItem.QUAMEBEXPurchaseType.WITH_REAL_MONEY:
                    value = new PurchaseWithMarket(item.itemId, (double)item.price);
                    break;

                case QUAMEBEXStoreItem.QUAMEBEXPurchaseType.WITH_CURRENCY:
                default:
                    value = new PurchaseWithVirtualItem(item.currencyID, (int)item.price);
                    break;
            }

            return value;
        }

        #endregion
    }
}
