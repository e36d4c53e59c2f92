/*
 * Collects the currencies, currency packs and purchasable items offered in the game, each in its
 * own list; each Add method refuses an object already in its list and returns whether it was
 * added.
 */
using System.Collections.Generic;

namespace QUAMEBEX.Data {
	public class SIPurchaseOptions : SIModuleOptions {
		private List<QUAMEBEXCurrencies>             m_currencies;		// the avaiable purchasable currencies in the game
		private List<QUAMEBEXCurrenciesPacks>        m_currenciesPack;	// the avaibale purchasable currency packs in the game
		private List<QUAMEBEXPurchasableItem>        m_purchasableItem;	// the available purchasabel items in the game

		/// <summary>
		/// The three lists start empty, so the getters return empty lists rather than null before
		/// anything is added.
		/// </summary>
		public SIPurchaseOptions() {
			m_currencies = new List<QUAMEBEXCurrencies> ();
			m_currenciesPack = new List<QUAMEBEXCurrenciesPacks> ();
			m_purchasableItem = new List<QUAMEBEXPurchasableItem> ();
		}

		public bool AddCurrency(QUAMEBEXCurrencies currency) {
			if (m_currencies.Contains (currency))
				return false;
			m_currencies.Add (currency);
			return true;
		}

		public bool AddCurrencyPack(QUAMEBEXCurrenciesPacks pack){
			if (m_currenciesPack.Contains (pack))
				return false;
			m_currenciesPack.Add (pack);
			return true;
		}

		public bool AddPurchasableItem(QUAMEBEXPurchasableItem item) {
			if (m_purchasableItem.Contains (item))
				return false;
			m_purchasableItem.Add (item);
			return true;
		}

		/// <summary>
		/// Each getter returns the stored list itself, so changes made by callers alter these
		/// options.
		/// </summary>
		public List<QUAMEBEXCurrencies> GetCurrencies() {
			return m_currencies;
		}

		public List<QUAMEBEXCurrenciesPacks> GetCurrenciesPack() {
			return m_currenciesPack;
		}

		public List<QUAMEBEXPurchasableItem> GetPurchasableItems() {
			return m_purchasableItem;
		}
	}
}
