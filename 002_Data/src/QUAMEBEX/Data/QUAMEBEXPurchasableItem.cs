using Soomla.Store;

namespace QUAMEBEX.Data {
	/// <summary>
	/// A Purchablebel SOOMLA Virtual Item
	/// </summary>
	public class QUAMEBEXPurchasableItem : QUAMEBEXStoreItem {

		public enum QUAMEBEXPurchasebleItemType : int {	
			SINGLE_USE = 0,				//single used item, such as health kit
			LIFE_TIME,					//item can be purchased only once, permanent item
			EQUIPPABLE,					//item can be purchased multiple times and equipped to a single game object
			UPGRADE,					//item can be purchased multiple times but only one of a group can be used at a one time
			COUNT						// the number of available purchase methods
		};
		
		public QUAMEBEXPurchasebleItemType type { get { return m_type; } }					// which kind of puscahsable item is this instance of the class
		public string category { get { return m_category; } }							// returns the category associated to the item ( NULL if item is not associated to any category )
		public int amount { get {return m_amount;} set {m_amount = value;} }			// how many of these do we puscahse with the item?

		protected QUAMEBEXPurchasebleItemType				m_type;				// which kind of puscahsable item is this instance of the class
		protected string								m_category;			// category to which the item belongs
		protected int									m_amount;			// how many of these do we puscahse with the item?



		private static string							default_category	= "General";

		public QUAMEBEXPurchasableItem(string name, 
		                          string description, 
		                          string itemId, 
		                          string currencyId, 
		                          float price,
		                          QUAMEBEXPurchasebleItemType type,
						 	  	  string cat = null) : base(name, description, itemId, currencyId, price)
		{

			m_type				= type;
			// store the category if there is one, otherwise use a default category
			m_category			= string.IsNullOrEmpty(cat)?default_category:cat;
			m_amount			= 1;
		}
	}
}
