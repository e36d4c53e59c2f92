using Soomla.Store;

namespace QUAMEBEX.Data {

		public class QUAMEBEXPurchasableEquippableItem : QUAMEBEXPurchasableItem {
			public enum QUAMEBEXPurchaseEquippableType : int {
				LOCAL = 0,					//equippable item only valid on the game object that purchased it	
				CATEGORY,					//It enables the necessity to have multiple equippable virtual items in the same category in an inventory and to equip only one of the group at a time
				GLOBAL,						// absolute equippable item
				COUNT						// the number of available purchase methods
			};

			public QUAMEBEXPurchaseEquippableType purchaseEquippableType { get { return m_equippableType; } }					// which kind of puscahsable item is this instance of the class

			private QUAMEBEXPurchaseEquippableType m_equippableType;												// which kind of puscahsable item is this instance of the class
		
		public QUAMEBEXPurchasableEquippableItem(string name, 
		                                    string description,
		                                    string itemId,
		                                    string currencyId,
		                                    float price,
				                   			 QUAMEBEXPurchaseEquippableType equippableItem,							// the kind of equippable can be either LOCAL, GLOBAL or CATEGORY. Default is local
						 	  	  			 string cat = null) : base(name, description, itemId, currencyId, price, QUAMEBEXPurchasebleItemType.EQUIPPABLE, cat){
			m_equippableType	= equippableItem;
		}
	}
}
