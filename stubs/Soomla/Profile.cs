// Stand-in for the Soomla profile plug-in (social sign-in), written for this game's headless build from the game's
// callers (SIAuthModule, SISyncModule, SettingsFacebookButton, GameSyncManager, QUAMEBEXDataContact). A sign-in stand-in:
// a log-in to Facebook signs in the local player (LocalPlayer.cs: GAME_PLAYER_ID, GAME_PLAYER_NAME) for this launch,
// through the Facebook stand-in's access token, and raises the started and finished events; the contacts are what the
// stand-in holds: no friends, one page.
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace Soomla.Profile
{
	public enum Provider { FACEBOOK }

	public class UserProfile
	{
		public Provider Provider;
		public string ProfileId;
		public string FirstName;
		public string LastName;
	}

	public class SocialPageData<T>
	{
		public List<T> PageData = new List<T>();
		public int PageNumber;
		public bool HasMore;
	}

	// the game only adds and removes handlers
	public static class ProfileEvents
	{
		public static Action OnSoomlaProfileInitialized;
		public static Action<Provider, bool, string> OnLoginStarted;
		public static Action<UserProfile, bool, string> OnLoginFinished;
		public static Action<Provider, bool, string> OnLoginCancelled;
		public static Action<Provider, string, bool, string> OnLoginFailed;
		public static Action<Provider> OnLogoutStarted;
		public static Action<Provider> OnLogoutFinished;
		public static Action<Provider, string> OnLogoutFailed;
		public static Action<Provider, SocialPageData<UserProfile>, string> OnGetContactsFinished;
	}

	public static class SoomlaProfile
	{
		public static void Initialize() { ProfileEvents.OnSoomlaProfileInitialized?.Invoke(); }

		public static void Login(Provider provider)
		{
			ProfileEvents.OnLoginStarted?.Invoke(provider, false, string.Empty);
			AccessToken.CurrentAccessToken = new AccessToken { UserId = LocalPlayer.Id, TokenString = LocalPlayer.Id };
			Debug.Log("Profile: " + LocalPlayer.Name + " (" + LocalPlayer.Id + ") logged in to " + provider);
			ProfileEvents.OnLoginFinished?.Invoke(GetStoredUserProfile(provider), false, string.Empty);
		}

		public static void Logout(Provider provider)
		{
			ProfileEvents.OnLogoutStarted?.Invoke(provider);
			AccessToken.CurrentAccessToken = null;
			ProfileEvents.OnLogoutFinished?.Invoke(provider);
		}

		public static bool IsLoggedIn(Provider provider) { return FB.IsLoggedIn; }

		// the logged-in player's profile, null when signed out
		public static UserProfile GetStoredUserProfile(Provider provider)
		{
			if (!FB.IsLoggedIn)
				return null;
			string[] name = LocalPlayer.Name.Split(new[] { ' ' }, 2);
			return new UserProfile { Provider = provider, ProfileId = AccessToken.CurrentAccessToken.UserId, FirstName = name[0], LastName = name.Length > 1 ? name[1] : string.Empty };
		}

		// the player's friends: none here, so one empty page
		public static void GetContacts(Provider provider, bool fromStart = false)
		{
			if (!FB.IsLoggedIn)
				Debug.LogWarning("Profile: no contacts on " + provider + ", not logged in");
			else
				ProfileEvents.OnGetContactsFinished?.Invoke(provider, new SocialPageData<UserProfile> { PageNumber = 1 }, string.Empty);
		}
	}
}
