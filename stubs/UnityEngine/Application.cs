// Stand-in for the Unity engine's Application, written for this game's headless build: the data folders come from
// settings (environment variables), the platform is a desktop player, and Quit is only told.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		// GAME_DATA_PATH, else "endless-runner" in the user's local application data folder; created when read
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "endless-runner");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		// the folder holding Resources/
		public static string dataPath { get { return Path.GetDirectoryName(Resources.RootPath.TrimEnd('/', '\\')); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static string identifier { get; set; } = "com.endlessrunner.game";
		public static string version { get; set; } = "1.0";
		public static int loadedLevel { get; private set; }

		public static void Quit()
		{
			Debug.Log("[Application] Quit");
		}

		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

		// scenes are built by the start: loading one is only told
		public static void LoadLevel(string name) { Debug.Log("[Application] LoadLevel " + name); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			Debug.Log("[Application] LoadLevelAsync " + index);
			return new AsyncOperation();
		}
	}
}
