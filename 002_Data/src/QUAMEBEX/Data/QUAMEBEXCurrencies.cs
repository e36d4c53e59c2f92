/*
 * Currency catalog entry that adds no fields or behaviour of its own.
 */
namespace QUAMEBEX.Data
{
	public class QUAMEBEXCurrencies : QUAMEBEXDataItem
	{
		/// <summary>
		/// Passes all three arguments unchanged to the base constructor.
		/// </summary>
		public QUAMEBEXCurrencies (string name, string description, string itemId) : base (name, description, itemId)
		{
		}
	}
}
