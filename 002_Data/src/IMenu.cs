/// <summary>
/// Fetches a menu by its type, limited to subclasses of newMenuScript.
/// </summary>
public interface IMenu
{
	T GetMenu<T>() where T : newMenuScript;
}
