using Soomla.Store;

namespace QUAMEBEX.Data {
	public abstract class QUAMEBEXDataItem {
			public string name								{get{return m_name;}}						// name of the item	
			public string description						{get{return m_description;}}				// short description of the item		
			public string itemId							{get{return m_itemId;}}						// the reference for the item

			protected string m_name;									// name of the item
			protected string m_description;								// short description of the item
			protected string m_itemId;									// the reference for the item

			public QUAMEBEXDataItem(string name, string description, string itemId)
			{
				m_name			= name;
				m_description	= description;
				m_itemId		= itemId;
		}
	}
}
