// Stand-in for UnityEngine.Time: game time advanced by EngineLoop.Frame.
namespace UnityEngine
{
	public static class Time
	{
		private static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		/// <summary>
		/// Returns the scaled step here; Unity's unscaledDeltaTime ignores timeScale.
		/// </summary>
		public static float unscaledDeltaTime => deltaTime;

		public static float unscaledTime => time;

		public static float timeSinceLevelLoad => time;

		public static float realtimeSinceStartup => (float)s_clock.Elapsed.TotalSeconds;

		public static float timeScale { get; set; } = 1f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
