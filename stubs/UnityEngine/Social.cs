// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms), written for this game's
// headless build from its caller (SISocialManager). The game service (Google Play Games) signs in the local player
// (LocalPlayer.cs: GAME_PLAYER_NAME) for this launch; achievements and scores reported once signed in are printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("Social: " + LocalPlayer.Name + " signed in to the game service");
				if (callback != null) callback(true);
			}
		}

		static readonly LocalUser s_localUser = new LocalUser();

		public static ILocalUser localUser { get { return s_localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (s_localUser.authenticated) Debug.Log("Social: achievement " + achievementID + " at " + progress + "%");
			if (callback != null) callback(s_localUser.authenticated);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (s_localUser.authenticated) Debug.Log("Social: score " + score + " on " + board);
			if (callback != null) callback(s_localUser.authenticated);
		}

		// the game service's own screen: nothing to draw here
		public static void ShowAchievementsUI() { }

		// a new launch starts signed out (Engine.Reset)
		internal static void Reset() { s_localUser.authenticated = false; }
	}
}
