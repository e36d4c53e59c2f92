/// <summary>
/// Two-call contract, Init and UpdateBalances, neither taking arguments nor returning anything.
/// </summary>
public interface SILocalStoreInfo
{
	void UpdateBalances();

	void Init();
}
