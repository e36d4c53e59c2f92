// Stand-in for the Unity engine's Time, written for this game's headless build: the clocks advance by the time step the
// start hands to Engine.RunFrame, so a run doesn't depend on the machine's speed (realtimeSinceStartup included).
namespace UnityEngine
{
	public static class Time
	{
		static float s_deltaTime, s_unscaledDeltaTime, s_time, s_unscaledTime;
		internal static bool s_inFixedUpdate;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return s_inFixedUpdate ? fixedDeltaTime : s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float time { get { return s_time; } }
		public static float unscaledTime { get { return s_unscaledTime; } }
		public static float realtimeSinceStartup { get { return s_unscaledTime; } }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float unscaledDelta)
		{
			frameCount++;
			s_unscaledDeltaTime = unscaledDelta;
			s_deltaTime = unscaledDelta * timeScale;
			s_unscaledTime += unscaledDelta;
			s_time += s_deltaTime;
		}

		internal static void Reset()
		{
			s_deltaTime = s_unscaledDeltaTime = s_time = s_unscaledTime = 0f;
			s_inFixedUpdate = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
