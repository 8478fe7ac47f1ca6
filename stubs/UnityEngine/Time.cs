// Stand-in for Unity's UnityEngine.Time: the clock the frame loop (Host.Frame) advances; no real time is read.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeSinceLevelLoad { get; internal set; }
	}
}
