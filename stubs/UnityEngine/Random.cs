// Stand-in for Unity's UnityEngine.Random: seeded pseudo-random numbers (Range's int max is exclusive, float max inclusive).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value => (float)rng.NextDouble();

		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}
}
