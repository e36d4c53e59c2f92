using Soomla.Store;

namespace QUAMEBEX.Data {
	public class QUAMEBEXPurchasableUpgradeItem : QUAMEBEXPurchasableItem
	{
		public string OriginalObjectID		{get{return m_originalObjectID;}}			// the item that is upgraded
		public string previousID	{get{return m_previousID;}}						// preivous level of the items needed 
		public string nextID		{get{return m_nextID;}}							// the next level of the item 

		private string m_originalObjectID;												// the item that is upgraded
		private string m_previousID;													// preivous level of the items needed 
		private string m_nextID;														// the next level of the item 

		public QUAMEBEXPurchasableUpgradeItem(string name, 
		                                 string description, 
		                                 string itemId, 
		                                 string currencyId, 
		                                 float price,
		                                 string originalId,
		                                 string previousId,
		                                 string nextId,
		                                 string cat = null) : base(name, description, itemId, currencyId, price, QUAMEBEXPurchasebleItemType.UPGRADE, cat)
		{
			m_originalObjectID		= originalId;
			m_previousID			= previousId;
			m_nextID				= nextId;
		}
	}
}
