// Stand-in for Unity's scene loading (UnityEngine.SceneManagement, AsyncOperation), written for this game's headless
// build. Loading a scene by name is the same as Application.LoadLevel here, and a load is done at once.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
