// Starts the game for a test as the start does: a fresh save folder, the engine cleared, the scene built, frames run.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Boot
{
	static GameServer.BackendServer s_server;

	// boots the game on the save folder (a new one when null) and returns the folder
	public static string Start(string dataPath = null)
	{
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		dataPath = dataPath ?? NewFolder();
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Engine.Reset();
		ForgetLastLaunch();
		if (s_server == null)
			s_server = Scene.StartBackend();
		Scene.Build();
		Device.Wait(3f);
		return dataPath;
	}

	// a new, empty save folder
	public static string NewFolder()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	// a new launch is a new process: the game's static events, singletons and references to the last launch's
	// objects start empty again, and so do the sign-in stand-ins' events and signed-in player
	static void ForgetLastLaunch()
	{
		foreach (Type type in typeof(GameLogic).Assembly.GetTypes().Append(typeof(Soomla.Profile.ProfileEvents)).Append(typeof(Facebook.Unity.AccessToken)))
		{
			if (type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsLiteral && (typeof(Delegate).IsAssignableFrom(f.FieldType)
					|| typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType == type))
					f.SetValue(null, null);
		}
	}

	// the app going to the background, as the start's quit does
	public static void Background()
	{
		Device.Quit();
	}
}
