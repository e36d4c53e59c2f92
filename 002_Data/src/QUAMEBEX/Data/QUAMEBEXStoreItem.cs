using Soomla.Store;

namespace QUAMEBEX.Data {
	public abstract class QUAMEBEXStoreItem : QUAMEBEXDataItem {

			public enum QUAMEBEXPurchaseType : int {	
				WITH_CURRENCY = 0,			//the virtual item will be purchase only using a virtual currency
				WITH_REAL_MONEY,			//the virtual item will be purchase only using real money
				COUNT						// the number of available purchase methods
			};

			public QUAMEBEXPurchaseType purchaseType						{get{return m_purchaseType;}}		// the purchase type ( with real money or with virtual currency )
			public string currencyID								{get{return m_currencyId;}}			// if the item is purchased with fake money, indicated which kind of currency is needed to purchase the store item
			public float price										{	get{return m_price;}
																		set{m_price = value;}
																}								// if this item can be puscahsed with fake money, indicate the price for this item
			private QUAMEBEXPurchaseType								m_purchaseType;							// the purchase type ( with real money or with virtual currency )
			protected string									m_currencyId;							// if the item is purchased with fake money, indicated which kind of currency is needed to purchase the store item
			protected float										m_price;								// if this item can be puscahsed with fake money, indicate the price for this item



			public QUAMEBEXStoreItem(string name, string description, string itemId, string currencyId, float price) : base(name, description, itemId)
			{
				m_purchaseType	= currencyId == null?QUAMEBEXPurchaseType.WITH_REAL_MONEY:QUAMEBEXPurchaseType.WITH_CURRENCY;
				m_currencyId	= currencyId;
				m_price			= price;
			}
	}
}
