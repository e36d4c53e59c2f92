// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms), written for this game's
// headless build. There is no game service to sign in to: the local user never becomes authenticated, and every
// report calls back false.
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
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly ILocalUser s_localUser = new LocalUser();

		public static ILocalUser localUser { get { return s_localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
		// nobody is signed in, so there is nothing to show
		public static void ShowAchievementsUI() { }
	}
}
