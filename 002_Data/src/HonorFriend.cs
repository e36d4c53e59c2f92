/// <summary>
/// A friend whose pending request can be honored.
/// </summary>
public class HonorFriend
{
	public Friend Friend;
	public string Id_Request;
	public string Petition;
}
