// Stand-in for Unity's UnityEngine.SceneManagement, written for this game's headless build. The game imports the
// namespace; loading a scene by name is the same as Application.LoadLevel here.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
