/// <summary>
/// The request a friend row answers (empty when the row just picks a friend).
/// </summary>
public class RequestInfo
{
	public string IdRequest;
	public string Petition;
}
