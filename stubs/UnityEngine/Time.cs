// Engine stand-in (UnityEngine.Time): simulated time advanced by the deterministic frame loop (Host), no wall clock.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 1f / 3f;
		/// <summary>The frame's scaled step; inside FixedUpdate, fixedDeltaTime (as in Unity).</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			deltaTime = time = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
