/// <summary>
/// A life force request received from a friend: asking for life force, or sending it.
/// </summary>
public class Request
{
	public string Id;
	public Friend From;
	public string Petition;
	public string Message;
}
