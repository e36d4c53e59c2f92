// The one local player the sign-in stand-ins (Facebook/, Soomla/Profile.cs, UnityEngine/Social.cs) sign in; no vendor's
// code. Named by settings (environment variables): GAME_PLAYER_NAME (default "Local Player") and GAME_PLAYER_ID (default
// "local-player"), read at each log-in.
using System;

static class LocalPlayer
{
	public static string Name { get { return Setting("GAME_PLAYER_NAME", "Local Player"); } }
	public static string Id { get { return Setting("GAME_PLAYER_ID", "local-player"); } }

	static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}
}
