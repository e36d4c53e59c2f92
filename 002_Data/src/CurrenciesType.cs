/// <summary>
/// Five currency kinds numbered 0 to 4; ICOSA is the default value.
/// </summary>
public enum CurrenciesType
{
	ICOSA,
	OCTA,
	TETRA,
	PREMIUM,
	REAL_MONEY
}
