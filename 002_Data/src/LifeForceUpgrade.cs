/// <summary>
/// One capacity upgrade of the life force: buying it (for price in currency) raises the life force
/// capacity to capacity.
/// </summary>
public class LifeForceUpgrade
{
	public CurrenciesType currency;
	public int capacity;
	public int price;

	public LifeForceUpgrade(CurrenciesType currency, int capacity, int price)
	{
		this.currency = currency;
		this.capacity = capacity;
		this.price = price;
	}
}
