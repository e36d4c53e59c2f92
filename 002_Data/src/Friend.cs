using UnityEngine;

/// <summary>
/// A Facebook friend and, once FacebookHelper.FillFriendPhotoTextures has run, their photo.
/// </summary>
public class Friend
{
	public class FacebookUser
	{
		public string Id;
		public string Name;
	}

	public FacebookUser User;
	public Texture2D Photo;

	public Friend(string id, string name)
	{
		User = new FacebookUser();
		User.Id = id;
		User.Name = name;
	}
}
