// Starts the game for a test as the start does: a fresh save folder, the engine cleared, the scene built, frames run.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Boot
{
	static GameServer.BackendServer s_server;

	// boots the game on the save folder (a new one when null) and returns the folder
	public static string Start(string dataPath = null)
	{
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Engine.Reset();
		if (s_server == null)
			s_server = Scene.StartBackend();
		Scene.Build();
		Device.Wait(3f);
		return dataPath;
	}

	// the app going to the background, as the start's quit does
	public static void Background()
	{
		Device.Quit();
	}
}
