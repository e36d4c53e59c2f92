// Stand-in for the Soomla profile plug-in (social sign-in), written for this game's headless build from the game's
// callers (SIAuthModule, SISyncModule, SettingsFacebookButton, QUAMEBEXDataContact). A sign-in stand-in: there is no
// social network here, so nobody ever logs in; a log-in answers cancelled and there are no contacts.
using System;
using System.Collections.Generic;
using UnityEngine;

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

	public static class ProfileEvents
	{
		public static Action OnSoomlaProfileInitialized = delegate { };
		public static Action<Provider, bool, string> OnLoginStarted = delegate { };
		public static Action<UserProfile, bool, string> OnLoginFinished = delegate { };
		public static Action<Provider, bool, string> OnLoginCancelled = delegate { };
		public static Action<Provider, string, bool, string> OnLoginFailed = delegate { };
		public static Action<Provider> OnLogoutStarted = delegate { };
		public static Action<Provider> OnLogoutFinished = delegate { };
		public static Action<Provider, string> OnLogoutFailed = delegate { };
		public static Action<Provider, SocialPageData<UserProfile>, string> OnGetContactsFinished = delegate { };
	}

	public static class SoomlaProfile
	{
		public static void Initialize() { ProfileEvents.OnSoomlaProfileInitialized(); }

		public static void Login(Provider provider, string payload = "")
		{
			ProfileEvents.OnLoginStarted(provider, false, payload);
			Debug.Log("Profile: log-in to " + provider + " cancelled (no social network here)");
			ProfileEvents.OnLoginCancelled(provider, false, payload);
		}

		public static void Logout(Provider provider)
		{
			ProfileEvents.OnLogoutStarted(provider);
			ProfileEvents.OnLogoutFinished(provider);
		}

		public static bool IsLoggedIn(Provider provider) { return false; }

		// the profile of the logged-in user, and nobody is
		public static UserProfile GetStoredUserProfile(Provider provider) { return null; }

		// only a logged-in user has contacts
		public static void GetContacts(Provider provider, bool fromStart = false, string payload = "")
		{
			Debug.LogWarning("Profile: no contacts on " + provider + ", not logged in");
		}
	}
}
