/// <summary>
/// Panel contract: initialise, report activity, finish, and respond to the back button.
/// </summary>
public interface IPanel
{
	bool IsActive();

	void Finish();

	void Init();

	void OnBackButton();
}
