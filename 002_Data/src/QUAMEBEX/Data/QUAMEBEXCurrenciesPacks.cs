using Soomla.Store;

namespace QUAMEBEX.Data {
	public class QUAMEBEXCurrenciesPacks : QUAMEBEXStoreItem {
	
			public int amount { 	get{return m_amount;}
									set{m_amount = value;}}			// how much currency in the package		
			public string CurrencyPacked { 	get{return m_currencyPacked;}
											set{m_currencyPacked = value;}}	// what is the package currency
			
			private string m_currencyPacked;						// what is the package currency
			private int m_amount;									// how much currency in the package	
			
			public QUAMEBEXCurrenciesPacks(string name, 
			                  string description, 
			                  string itemId, 
			                  string currencyId, 
			                  float price,
			                  string currencyPacked,
			                  int amount) : base(name, description, itemId, currencyId, price)
			{
					m_currencyPacked	= currencyPacked;
					m_amount			= amount;
			}
	}
}
