using Soomla.Store;

namespace QUAMEBEX.Data {
	public class QUAMEBEXPurchasableItemPack : QUAMEBEXPurchasableItem {
		public string originalItemId							{get{return m_originalItemId;}	}				// the item id for the original (this is what user gets)
		
		private string m_originalItemId;											// the item id for the original (this is what user gets)
		
		public QUAMEBEXPurchasableItemPack(string name, 
	                        string description, 
	                        string itemId,
	                        string originalItemId,
	                        int amt,
	                        string currencyId, 
	                        float price,
	                        QUAMEBEXPurchasableItem.QUAMEBEXPurchasebleItemType type,
	                        string cat = null) : base(name, description, itemId, currencyId, price, type, cat)
	{
			m_originalItemId	= originalItemId;		// by default the purchased item will be equal to the original item
			m_amount			= amt;
	}
	}
}
