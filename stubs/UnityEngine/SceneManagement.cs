// Stand-in for Unity's scene loading (UnityEngine.SceneManagement, AsyncOperation), written for this game's headless
// build. A load is done at once. The game imports UnityEngine.SceneManagement but calls nothing in it.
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
	}
}
