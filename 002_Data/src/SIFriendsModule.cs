/*
 * A module whose PostToFeed logs an error and returns when the auth module reports no Facebook
 * login.
 */
using UnityEngine;

using Soomla.Profile;
using Facebook.Unity;

public class SIFriendsModule : SIModule
{
	public SIFriendsModule()
	{

	}
	
	public void Init ()
	{
	}

	public void PostToFeed ()
	{
        if (!SIGManager.authModule.IsFacebookLogged())
        {
			
			Debug.LogError("Attempt to call FB.Feed() without facebook logged.");

            return;
        }
	}
}
