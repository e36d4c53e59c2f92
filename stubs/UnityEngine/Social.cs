// Stand-in for Unity's UnityEngine.SocialPlatforms, written for this game's headless build. The game only names the
// namespace; no social platform signs in here.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}
